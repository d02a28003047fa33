using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// The player's abilities (the account's ability container) for the race code.
	/// </summary>
	public static class PlayerAbilityWrapper
	{
		static Ability.Container Container
		{
			get { return null == Content.Instance.MyAccount.Inst ? null : Content.Instance.MyAccount.Inst.ability; }
		}

		/// <summary>
		/// Gives the player an item's ability, shown on holder.
		/// </summary>
		public static void Add(Content.Flyweight.Item itemFly, GameObject holder)
		{
			if (null != Container)
			{
				Container.Add(itemFly, holder);
			}
		}

		public static Status GetStat()
		{
			return null == Container ? new Status() : Container.GetStat();
		}

		public static bool IsExist(Ability.Type type)
		{
			return null != Container && Container.IsExist(type);
		}
	}
}
