namespace RALNEZO
{
	/// <summary>
	/// A plain-class singleton, created on first use. A class that derives from Singleton of itself
	/// gets OnInstantiated once its instance exists.
	/// </summary>
	public class Singleton<T> where T : class, new()
	{
		static T inst;

		public static T Inst
		{
			get
			{
				if (null == inst)
				{
					INST();
				}
				return inst;
			}
		}

		public static void INST()
		{
			if (null != inst)
			{
				return;
			}

			inst = new T();
			Singleton<T> created = inst as Singleton<T>;
			if (null != created)
			{
				created.OnInstantiated();
			}
		}

		protected virtual void OnInstantiated()
		{
		}
	}
}
