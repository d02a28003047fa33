/*
 * Describes one granted reward as a content kind, an id and an amount. It is built either from a
 * random-box flyweight or from a JSON parameter string, and Link resolves the id to its pooled
 * content object.
 */
using System;
using System.Collections.Generic;

namespace RALNEZO {

	using Content.Flyweight;

	public class Gift
	{
		public Define.Contents content;
		public string id;
		public int value;
		public IContent iContent;

		/// <summary>
		/// Currency and random rewards have no content object, so iContent stays null. Unsupported
		/// kinds log an assertion error and also leave it null.
		/// </summary>
		public void Link()
		{
			iContent = null;
			switch( content )
			{
			case Define.Contents.Cash:
			case Define.Contents.Mito:
			case Define.Contents.Random:
				break;
			case Define.Contents.Item:
				iContent = Item.POOL.Get(id);
				break;
			case Define.Contents.Character:
				iContent = Character.POOL.Get(id);
				break;
			case Define.Contents.Vehicle:
				iContent = Vehicle.POOL.Get(id);
				break;
			default:
				Evaluation.ASSERT(false, "[DC] not yet implemented.");
				break;
			}
		}

		/// <summary>
		/// Returns null for a null box, an empty drop list, a first item with count 0, or a Type
		/// other than exactly "cash", "mito" or "random".
		/// </summary>
		public static Gift Create( RandomBox randomBoxFly )
		{
			if( null == randomBoxFly ) { return null; }
			
			// 중첩된 QuestItemBox 는 지원하지 않음.
			// QuestItemBox 아이템이 여러개일때 첫번째 아이템만 사용됨.
			IList<RandomBox.DropItem> dropItems = randomBoxFly.Items;
			if( 0 == dropItems.Count ) { return null; }
			RandomBox.DropItem dropItem = dropItems[0];
			if( 0 == dropItem.count ) { return null; }
			
			if( randomBoxFly.Type == "cash" )
			{
				return new Gift{ content = Define.Contents.Cash, value = dropItem.count };
			}
			if( randomBoxFly.Type == "mito" )
			{
				return new Gift{ content = Define.Contents.Mito, value = dropItem.count };
			}
			if( randomBoxFly.Type == "random" )
			{
				return new Gift{ content = Define.Contents.Random, value = dropItem.count };
			}
			Evaluation.ASSERT(false, "[DC] not yet implemented.");
			return null;
		}

		public static Gift Create( string json )
		{
			Gift gift = new Gift();
			gift.content = Define.Contents.None;

			try
			{
				Dictionary<string, object> jsonObj = JsonWrapper.Deserialize<Dictionary<string, object>>(json);

				// Keys are tried in the order mito, cash, stamina, stack, level, so the first one
				// present wins. The stack and level branches also read an id key.
				object value;
				if( jsonObj.TryGetValue("mito", out value) ) {
					gift.content = Define.Contents.Mito;
					// The value goes through Convert.ToString and then Int32.Parse, so both 50 and
					// "50" give 50.
					gift.value = Int32.Parse(Convert.ToString(value));
				}
				else if( jsonObj.TryGetValue("cash", out value) ) {
					gift.content = Define.Contents.Cash;
					gift.value = Int32.Parse(Convert.ToString(value));
				}
				else if( jsonObj.TryGetValue("stamina", out value) ) {
					gift.content = Define.Contents.Stamina;
					gift.value = Int32.Parse(Convert.ToString(value));
				}
				else if( jsonObj.TryGetValue("stack", out value) ) {
					object id = jsonObj["id"];
					gift.content = Define.Contents.Item;
					gift.id = Convert.ToString(id);
					gift.value = Int32.Parse(Convert.ToString(value));
				}
				else if( jsonObj.TryGetValue("level", out value) ) {
					object id = jsonObj["id"];
					gift.content = Define.Contents.Vehicle;
					gift.id = Convert.ToString(id);
					gift.value = Int32.Parse(Convert.ToString(value));
				}
				else {
					throw new Exception("Unknown item param.");
				}
			}
			catch( Exception e )
			{
				// Errors are logged rather than thrown, and the gift is still returned.
				// {"mito":"abc"} yields content Mito with value 0, and a stack entry without an id
				// yields content None.
				Evaluation.ASSERT(false, "[DC] failed to parse item param : " + json + " - " + e.ToString() );
			}
			return gift;
		}
	}
}
