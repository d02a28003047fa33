/*
 * Holds the signed-in player's account: currency and stamina fields in a Stock class, plus the
 * equipped character, vehicle, rank and attendance book. Constructing it sets the static Inst and,
 * when Bag.Item.Inst is null, creates the item, vehicle, character, stage, friend, message and
 * mission bags together with an ability container on a new GameObject. Setting character or
 * vehicle also pushes the value into that ability container before calling Dirty.
 */
using System;
using UnityEngine;


namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class MyAccount : Account
	{
		/// <summary>
		/// Points at the most recently constructed account.
		/// </summary>
		public static MyAccount Inst;
		
		private RALNEZO.Ability.Container mAbility;
		private Character mCharacter;
		private Vehicle mVehicle;
		private Rank mRank;
		private AttendBook mAttendance;

		public class Stock
		{
			public long serverSec;
			public string nickName;
			public string ucbGameAccount;
			public string userid;
			public string facebookID;
			public long mito;
			public long cash;
			public long friendpoint;
			public long stamina;
			public long staminagen;
			public DateTime lastMitoGachaDate;

			public float staminaChargeAt;
		}

		MyAccount.Stock mStock = new Stock();

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		public MyAccount()
		{
			// Bags and the ability container are created only when Bag.Item.Inst is null at
			// construction.
			if (Bag.Item.Inst == null)
			{
				Initialize();
			}

			Inst = this;
		}
		
		public MyAccount(ref Stock _stock)
		{
			if (Bag.Item.Inst == null)
			{
				Initialize();
			}
			Inst = this;

			// Stock is a class, so the setter stores the caller's object, not a copy.
			stock = _stock;
		}

		public AttendBook AttendBook
		{
			get
			{
				// Created on first access.
				if (mAttendance == null)
				{
					mAttendance = new AttendBook();
				}
				return mAttendance;
			}
		}
		
		public RALNEZO.Ability.Container ability
		{
			get
			{
				return mAbility;
			}
		}

		public Character character
		{
			get
			{
				return mCharacter;
			}
			set
			{
				mCharacter = value;
				
				// applay ability.
				ability.SetCharacter( mCharacter );
				Dirty();
			}
		}

		public Vehicle vehicle
		{
			get
			{
				return mVehicle;
			}
			set
			{
				mVehicle = value;

				// applay ability.
				ability.SetVehicle( mVehicle );
				Dirty();
			}
		}

		public Rank rank
		{
			get
			{
				return mRank;
			}
			set
			{
				mRank = value;
				Dirty();
			}
		}

		public MyAccount.Stock stock
		{
			get
			{
				return mStock;
			}
			set
			{
				mStock = value;
				Dirty();
			}
		}
		
		void Initialize()
		{
			// item
			new Bag.Item();
			new Bag.MultiPlayerItem();
			new Bag.Vehicle();
			new Bag.MultiPlayerVehicle();
			new Bag.Character();
			
			// stage
			new Bag.NormalStage();
			new Bag.EventStage();
			
			// friend
			new Bag.Friend();
			new Bag.Stranger();
			
			// message
			new Bag.Message();
			new Bag.Notice();
			new Bag.Banner();
			new Bag.Mission();
			
			// create container
			GameObject obj = new GameObject();
			// The ability container lives on its own new GameObject; mAbility is assigned only
			// here.
			mAbility = obj.AddComponent< RALNEZO.Ability.Container >();
			mAbility.Immortal();
		}

	}
}
