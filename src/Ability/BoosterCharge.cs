using Option = RALNEZO.Content.Flyweight.Option;

namespace RALNEZO.Ability
{
	/// <summary>
	/// Fills the booster gauge by chargePercent of its maximum (BoosterController does it when
	/// the ability is used); BoosterFull fills it all.
	/// </summary>
	public class BoosterCharge : IAbility
	{
		public BoosterCharge(IContent root, Option.Value option, bool passive) : base(root, option, passive)
		{
		}

		public float chargePercent
		{
			get { return Type.BoosterFull == type ? 100f : option.value; }
		}
	}
}
