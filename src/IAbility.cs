using UnityEngine;

using Option = RALNEZO.Content.Flyweight.Option;

namespace RALNEZO
{
	/// <summary>
	/// One ability of the player: an option (type and amount) from an item, a character or car
	/// skill, or a set of parts, which Ability.Container runs. Stat and bonus types only count in
	/// the stats; the others act when used: at once, or for amount seconds (Shield, Magnetic).
	/// </summary>
	public class IAbility
	{
		protected Ability.Type mType;
		protected IContent mRoot;
		protected int mUsableCount = 1;

		public Option.Value option;
		/// <summary>
		/// From a character, car or parts; used again in every race.
		/// </summary>
		public bool passive;
		/// <summary>
		/// The player object the ability's effects show on (an item's), or null.
		/// </summary>
		public GameObject holder;
		/// <summary>
		/// Time the running ability stops; it is not running before it is used.
		/// </summary>
		public float endAt = 0f;
		FX fx;

		public IAbility(IContent root, Option.Value option, bool passive)
		{
			mRoot = root;
			mType = option.optionFly.Type;
			this.option = option;
			this.passive = passive;
		}

		public Ability.Type type { get { return mType; } }
		public IContent iRootContent { get { return mRoot; } }
		public int usableCount { get { return mUsableCount; } set { mUsableCount = value; } }
		public bool running { get { return Time.time < endAt; } }

		/// <summary>
		/// Whether and when the ability is used in a race: at the start (or as soon as it is
		/// given, later on), when the fuel runs out, or on a crash.
		/// </summary>
		public bool usedAtStart { get { return usable && Ability.Type.EmergencyFuel != mType && Ability.Type.TurboOnImpact != mType; } }
		public bool usable { get { return Ability.Type.EmergencyFuel <= mType && mType < Ability.Type.Count; } }

		/// <summary>
		/// The effect. BoosterCharge and SkidRush reach the booster through PlayerAbilityExecuted.
		/// </summary>
		public virtual void Execute()
		{
			PlayerStock stock = PlayerStock.Inst;
			switch (mType)
			{
				case Ability.Type.QualityFuel:
				case Ability.Type.EmergencyFuel:
					if (null != stock)
					{
						stock.MaxSubFuel = option.value;
						stock.CurSubFuel = option.value;
					}
					break;

				case Ability.Type.TurboOnImpact:
					BoostStart boost = BoostStart.Instance();
					boost.type = Define.BoosterType.UsableItem;
					boost.Execute();
					break;

				case Ability.Type.Shield:
					RunFor(option.value, Define.FxType.ShieldStart);
					break;

				case Ability.Type.Magnetic:
					RunFor(option.value, Define.FxType.Magnet);
					break;
			}
		}

		/// <summary>
		/// Keeps the ability running for seconds, with its effect on the holder.
		/// </summary>
		protected void RunFor(float seconds, Define.FxType fxType)
		{
			endAt = Time.time + seconds;
			FXFactory.RELEASE(ref fx);
			if (null != holder)
			{
				fx = FXFactory.CREATE(fxType, true, false);
				if (null != fx)
				{
					fx.gameObject.SetParent(holder);
				}
			}
		}

		/// <summary>
		/// Ends the running time and its effect; a shield breaks with its own effect.
		/// </summary>
		public void Stop()
		{
			if (null == fx)
			{
				return;
			}
			if (Ability.Type.Shield == mType && null != holder)
			{
				FX broken = FXFactory.CREATE(Define.FxType.ShielfDestroy, true, true);
				if (null != broken)
				{
					broken.gameObject.SetParent(holder);
				}
			}
			FXFactory.RELEASE(ref fx);
		}
	}
}
