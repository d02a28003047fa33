namespace RALNEZO
{
	/// <summary>
	/// Opens a tab of the shop from elsewhere in the lobby, as the shop button with that tab
	/// would.
	/// </summary>
	public static class PageHelper
	{
		public static void OpenDecoShop()
		{
			OpenShop(Define.ShopAction.OpenDecoration);
		}

		public static void OpenItemShop()
		{
			OpenShop(Define.ShopAction.OpenItems);
		}

		/// <summary>
		/// Mito is bought in the cash tab.
		/// </summary>
		public static void OpenMitoShop()
		{
			OpenShop(Define.ShopAction.OpenCash);
		}

		static void OpenShop(Define.ShopAction tab)
		{
			LobbyButtonEvent evt = LobbyButtonEvent.Instance();
			evt.action = Define.LobbyAction.ShopOpen;
			evt.extraData = (int)tab;
			evt.Execute();
		}
	}
}
