using Option = RALNEZO.Content.Flyweight.Option;

namespace RALNEZO.Ability
{
	/// <summary>
	/// Makes the player untouchable while the SkidRush boost runs (BoosterController starts it
	/// when the ability is used; it lasts a fixed 15 seconds).
	/// </summary>
	public class SkidRush : IAbility
	{
		public const float seconds = 15f;

		public SkidRush(IContent root, Option.Value option, bool passive) : base(root, option, passive)
		{
		}

		public override void Execute()
		{
			RunFor(seconds, Define.FxType.SkidRush);
		}
	}
}
