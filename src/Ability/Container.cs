/*
 * Builds and runs the player's abilities. SetCharacter and SetVehicle rebuild the passive lists
 * from the character's upgrade level and from the car's upgrade, parts and two part sets, while
 * Add appends item abilities, which are not passive. All walks the three lists in order and feeds
 * GetStat, IsExist and the event handlers. OnEvent drives their use: EngineStart sets racing and
 * uses the start abilities, running out of fuel and collisions use every ability of one type, and
 * GameOver drops items and stops the rest. Use spends one charge and announces it, and spent items
 * leave through RemoveItem, either at once or from Update once they stop running.
 */
using UnityEngine;
using System.Collections.Generic;

using Flyweight = RALNEZO.Content.Flyweight;
using Instance = RALNEZO.Content.Instance;
using Option = RALNEZO.Content.Flyweight.Option;

namespace RALNEZO.Ability
{
	/// <summary>
	/// The player's abilities (MyAccount.ability): the passive ones of the chosen character and
	/// car (skills, parts and part sets) and the ones items give during a race. It sums the stats
	/// and uses the abilities: at the race start (EngineStart) or at once when given later, when
	/// the fuel runs out, or on a crash.
	/// </summary>
	public class Container : MonoBehaviour, EventManager.IHandler
	{
		Instance.Character character;
		Instance.Vehicle vehicle;
		List<IAbility> characterAbilities = new List<IAbility>();
		List<IAbility> vehicleAbilities = new List<IAbility>();
		/// <summary>
		/// Given by items in this race.
		/// </summary>
		List<IAbility> items = new List<IAbility>();
		/// <summary>
		/// True from EngineStart until GameOver; while false, Add only keeps an item, and UseAll
		/// and the collision check do nothing.
		/// </summary>
		bool racing = false;

		void Awake()
		{
			// Each of these four registrations is undone in OnDestroy, so an event added here
			// needs its Unregister there too.
			EngineStart.Register(this);
			RunOutFuel.Register(this);
			PlayerCollision.Register(this);
			GameOver.Register(this);
		}

		void OnDestroy()
		{
			EngineStart.Unregister(this);
			RunOutFuel.Unregister(this);
			PlayerCollision.Unregister(this);
			GameOver.Unregister(this);
		}

		/// <summary>
		/// Kept across scenes, like the account.
		/// </summary>
		public void Immortal()
		{
			gameObject.name = "(ability) " + GetType().Name;
			DontDestroyOnLoad(gameObject);
		}

		#region Sources

		public void SetCharacter(Instance.Character newCharacter)
		{
			character = newCharacter;
			// Cleared first, so a null character, or one without upgrade data, leaves none of the
			// previous character's abilities behind.
			characterAbilities.Clear();
			if (null == character || null == character.stock.flyweight || null == character.stock.flyweight.UpgradeFly)
			{
				return;
			}

			Flyweight.CharacterUpgrade upgrade = character.stock.flyweight.UpgradeFly;
			if (upgrade.MaxLevel < 1)
			{
				return;
			}
			// The stock level is clamped into the table: level 0 reads level 1, and level 12 with
			// MaxLevel 10 reads level 10.
			Flyweight.CharacterUpgrade.Level level = upgrade.Get(Mathf.Clamp(character.stock.level, 1, upgrade.MaxLevel));
			Collect(characterAbilities, character.stock.flyweight, level.skill1);
			Collect(characterAbilities, character.stock.flyweight, level.skill2);
		}

		public void SetVehicle(Instance.Vehicle newVehicle)
		{
			vehicle = newVehicle;
			vehicleAbilities.Clear();
			if (null == vehicle || null == vehicle.stock.flyweight)
			{
				return;
			}

			Flyweight.VehicleUpgrade upgrade = vehicle.stock.flyweight.UpgradeFly;
			if (null != upgrade && 0 < upgrade.MaxLevel)
			{
				Collect(vehicleAbilities, vehicle.stock.flyweight, upgrade.Get(Mathf.Clamp(vehicle.stock.level, 1, upgrade.MaxLevel)).skill);
			}
			if (null != vehicle.stock.parts)
			{
				foreach (Instance.Item part in vehicle.stock.parts)
				{
					if (null != part && null != part.stock.flyweight && part.stock.flyweight.Option.HasValue)
					{
						Collect(vehicleAbilities, part.stock.flyweight, part.stock.flyweight.Option.Value);
					}
				}
			}
			foreach (Flyweight.ItemSet set in new Flyweight.ItemSet[] { vehicle.stock.firstPartsSetFly, vehicle.stock.secondPartsSetFly })
			{
				if (null != set && set.Option.HasValue)
				{
					Collect(vehicleAbilities, set, set.Option.Value);
				}
			}
		}

		static void Collect(List<IAbility> list, IContent root, Option.Value option)
		{
			// An option without optionFly has no ability type, so it is skipped; Create reads
			// optionFly.Type and needs it set.
			if (null != option.optionFly)
			{
				list.Add(Create(root, option, true));
			}
		}

		static IAbility Create(IContent root, Option.Value option, bool passive)
		{
			switch (option.optionFly.Type)
			{
				case Type.BoosterCharge:
				case Type.BoosterFull:
					return new BoosterCharge(root, option, passive);
				case Type.SkidRush:
					return new SkidRush(root, option, passive);
			}
			return new IAbility(root, option, passive);
		}

		/// <summary>
		/// An item's ability, with its effects shown on holder. During the race it is used at once
		/// (a box picked up); before the start it waits for it (an item taken into the race).
		/// </summary>
		public void Add(Flyweight.Item itemFly, GameObject holder)
		{
			if (null == itemFly || !itemFly.Option.HasValue || null == itemFly.Option.Value.optionFly)
			{
				Dev.Log.Warning("[RALNEZO] Item without ability : " + (null == itemFly ? "null" : itemFly.ID));
				return;
			}

			IAbility ability = Create(itemFly, itemFly.Option.Value, false);
			ability.holder = holder;
			items.Add(ability);

			PlayerAbilityChanged changed = PlayerAbilityChanged.Instance();
			changed.added = true;
			changed.ability = ability;
			changed.Execute();

			// Before EngineStart the item just waits in items, and OnEvent uses it together with
			// the rest at the start.
			if (racing && ability.usedAtStart)
			{
				Use(ability);
			}
		}

		#endregion

		#region Queries

		/// <summary>
		/// Lazy, so callers that may remove items while walking it walk a copied list instead,
		/// since changing a List during enumeration throws.
		/// </summary>
		IEnumerable<IAbility> All()
		{
			foreach (IAbility ability in characterAbilities)
			{
				yield return ability;
			}
			foreach (IAbility ability in vehicleAbilities)
			{
				yield return ability;
			}
			foreach (IAbility ability in items)
			{
				yield return ability;
			}
		}

		/// <summary>
		/// Character and car base stats, the parts', and every stat ability.
		/// </summary>
		public Status GetStat()
		{
			Status stat = new Status();
			stat.Clear();
			if (null != character && null != character.stock.flyweight)
			{
				stat.Append(character.GetStatWithoutSkill(character.stock.level));
			}
			if (null != vehicle && null != vehicle.stock.flyweight)
			{
				stat.Append(vehicle.GetStatWithoutSkill(vehicle.stock.level));
				if (null != vehicle.stock.parts)
				{
					foreach (Instance.Item part in vehicle.stock.parts)
					{
						if (null != part && null != part.stock.flyweight)
						{
							stat.Append(part.stock.flyweight.Stat);
						}
					}
				}
			}
			foreach (IAbility ability in All())
			{
				// Item abilities count too, so the sum changes as items are added or removed.
				stat.Append(ability.option.Stat);
			}
			return stat;
		}

		/// <summary>
		/// Whether an ability of the type is running now (Shield, Magnetic, SkidRush).
		/// </summary>
		public bool IsExist(Type type)
		{
			foreach (IAbility ability in All())
			{
				if (type == ability.type && ability.running)
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Use

		void Use(IAbility ability)
		{
			// A spent ability is ignored, so repeated events such as several crashes use it only
			// as many times as its count.
			if (ability.usableCount <= 0)
			{
				return;
			}

			--ability.usableCount;
			ability.Execute();

			PlayerAbilityExecuted executed = PlayerAbilityExecuted.Instance();
			executed.ability = ability;
			executed.Execute();

			// A spent item that is still running stays until Update sees it stop; passive
			// abilities are never removed, only refilled at the next start.
			if (!ability.passive && 0 == ability.usableCount && !ability.running)
			{
				RemoveItem(ability);
			}
		}

		void RemoveItem(IAbility ability)
		{
			ability.Stop();
			// Stop runs even for a non-item, but PlayerAbilityChanged goes out only for an item
			// actually removed, so a second removal sends nothing.
			if (!items.Remove(ability))
			{
				return;
			}

			PlayerAbilityChanged changed = PlayerAbilityChanged.Instance();
			changed.added = false;
			changed.ability = ability;
			changed.Execute();
		}

		/// <summary>
		/// Running abilities stop on time; items go when spent or when their holder is gone.
		/// </summary>
		void Update()
		{
			// Removals are gathered and done after the loop, because RemoveItem changes items
			// while All is still walking it.
			List<IAbility> done = null;
			foreach (IAbility ability in All())
			{
				if (!ability.running)
				{
					ability.Stop();
				}
				// ReferenceEquals tells a holder that was never set apart from one set and later
				// destroyed, which Unity's == reports as null; only the second case removes the
				// item.
				bool holderGone = !ReferenceEquals(ability.holder, null) && null == ability.holder;
				if (!ability.passive && (holderGone || !ability.running && 0 == ability.usableCount))
				{
					if (null == done)
					{
						done = new List<IAbility>();
					}
					done.Add(ability);
				}
			}
			if (null != done)
			{
				foreach (IAbility ability in done)
				{
					RemoveItem(ability);
				}
			}
		}

		public void OnEvent(IEvent iEvent)
		{
			if (iEvent is EngineStart)
			{
				racing = true;
				// Copied because Use can remove items while this loop runs.
				List<IAbility> start = new List<IAbility>(All());
				foreach (IAbility ability in start)
				{
					if (ability.passive)
					{
						// Each race gives every passive ability one use, while items keep the
						// count they came with.
						ability.usableCount = 1;
					}
					if (ability.usedAtStart)
					{
						Use(ability);
					}
				}
			}
			else if (iEvent is RunOutFuel)
			{
				UseAll(Type.EmergencyFuel);
			}
			else if (iEvent is PlayerCollision)
			{
				PlayerCollision evt = iEvent as PlayerCollision;
				// Only a fresh contact during the race counts, and guard rails are left out.
				if (racing && evt.collision && Define.ColState.Enter == evt.colState && null != evt.col
					&& MonoSingletonUndying<Layers>.Inst.guardRailLayer != evt.col.layer)
				{
					UseAll(Type.TurboOnImpact);
				}
			}
			else if (iEvent is GameOver)
			{
				racing = false;
				foreach (IAbility ability in new List<IAbility>(items))
				{
					RemoveItem(ability);
				}
				foreach (IAbility ability in All())
				{
					// Only passive abilities remain here; each has its end time cleared and is
					// stopped.
					ability.endAt = 0f;
					ability.Stop();
				}
			}
		}

		void UseAll(Type type)
		{
			if (!racing)
			{
				return;
			}
			// A copy, because Use may remove spent items; every ability of the type is used, so
			// two of them both fire.
			foreach (IAbility ability in new List<IAbility>(All()))
			{
				if (type == ability.type)
				{
					Use(ability);
				}
			}
		}

		#endregion
	}
}
