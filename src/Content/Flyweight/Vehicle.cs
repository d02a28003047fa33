/*
 * Holds one user car: name, type, price, model, lobby scale and flags. Link resolves its
 * references to a VehicleUpgrade and to decal positions from DecalInfo. Load copies the columns
 * and sets image to the ID, and Link looks up the upgrade and decal entries by that ID. Extract
 * finds the Vehicle behind several IContent kinds, and the stat getters read one upgrade level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class Vehicle : IFlyweight
	{
		protected string name;
		protected string type;
		protected bool firstFree;
		protected bool support;

		protected int price_mito;

		protected VehicleUpgrade upgradeFly;

		protected string model;
		protected string image;

		protected float lobbyScale;

		protected Dictionary<string, DecalInfo.DecalPos[]> decalList;

		public string Name					{ get { return name; } }
		public string Type					{ get { return type; } }
		public bool FirstFree				{ get { return firstFree; } }
		public bool Support					{ get { return support; } }
		public Option.Value MaxSkill		{ get { return upgradeFly.MaxSkill; } }

		public int PriceMito				{ get { return price_mito; } }

		public VehicleUpgrade UpgradeFly	{ get { return upgradeFly; } }

		public string Model					{ get { return model; } }

		public float LobbyScale				{ get { return lobbyScale; } }
		/// <summary>
		/// When decalList is still null, reading this property runs Link again. The lookups
		/// therefore repeat on every read for as long as DecalInfo has no entry for this ID.
		/// </summary>
		public Dictionary<string, DecalInfo.DecalPos[]> DecalList	
											{ get { if (decalList == null) Link(); return decalList; } }

		public Vehicle() {}
		public override void Dispose() {}
		public static VehiclePool POOL { get { return VehiclePool.Inst; } }
		
		public void Load(CSVRow row) 
		{
			row.Get("id", out id);
			row.Get("idnum", out idNum);
			row.Get("name", out name);
			row.Get("type", out type);
			row.Get("firstfree", out firstFree);
			row.Get("support", out support);
			row.Get("price_mito", out price_mito);
			row.Get("model", out model);
			row.Get("lobbyscale", out lobbyScale);
			image = id;
		}

		public void Link()
		{
			// Reset before the lookup, so upgradeFly stays null when VehicleUpgrade.POOL has no
			// entry for this ID. MaxSkill and both stat getters read through it.
			upgradeFly = null;
			VehicleUpgrade.POOL.Get(ID, out upgradeFly);

			DecalInfo fly;
			if (DecalInfo.POOL.Get(id, out fly) == true)
				decalList = fly.DecalList;
		}

		/// <summary>
		/// Checks the IContent kinds in order. A flyweight Vehicle is returned as is. An instance
		/// Vehicle gives its stock flyweight. Either account kind gives the flyweight of its
		/// vehicle. Anything else, or an account without a vehicle, yields null.
		/// </summary>
		public static Vehicle Extract(IContent iContent)
		{
			Vehicle vehicle = null;

			if (iContent is Vehicle)
			{
				vehicle = iContent as Vehicle;
			}
			else if (iContent is RALNEZO.Content.Instance.Vehicle)
			{
				RALNEZO.Content.Instance.Vehicle item = (iContent as RALNEZO.Content.Instance.Vehicle);
				if (item != null)
				{
					vehicle = item.stock.flyweight;
				}
			}
			else if (iContent is RALNEZO.Content.Instance.OtherAccount)
			{
				RALNEZO.Content.Instance.OtherAccount item = (iContent as RALNEZO.Content.Instance.OtherAccount);
				if (item != null && item.vehicle != null)
				{
					vehicle = item.vehicle.stock.flyweight;
				}
			}
			else if (iContent is RALNEZO.Content.Instance.MyAccount)
			{
				RALNEZO.Content.Instance.MyAccount item = (iContent as RALNEZO.Content.Instance.MyAccount);
				if (item != null && item.vehicle != null)
				{
					vehicle = item.vehicle.stock.flyweight;
				}
			}
			return vehicle;
		}
		
		/// <summary>
		/// The level is 1-based because VehicleUpgrade.Get reads levels[level - 1]; for example,
		/// level 1 reads the first upgrade row loaded for this car.
		/// </summary>
		public Status GetStatWithSkill(int level) { return upgradeFly.Get(level).statWithSkill; }
		public Status GetStatWithoutSkill(int level) { return upgradeFly.Get(level).statRaw; }
	}
}
