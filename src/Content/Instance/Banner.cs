namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	/// <summary>
	/// One line of the scrolling banner ticker, queued in Bag.Banner. Not the RALNEZO.Banner
	/// label that shows it.
	/// </summary>
	public class Banner : IInstance
	{
		/// <summary>
		/// Stock is a struct: edits stick only when written back through the stock setter.
		/// </summary>
		public struct Stock
		{
			public string text;
			/// <summary>
			/// Shown again after it has left the screen.
			/// </summary>
			public bool loop;
			/// <summary>
			/// Came from the server (NotifyEventRes); a newer one replaces it.
			/// </summary>
			public bool isRemote;
			/// <summary>
			/// Already shown once.
			/// </summary>
			public bool scrapted;
		}

		Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		private Banner()
		{
		}

		public Banner( ref Stock _stock )
		{
			stock = _stock;
		}

		/// <summary>
		/// A banner pushed by the server: its text, looping or not.
		/// </summary>
		public Banner( NotifyEventRes packet, bool loop )
		{
			mStock.text = packet.text;
			mStock.loop = loop;
			mStock.isRemote = true;
			mStock.scrapted = false;

			Dirty();
		}

		public Stock stock
		{
			get
			{
				return mStock;
			}
			set
			{
				mStock = value;
				Dirty();
			}
		}
	}
}
