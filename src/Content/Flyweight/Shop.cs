/*
 * A shop listing from the shop table: name, type, description, item ID and count, prices in two
 * currencies, comment, image and the product Item. Load reads the support flag first, and when it
 * is false it skips every other field and returns false. Link finds the product in ItemPool by the
 * entry's ID and localizes the shop name.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class Shop : IFlyweight
	{
		protected string					shopName;
		protected string					shopType;
		protected string					shopDesc;
		protected string					itemId;
		protected int						itemCount;
		protected bool						support;
		protected int						priceMito;
		protected int						priceCash;
		protected string					comment;
		protected string					itemImage;
		protected Item						product;

		public string ShopName			{ get { return shopName; } }
		public string ShopType			{ get { return shopType; } }
		public string ShopDesc			{ get { return shopDesc; } }
		public string ItemId			{ get { return itemId; } }
		public int ItemCount			{ get { return itemCount; } }
		public bool Support				{ get { return support; } }
		public int PriceMito			{ get { return priceMito; } }
		public int PriceCash			{ get { return priceCash; } }
		public string Comment			{ get { return comment; } }
		public string ItemIamge			{ get { return itemImage; } }
		public Item Product				{ get { return product; } }

		#region IFlyweight

		public override void Dispose()
		{
		}

		public static ShopPool POOL		{ get { return TableLoaderSingle<ShopPool>.Inst; } }

		#endregion IFlyweight

		#region Load & Link

		/// <summary>
		/// Returns whether the row is supported; for an unsupported row only support is set, and id
		/// stays unset.
		/// </summary>
		public bool Load( CSVRow row )
		{
			row.Get( "support",			out this.support );

			if ( false == support )
			{
				return false;
			}

			row.Get( "id",				out id );
			row.Get( "shop_name",		out shopName );
			row.Get( "shop_type",		out shopType );
			row.Get( "shop_desc",		out shopDesc );
			row.Get( "item_id",			out itemId );
			row.Get( "item_count",		out itemCount );
			row.Get( "price_mito",		out priceMito );
			row.Get( "price_cash",		out priceCash );
			row.Get( "comment",			out comment );
			row.Get( "item_image",		out itemImage );

			return true;
		}

		public void Link()
		{
			// The lookup uses this.id, the shop entry's own ID; a miss asserts and leaves product
			// unresolved.
			if ( false == ItemPool.Inst.Get( this.id, out product ) )
			{
				Evaluation.ASSERT( "Can not Find Shop Item [ " + shopName + " ] - " + this.id );
			}

			// The shop name is localized after the product lookup.
			Localize.Set( ref shopName, null );
		}

		#endregion Load & Link
	}
}
