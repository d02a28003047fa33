namespace RALNEZO.Content.Flyweight.ItemAttrib
{
	/// <summary>
	/// The equipment slots that the decoration attributes go into.
	/// </summary>
	public static class Prefix
	{
		public const int Paint = Consts.EquipSlot.Paint;
		public const int AddDecal = Consts.EquipSlot.Decal;
	}
}
