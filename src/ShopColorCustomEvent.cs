using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// The colour page of the decoration shop. color and shop are the product and its colour for
	/// the colour actions; decorationCustomList maps each decoration type to its chosen colour;
	/// isCreateCar rebuilds the shown car when the page closes.
	/// </summary>
	public class ShopColorCustomEvent : IEvent
	{
		public Define.ShopColorCustomAction action;
		public Color color;
		public Dictionary<string, Color> decorationCustomList = new Dictionary<string, Color>();
		public bool isCreateCar;
		public Content.Flyweight.Shop shop;

		public ShopColorCustomEvent()
		{
		}

		public override void Init()
		{
			action = Define.ShopColorCustomAction.None;
			color = Color.white;
			decorationCustomList.Clear();
			isCreateCar = false;
			shop = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<ShopColorCustomEvent>>.Inst.Release(this);
		}

		public static ShopColorCustomEvent Instance()
		{
			var e = Singleton<SimplePool<ShopColorCustomEvent>>.Inst.Create();
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(ShopColorCustomEvent), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(ShopColorCustomEvent), handler);
		}
	}
}
