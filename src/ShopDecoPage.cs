/*
 * Runs a decoration shop page for one vehicle. It builds a widget for each supported Decal, Light,
 * Booster or Paint shop entry, shows one category at a time and keeps at most one pick per
 * category. Each pick sends a SetDecorationEvent to preview the item, updates the summed Mito
 * price and sends a color-customizing event; picking the same item again brings the preview back
 * to the baseline attribute. Open must supply the vehicle before any pick takes effect, and
 * Initialize must run before any widget exists. Confirming a purchase sends one BuyShopItemReq for
 * each chosen category and then clears the picks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Flyweight.ItemAttrib;
using RALNEZO.Content.Instance;
using RALNEZO.Network;
using ItemAttrib = RALNEZO.Content.Flyweight.ItemAttrib;

namespace RALNEZO
{
	/// <summary>
	/// Handles trade selections, shop-open requests, reports of the current decoration and
	/// color-customizing results. All four are registered in Awake and released in OnDestroy.
	/// </summary>
	public class ShopDecoPage : MonoBehaviour, EventManager.IHandler
	{
		#region publicVariable

		public UIToggle paintButton;
		public UIToggle decalButton;
		public UIToggle lightButton;
		public UIToggle boosterButton;

		public GameObject purchaseButton;
		public GameObject defaultButton;
	    public GameObject colorButton;
        public GameObject colorSettingPage;
	    

		/// <summary>
		/// Highlighted widget for each category; null means nothing is picked there, and
		/// PurchaseButton does nothing while all four are null.
		/// </summary>
		private ItemWidget selectPaint;
		private ItemWidget selectDecal;
		private ItemWidget selectLight;
		private ItemWidget selectBoost;
		/// <summary>
		/// Shop entry picked in each category; its PriceMito counts toward priceDecoration, and
		/// OnYes buys each entry that is not null.
		/// </summary>
		private Shop productDecal;
		private Shop productLight;
		private Shop productBoost;
		private Shop productPaint;

		/// <summary>
		/// Widgets built by Initialize, keyed by ShopType; ShowByType, Find and DestroyWidget walk
		/// this map.
		/// </summary>
		private Dictionary<string, List<ItemWidget>> itemDic = new Dictionary<string, List<ItemWidget>>();
		/// <summary>
		/// Shop entries grouped by ShopType in the same pass that fills itemDic; this map is
		/// emptied only in OnDestroy.
		/// </summary>
		private Dictionary<string, List<IContent>> decoDic = new Dictionary<string, List<IContent>>();

		public UIScrollView scroll;
		public UIGrid grid;
		public UILabel itemName;
		public DCPrice priceMito;
		public GameObject prefab;

		/// <summary>
		/// Vehicle given to Open; SelectItem ignores every pick while it is null, and SendPacket
		/// reads its stock GID.
		/// </summary>
		private IContent content;
		/// <summary>
		/// Sum of PriceMito over the picked products; priceMito shows it, and PurchaseButton
		/// compares it with the player's Mito.
		/// </summary>
		private int priceDecoration = 0;

		/// <summary>
		/// Baseline decoration for each category, either reported by GetDecorationEvent or set
		/// after a purchase; calling a SetX method with null sends it to undo a preview.
		/// </summary>
		private ItemAttrib.Decal baseAttriDecal = null;
		private ItemAttrib.Paint baseAttriPaint = null;
		private ItemAttrib.Light baseAttriLight = null;
        private ItemAttrib.Booster baseAttriBoost = null;
        
        /// <summary>
        /// Custom colors keyed by ShopType and filled from ShopColorCustomEvent; when an entry
        /// exists, SendPacket sends that color instead of the table color.
        /// </summary>
        private Dictionary<string, Color> customColorList = null;
		/// <summary>
		/// Keeps Initialize from building widgets more than once; DestroyWidget clears it.
		/// </summary>
		private bool isInit;
		#endregion

		#region privateFunction

		void Awake()
		{
			TradeEvent.Register(this);
			ShopButtonEvent.Register(this);
			GetDecorationEvent.Register(this);
            ShopColorCustomEvent.Register(this);

			Evaluation.ASSERT(paintButton);
			Evaluation.ASSERT(decalButton);
			Evaluation.ASSERT(lightButton);
			Evaluation.ASSERT(boosterButton);
			Evaluation.ASSERT(purchaseButton);
			Evaluation.ASSERT(colorButton);
			Evaluation.ASSERT(scroll);
			Evaluation.ASSERT(grid);
			Evaluation.ASSERT(prefab);
			Evaluation.ASSERT(itemName);
			Evaluation.ASSERT(priceMito);


            // The category toggles only change which list is shown; they never change a pick.
            UIEventListener.Get(paintButton.gameObject).onClick         += Paint;
            UIEventListener.Get(decalButton.gameObject).onClick         += Decal;
            UIEventListener.Get(lightButton.gameObject).onClick         += Light;
            UIEventListener.Get(boosterButton.gameObject).onClick       += Booster;
	        UIEventListener.Get(purchaseButton).onClick       += PurchaseButton;
            UIEventListener.Get(defaultButton).onClick        += DefaultButton;
            UIEventListener.Get(colorButton).onClick          += ColorCustomizingButton;

            // The color customizing button stays hidden until an item is picked.
            colorButton.SetActive(false);
            customColorList = new Dictionary<string, Color>();
		}

		void OnDestroy()
		{
            UIEventListener.Get(paintButton.gameObject).onClick          -= Paint;
            UIEventListener.Get(decalButton.gameObject).onClick          -= Decal;
            UIEventListener.Get(lightButton.gameObject).onClick          -= Light;
            UIEventListener.Get(boosterButton.gameObject).onClick        -= Booster;
            UIEventListener.Get(purchaseButton).onClick                  -= PurchaseButton;
            UIEventListener.Get(defaultButton).onClick                   -= DefaultButton;
            UIEventListener.Get(colorButton).onClick                     -= ColorCustomizingButton;
            

			TradeEvent.Unregister(this);
			ShopButtonEvent.Unregister(this);
			GetDecorationEvent.Unregister(this);
            ShopColorCustomEvent.Unregister(this);

			// Each grouped list is emptied before the map itself is dropped; the widgets are
			// destroyed only through DestroyWidget.
			foreach (KeyValuePair<string, List<IContent>> decoList in decoDic)
			{
				if (decoList.Value != null)
				{
					List<IContent> deco = decoList.Value;
					deco.Clear();

					deco = null;
				}
			}
			decoDic.Clear();

			decoDic = null;

            customColorList.Clear();
            customColorList = null;


			scroll = null;
            grid = null;
			prefab = null;
			content = null;
		}

		/// <summary>
		/// Chooses a handler by event type; any other event type is ignored.
		/// </summary>
		public void OnEvent(IEvent iEvent)
		{
			if (iEvent is TradeEvent)
			{
				BuyDecorationItem(iEvent as TradeEvent);
			}
			else if (iEvent is ShopButtonEvent)
			{
				ShopButtonEvent evt = iEvent as ShopButtonEvent;
				if (evt.action == Define.ShopAction.OpenDecoration)
				{
					// Opening the page clears all picks without rebuilding the car, because
					// isCreateCar is false.
					ReSet(false);
				}
			}
			else if (iEvent is GetDecorationEvent)
			{
				GetDecorationEvent evt = iEvent as GetDecorationEvent;

				GetDecoration(evt);
			}
            else if (iEvent is ShopColorCustomEvent)
            {
                ShopColorCustomEvent evt = iEvent as ShopColorCustomEvent;

                // Only the CustomizeColorList action is handled here.
                if (evt.action == Define.ShopColorCustomAction.CustomizeColorList)
                {
                    itemName.text = "Customizing";

                    // The whole custom color map is replaced with the event's list, so a category
                    // that is missing from the list loses its custom color.
                    customColorList.Clear();
                    foreach (KeyValuePair<string, Color> decoration in evt.decorationCustomList)
                    {
                        customColorList.Add(decoration.Key, decoration.Value);
                    }
                }
            }
                
        }
        /// <summary>
        /// Stores the vehicle's current decoration as the baseline for the matching category; any
        /// other action is ignored.
        /// </summary>
        void GetDecoration(GetDecorationEvent evt)
        {
            switch (evt.action)
            {
                case Define.GetDecorationAction.CarDecalColor:
                    baseAttriDecal = evt.attribDecal;
                    break;
                case Define.GetDecorationAction.CarLight:
                    baseAttriLight = evt.attribLight;
                    break;
                case Define.GetDecorationAction.CarMuffler:
                    baseAttriBoost = evt.attribBoost;
                    break;
                case Define.GetDecorationAction.CarPaint:
                    baseAttriPaint = evt.attribPaint;
                    break;
            }
        }

        /// <summary>
        /// Clears every pick and every baseline and checks the Paint toggle. When isCreateCar is
        /// true and a vehicle has been opened, it also asks for that vehicle to be rebuilt and
        /// closes color customizing, which drops all previews.
        /// </summary>
        public void ReSet(bool isCreateCar)
		{
            PurchaseReset();


			paintButton.isChecked = true;

			// Because the baselines are cleared here, undoing a preview sends null attributes
			// until a GetDecorationEvent fills them again.
			baseAttriDecal = null;
			baseAttriBoost = null;
			baseAttriLight = null;
			baseAttriPaint = null;

			if (content != null && isCreateCar)
			{

				GarageInfoEvent evt = GarageInfoEvent.Instance();

				evt.action = Define.GarageInfoEvent.CreateVehicle;
				evt.content = content;
				evt.Execute();

                ShopColorCustomEvent evt2 = ShopColorCustomEvent.Instance();

                evt2.action = Define.ShopColorCustomAction.Close;
                evt2.isCreateCar = true;
                evt2.Execute();

                
			}
		}

		/// <summary>
		/// Clears the custom colors, all four picks and products and the name label, shows a price
		/// of 0 and hides the color button.
		/// </summary>
		void PurchaseReset()
		{
            customColorList.Clear();

            ReSet(ref selectPaint, ref productPaint);
            ReSet(ref selectDecal, ref productDecal);
            ReSet(ref selectLight, ref productLight);
            ReSet(ref selectBoost, ref productBoost);
            

			itemName.text = string.Empty;
			priceMito.SetPrice(0);

            colorButton.SetActive(false);
		}
		/// <summary>
		/// Clears the product and unhighlights the widget; the ref parameters let one helper reset
		/// whichever pair of fields is passed in.
		/// </summary>
		void ReSet(ref ItemWidget selectItem, ref RALNEZO.Content.Flyweight.Shop product)
		{
			product = null;

			if (null != selectItem)
			{
				selectItem.Selected = false;
				selectItem = null;
			}
		}

		/// <summary>
		/// Only Select trade actions are handled; the event's page decides which category's
		/// selection field SelectItem updates.
		/// </summary>
		void BuyDecorationItem( TradeEvent evt )
		{
			if( evt.action == Define.TradeAction.Select ) {
				switch( evt.page ) {	
				case Define.AbilityPage.ShopDecorationDecal:
					SelectItem( evt, ref selectDecal );
					break;
				case Define.AbilityPage.ShopDecorationLight:
					SelectItem( evt, ref selectLight );
					break;
				case Define.AbilityPage.ShopDecorationBoost:
					SelectItem( evt, ref selectBoost );
					break;
				case Define.AbilityPage.ShopDecorationPaint:
					SelectItem( evt, ref selectPaint );
                    break;
				}
			}
		}

        /// <summary>
        /// Only opens the color settings page; the chosen colors come back later through
        /// ShopColorCustomEvent.
        /// </summary>
        public void ColorCustomizingButton(GameObject go)
        {
            colorSettingPage.SetActive(true);
        }

	    /// <summary>
	    /// Resets with car rebuilding, which restores the vehicle's look from before any preview.
	    /// </summary>
	    public void DefaultButton( GameObject go )
		{
			ReSet(true);
		}

		/// <summary>
		/// Toggles a pick. Picking the product that is already chosen deselects it and previews the
		/// baseline; any other product becomes the category's pick, is previewed and has its
		/// default color sent. Returns early when no vehicle is open, when the content is not a
		/// Shop, or when no widget matches.
		/// </summary>
		void SelectItem( TradeEvent evt, ref ItemWidget selectProduct )
		{
			if (content == null)
			{
				return;
			}

			Shop decoInfo = evt.iContent as Shop;
			if (decoInfo == null)
			{
				return;
			}

			
			// The earlier widget in this category is unhighlighted before the ref field is
			// replaced with the widget found for the new ID.
			if (null != selectProduct)
			{
				selectProduct.Selected = false;
			}

			selectProduct = Find(decoInfo.ID);
			if (null == selectProduct)
			{
				return;
			}
			

			// Comparing by reference against all four picked products detects a second click on an
			// item that is already picked.
			if (productBoost == decoInfo 
                || productDecal == decoInfo 
                || productLight == decoInfo 
                || productPaint == decoInfo)
			{
				// SetX(null) keeps the product and previews the baseline, and Deselect then
				// subtracts the price and clears both fields. Example: Paint 100 and Decal 50 give
				// 150; clicking the same Paint again leaves 50.
				switch (decoInfo.ShopType)
				{
					case "Paint":
						SetPaint(null);
						Deselect(ref productPaint, ref priceDecoration, ref selectPaint);
					break;
					case "Light":
						SetLight(null);
						Deselect(ref productLight, ref priceDecoration, ref selectLight);
					break;
					case "Decal":
						SetDecal(null);
						Deselect(ref productDecal, ref priceDecoration, ref selectDecal);
					break;

					case "Booster":
						SetBooster(null);
						Deselect(ref productBoost, ref priceDecoration, ref selectBoost);
					break;
				}


				itemName.text = string.Empty;
				priceMito.SetPrice(priceDecoration);

                colorButton.SetActive(false);
				return;
			}

            // A new pick drops any custom color saved for its category.
            if (customColorList.ContainsKey(decoInfo.ShopType)) {
                customColorList.Remove(decoInfo.ShopType);
            }

            //선택
			itemName.text = decoInfo.ShopName;
			selectProduct.Selected = true;
            colorButton.SetActive(true);

            // The DefaultColor action sends the item's table color to the color-customizing
            // listeners.
            SetColorCustomizing(decoInfo, Define.ShopColorCustomAction.DefaultColor);

			switch (decoInfo.ShopType)
			{
				case "Paint":
					SetPaint(decoInfo);
					break;
				case "Light":
					SetLight(decoInfo);
					break;
				case "Decal":
					SetDecal(decoInfo);
					break;

				case "Booster":
					SetBooster(decoInfo);
					break;
			}
			
			// The total is rebuilt from all four picked products rather than adjusted. Example:
			// Decal 50 plus a newly picked Light 30 gives 80.
			priceDecoration = 0;
			priceDecoration = productDecal != null ? priceDecoration + productDecal.PriceMito : priceDecoration;
			priceDecoration = productPaint != null ? priceDecoration + productPaint.PriceMito : priceDecoration;
			priceDecoration = productLight != null ? priceDecoration + productLight.PriceMito : priceDecoration;
			priceDecoration = productBoost != null ? priceDecoration + productBoost.PriceMito : priceDecoration;

			priceMito.SetPrice(priceDecoration);
		}
		/// <summary>
		/// Subtracts the product's price from the total and clears the product and widget fields
		/// passed by reference; product must not be null.
		/// </summary>
		void Deselect( ref Shop product, ref int priceDecoration, ref ItemWidget selectItem )
		{
			priceDecoration -= product.PriceMito;
			selectItem = null;
			product = null;

		}

        /// <summary>
        /// Looks up the product's color in the table for its category and sends it with the product
        /// and the action; an unrecognized ShopType sends red.
        /// </summary>
        void SetColorCustomizing(Shop product, Define.ShopColorCustomAction action)
        {
            Color setColor = Color.red;
            switch (product.ShopType)
            {
                case "Paint":
                    ItemAttrib.Paint paint = TableLoaderSingle<PaintPool>.Inst.Get(product.ID);
                    setColor = paint.color;
                    break;
                case "Light":
                    ItemAttrib.Light light = TableLoaderSingle<LightPool>.Inst.Get(product.ID);
                    setColor = light.color;
                   
                    break;

                case "Booster":
                    ItemAttrib.Booster booster = TableLoaderSingle<BoosterPool>.Inst.Get(product.ID);
                    setColor = booster.color;
                    break;
                case "Decal":
                    ItemAttrib.Decal decal = TableLoaderSingle<DecalPool>.Inst.Get(product.ID);
                    setColor = decal.color;
                    break;
            }


            ShopColorCustomEvent evt = ShopColorCustomEvent.Instance();
            evt.action = action;
            evt.color = setColor;
            evt.shop = product;
            evt.Execute();
        }
		/// <summary>
		/// A product that is not null becomes the paint pick and its table attribute is previewed;
		/// null keeps the current pick and sends the baseline attribute instead.
		/// </summary>
		void SetPaint(Shop product)
		{
			productPaint = product != null ? product : productPaint;

			SetDecorationEvent evt = SetDecorationEvent.Instance();

			// vehicleGID is set only while a car is being viewed; otherwise this method leaves it
			// as it is.
			if (ViewCar.Inst && ViewCar.Inst.viewingInst != null)
			{
				evt.vehicleGID = ViewCar.Inst.viewingInst.stock.GID;
			}

			evt.action = Define.SetDecorationAction.CarPaint;
			evt.attribPaint = product != null ? TableLoaderSingle<PaintPool>.Inst.Get(product.ID) : baseAttriPaint;
			evt.Execute();
		}
		/// <summary>
		/// Follows the same pattern as SetPaint, for decals.
		/// </summary>
		void SetDecal(Shop product)
		{
			productDecal = product != null ? product : productDecal;

			SetDecorationEvent evt = SetDecorationEvent.Instance();

			if (ViewCar.Inst && ViewCar.Inst.viewingInst != null)
			{
				evt.vehicleGID = ViewCar.Inst.viewingInst.stock.GID;
			}

			evt.action = Define.SetDecorationAction.CarDecal;
			evt.attribDecal = product != null ? TableLoaderSingle<DecalPool>.Inst.Get(product.ID) : baseAttriDecal;
			evt.Execute();
		}
		/// <summary>
		/// Follows the same pattern as SetPaint, for lights.
		/// </summary>
		void SetLight(Shop product)
		{
			productLight = product != null ? product : productLight;

			SetDecorationEvent evt = SetDecorationEvent.Instance();

			if (ViewCar.Inst && ViewCar.Inst.viewingInst != null)
			{
				evt.vehicleGID = ViewCar.Inst.viewingInst.stock.GID;
			}

			evt.action = Define.SetDecorationAction.CarLight;
			evt.attribLight = product != null ? TableLoaderSingle<LightPool>.Inst.Get(product.ID) : baseAttriLight;
			evt.Execute();
		}
		/// <summary>
		/// Follows the same pattern as SetPaint, for boosters, which use the CarMuffler action.
		/// </summary>
		void SetBooster(Shop product)
		{
			productBoost = product != null ? product : productBoost;

			SetDecorationEvent evt = SetDecorationEvent.Instance();

			if (ViewCar.Inst && ViewCar.Inst.viewingInst != null)
			{
				evt.vehicleGID = ViewCar.Inst.viewingInst.stock.GID;
			}

			evt.action = Define.SetDecorationAction.CarMuffler;
			evt.attribBoost = product != null ? TableLoaderSingle<BoosterPool>.Inst.Get(product.ID) : baseAttriBoost;
			evt.Execute();
		}

	    /// <summary>
	    /// Needs at least one pick. If the player's Mito is below the total, it offers to open the
	    /// Mito shop; otherwise it asks for confirmation, and OnYes runs when the player accepts.
	    /// </summary>
	    public void PurchaseButton(GameObject go)
		{
			if (null == selectDecal && null == selectLight && null == selectPaint && null == selectBoost)
			{
				return;
			}

			MyAccount.Stock stock = MyAccount.Inst.stock;
			if ((int)stock.mito < priceDecoration )
			{
				RALNEZO.Content.Instance.Localize localize = RALNEZO.Content.Flyweight.Localize.POOL.Create("not_enough_mito");
				MessageBox.Open("DC_Mobile", localize.ToString(), "Shop", "Cancel",
					PageHelper.OpenMitoShop,
					() => { return; }, 
					MessageBox.Type.Message);
				return;
			}

			RALNEZO.Content.Instance.Localize localize2 = RALNEZO.Content.Flyweight.Localize.POOL.Create("do_you_want_to_buy_a_decoration_item");
			MessageBox.Open("DC_Mobile", localize2.ToString(), OnYes, () => { return; }, MessageBox.Type.Message);
		}

		/// <summary>
		/// Makes each picked product's attribute the new baseline, sends one purchase request for
		/// each picked category to that category's car slot, then clears all picks.
		/// </summary>
		void OnYes()
		{
            baseAttriPaint = productPaint != null ? TableLoaderSingle<PaintPool>.Inst.Get(productPaint.ID) : baseAttriPaint;
            baseAttriDecal = productDecal != null ? TableLoaderSingle<DecalPool>.Inst.Get(productDecal.ID) : baseAttriDecal;
            baseAttriLight = productLight != null ? TableLoaderSingle<LightPool>.Inst.Get(productLight.ID) : baseAttriLight;
            baseAttriBoost = productBoost != null ? TableLoaderSingle<BoosterPool>.Inst.Get(productBoost.ID) : baseAttriBoost;

            

            // SendPacket skips null products, so only picked categories are bought.
            SendPacket(productPaint, Consts.paintSlot);
            SendPacket(productDecal, Consts.decalSlot);
            SendPacket(productLight, Consts.lightSlot);
            SendPacket(productBoost, Consts.boostSlot);


			// Clearing the picks here means the next preview undo falls back to the attributes
			// just bought.
			PurchaseReset();
		}

        /// <summary>
        /// Uses the custom color saved for the product's ShopType if there is one; otherwise it
        /// passes white with isCustom false, and the next overload swaps in the table color.
        /// </summary>
        void SendPacket(Shop product, int carSlot)
        {
            if (product != null)
            {
                if (customColorList.ContainsKey(product.ShopType))
                {
                    SendPacket(product, carSlot, true, customColorList[product.ShopType]);
                } else
                {
                    SendPacket(product, carSlot, false, Color.white);
                }
                
            }

        }
        /// <summary>
        /// Builds the request from the product ID, the opened vehicle's GID and the slot, then
        /// packs a color into optionval.
        /// </summary>
        void SendPacket(Shop product, int carSlot, bool isCustom, Color color)
        {
            Content.Instance.Vehicle vehicle = content as Content.Instance.Vehicle;
            BuyShopItemReq packet = BuyShopItemReq.Instance();
            packet.shopid = product.ID;
            packet.cargid = vehicle.stock.GID;
            packet.carslot = carSlot;

            

            color = (isCustom == false) ? GetDecorationColor(product) : color;

            // Each channel is scaled to 0–255, truncated and packed in decimal: r=1, g=0.5, b=0
            // gives 255*1000000 + 127*1000 + 0 = 255127000, and the largest value, 255255255, fits
            // in an int.
            packet.optionval = (((int)(color.r * 255)) * 1000000) + (((int)(color.g * 255)) * 1000) + ((int)(color.b * 255));
            //RGB를 4 BYTE 에 합쳐서 보내줌. INT ( R(0~255) * 1000000 + G(0~255) *1000 + B(0~255) ) - 000000

			Proxy.Send(packet);
        }
        /// <summary>
        /// Returns the table color of the currently picked product in the product's category; an
        /// unrecognized ShopType returns a default Color.
        /// </summary>
        Color GetDecorationColor(RALNEZO.Content.Flyweight.Shop product)
        {
            Color returnColor;

            returnColor = new Color();
            switch (product.ShopType)
            {
                case "Paint":
                    returnColor = TableLoaderSingle<PaintPool>.Inst.Get(productPaint.ID).color;
                    break;
                case "Light":
                    returnColor = TableLoaderSingle<LightPool>.Inst.Get(productLight.ID).color;
                    break;
                case "Booster":
                    returnColor = TableLoaderSingle<BoosterPool>.Inst.Get(productBoost.ID).color;
                    break;
                case "Decal":
                    returnColor = TableLoaderSingle<DecalPool>.Inst.Get(productDecal.ID).color;
                    break;
            }


            return returnColor;
        }
		/// <summary>
		/// Counts the supported shop entries whose ShopType is one of the four decoration
		/// categories.
		/// </summary>
		int GetItemCount()
		{
			int itemCount = 0;
			foreach (Shop product in Shop.POOL)
			{
				if (product.Support == false)
				{
					continue;
				}

				string[] str = new string[]
				{
					"Decal",
					"Light",
					"Booster",
					"Paint"
				};

				foreach (string tempStr in str)
				{
					if (string.Equals(product.ShopType, tempStr))
					{
						itemCount = itemCount + 1;
					}
				}
			}

			return itemCount;
		}

	    /// <summary>
	    /// Builds a widget once for each supported decoration entry, groups widgets and entries by
	    /// ShopType, then shows the Paint list.
	    /// </summary>
	    public void Initialize()
		{
			if (isInit)
			{
				return;
			}

			foreach ( Shop product in Shop.POOL ) {
				if( product.Support == false ) {
					continue;
				}

					if (string.Equals(product.ShopType, "Decal") == false &&
						string.Equals(product.ShopType, "Light") == false &&
						string.Equals(product.ShopType, "Booster") == false &&
						string.Equals(product.ShopType, "Paint") == false)
					{
						continue;
					}
				

				ItemWidget widget = Create(product);

		
				List<ItemWidget> itemWidgetList = null;
				// The first entry of each type creates that type's list.
				if (itemDic.TryGetValue(product.ShopType, out itemWidgetList) == false)
				{
					itemWidgetList = new List<ItemWidget>();
					itemDic.Add(product.ShopType, itemWidgetList);
				}
				itemWidgetList.Add(widget);


				List<IContent> decoCont = null;
				if (decoDic.TryGetValue(product.ShopType, out decoCont) == false)
				{
					decoCont = new List<IContent>();
					decoCont.Add(product);
					decoDic.Add(product.ShopType, decoCont);
				}
				else
				{
					decoCont.Add(product);
				}
			}

			// With nothing picked, Paint(null) just shows the Paint widgets and clears the name
			// label.
			Paint(null);
			grid.repositionNow = true;

			isInit = true;
		}

		/// <summary>
		/// Destroys every widget and empties itemDic; clearing isInit lets Initialize build the
		/// widgets again.
		/// </summary>
		public void DestroyWidget()
		{
			foreach( KeyValuePair<string, List<ItemWidget>> items in itemDic ) {

				List<ItemWidget> list = items.Value;
				foreach( ItemWidget item in list ) {
					Destroy( item.gameObject );
				}
				list.Clear();

				list = null;
			}

			itemDic.Clear();

			isInit = false;
		}

		/// <summary>
		/// Creates the prefab under the grid, sizes its collider to one grid cell, opens the widget
		/// with the product and tags it with the category page that BuyDecorationItem switches on.
		/// </summary>
		ItemWidget Create(Shop product)
		{
			GameObject go = NGUITools.AddChild(grid.gameObject, prefab);
			Evaluation.ASSERT(go);
			go.SetActive(true);

			BoxCollider collider = go.GetComponent<BoxCollider>();
			Evaluation.ASSERT(collider);

			Vector3 size = new Vector3(grid.cellWidth, grid.cellHeight, 0);
			collider.size = size;


			ItemWidget widget = go.GetComponent<ItemWidget>();
			Evaluation.ASSERT(widget);
			widget.Open(product);

			switch (product.ShopType)
			{
				case "Decal":
					widget.page = Define.AbilityPage.ShopDecorationDecal;
					break;
				case "Light":
					widget.page = Define.AbilityPage.ShopDecorationLight;
					break;

				case "Booster":
					widget.page = Define.AbilityPage.ShopDecorationBoost;
					break;

				case "Paint":
					widget.page = Define.AbilityPage.ShopDecorationPaint;
                    break;
			}

			return widget;
		}

		/// <summary>
		/// Searches each category list for the widget whose product ID equals id and returns the
		/// first match, or null if there is none.
		/// </summary>
		ItemWidget Find(string id)
		{
			ItemWidget returnTownWidget = null;
			foreach ( KeyValuePair<string, List<ItemWidget>> items in itemDic ) {
				List<ItemWidget> list = items.Value;
				returnTownWidget = list.Find( ( ItemWidget w ) => {
					Shop product = w.IContent as Shop;
					return 0 == product.ID.CompareTo( id );
				} );
				if( null != returnTownWidget ) {
					break;
				}
			}
			return returnTownWidget;
		}

		/// <summary>
		/// Must be called with the vehicle before any pick can take effect.
		/// </summary>
		public void Open( IContent icontent )
		{
			content = icontent;
		}

		/// <summary>
		/// Category toggle handlers; the GameObject argument is not used.
		/// </summary>
		public void Paint(GameObject go)
		{
			OnShopButton("Paint", selectPaint, productPaint);
		}
		public void Light(GameObject go)
		{
			OnShopButton("Light", selectLight, productLight);
		}
		public void Booster(GameObject go)
		{
			OnShopButton("Booster", selectBoost, productBoost);
		}
		public void Decal(GameObject go)
		{
			OnShopButton("Decal", selectDecal, productDecal);
		}


		/// <summary>
		/// Hides the color button and clears the name. If the category has a pick, it sends that
		/// item's SavedColor again and shows the color button only if the widget is still selected.
		/// Finally it shows only this category's widgets.
		/// </summary>
		void OnShopButton(string itemType, ItemWidget selectItem, Shop productItem)
		{
            colorButton.SetActive(false);

			itemName.text = string.Empty;
			if (null != (selectItem))
			{
                SetColorCustomizing(productItem, Define.ShopColorCustomAction.SavedColor);
                colorButton.SetActive( selectItem.Selected );

				// Paint, Light and Booster show "Customizing" when a custom color is saved for
				// them; Decal always shows the item name.
				if ("Decal" != itemType)
				{
                    itemName.text = (customColorList.ContainsKey(itemType)) ? "Customizing" : productItem.ShopName;  
				}
				else
				{
					itemName.text = productItem.ShopName;
				}
			}

			ShowByType(itemType);
		}

		/// <summary>
		/// Activates the widgets whose key equals type, deactivates all the others, then asks the
		/// grid to lay them out again.
		/// </summary>
		void ShowByType(string type)
		{
			foreach (KeyValuePair<string, List<ItemWidget>> items in itemDic)
			{
				List<ItemWidget> widgetList = items.Value;
				if (string.Compare(type, items.Key) == 0)
				{
					foreach (ItemWidget widget in widgetList)
					{
						widget.SetActive(true);
					}
				}
				else
				{
					foreach (ItemWidget widget in widgetList)
					{
						widget.SetActive(false);
					}
				}

			}

			grid.repositionNow = true;
		}
		#endregion
	}
}
