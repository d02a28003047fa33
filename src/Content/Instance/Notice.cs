/*
 * Stores one notice or event entry from the notice page response: title, text, link and a type
 * derived from the server's notice type code.
 */
namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class Notice : IInstance
	{
		public enum Type
		{
			Notice = 0,
			Event = 1,
		}
		
		public struct Stock
		{
			public Type type;
			public string title;
			public string text;
			public string url;
		}

		Stock mStock;
		
		//---------------------------------------------------------------------
		//	Constructor / Destructor
		public Notice(ref Stock _stock)
		{	
			stock = _stock;
		}
		
		public Notice(NoticePageRes.Noticearray info)
		{
			mStock.title = info.title;
			mStock.text = info.text;
			// Only the code equal to Event (1) maps to Event; any other value becomes Notice.
			mStock.type = ((info.noticetype == (long)Type.Event) ? Type.Event : Type.Notice);
			mStock.url = string.Empty;
			mStock.url = info.url;
			
			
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
