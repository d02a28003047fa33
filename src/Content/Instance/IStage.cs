namespace RALNEZO.Content.Instance
{
	/// <summary>
	/// A stage the player holds: a normal stage (from the stage table) or an event stage (from
	/// the server). Readers that need either kind go through Content.Helper.StageHelper.
	/// </summary>
	public abstract class IStage : IInstance
	{
		/// <summary>
		/// Set by each constructor of the derived kinds.
		/// </summary>
		public bool isEventStage;

		protected IStage()
		{
		}

		/// <summary>
		/// True while the stage has no play record (state None).
		/// </summary>
		public abstract bool IsPlayedNever();

		/// <summary>
		/// True while the stage this one requires is not cleared.
		/// </summary>
		public abstract bool IsLocked();

		public abstract long ToServerState(Define.StageState state);

		public abstract Define.StageState ToClientState(long state);
	}
}
