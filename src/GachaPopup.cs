/*
 * Shows the result popup of a gacha draw. A GachaCarRes packet fills either the single-result
 * panel (gachatype 0 or 1) or ten pooled grid slots (gachatype 10) and picks the effect type. A
 * GachaMachineEvent with AnimaitonStop or FailedPopup opens the popup, chooses the panel by count
 * and plays the effect last picked. The prefab is instantiated once in Awake with ten slot objects
 * that every ten-draw reuses, and a coroutine reveals those slots one at a time in an order set by
 * their names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO
{
	public class GachaPopup : IGacha, EventManager.IHandler
	{
		private GameObject		popup			= null;
		private Transform		mainPopup		= null;
		private GachaPopupChild popupChild		= null;
		private GameObject		onePopupImg		= null;
		/// <summary>
		/// Ten slot objects made once under tenGrid; CreateTenPopup renames and refills them for
		/// each draw instead of creating new ones.
		/// </summary>
		private List<GameObject> 	gachaTenList 	= null;
		private Effect			popupSFX		= null;
		/// <summary>
		/// Set by PopupSound while a packet is handled and read by SetPopup when the popup opens,
		/// so the effect follows the most recent packet.
		/// </summary>
		private Define.EffectType type;
		private AssetRequest 	assetRequest	= null;
		
		void Awake()
		{
			GachaMachineEvent.Register(this);
			GachaCarRes.Register(this);
			// Builds the popup and slot pool once; the handlers below rely on popupChild being
			// set.
			CreateGachaPopup();
		}
		
		void OnDestroy()
		{
			GachaMachineEvent.Unregister(this);
			GachaCarRes.Unregister(this);
			
			// Stops any popup effect still playing before references are dropped.
			if(null != popupSFX)
			{
				popupSFX.Stop();
				popupSFX = null;
			}
			
			popup = null;
			
			if(gachaTenList != null)
			{
				gachaTenList.Clear();
				gachaTenList = null;
			}
		}
		
		public void OnEvent (IEvent iEvent)
		{
			if(iEvent as GachaCarRes != null){
				Packet((iEvent as GachaCarRes));
			}else if(iEvent as GachaMachineEvent != null){
				SetMachinePopup((iEvent as GachaMachineEvent));
			}
		}

		private void CreateGachaPopup()
		{
			string path = "Prefab/UI/99PopUp/GachaPopUpPanel.prefab";
			GameObject source = Loader.Inst.GetLoadedAsset<GameObject> (ABType.Prefab_UI, path);

			// Without the loaded prefab, popup, popupChild and the pool stay null.
			if (null == source) {
				Dev.Log.Error ("[DC] failed to find popup prefab");
				return;
			}
			
			popup = NGUITools.AddChild (gameObject, source);
			popup.name = "GachaPopUpPanel";
			popupChild = popup.GetComponent<GachaPopupChild>();
			onePopupImg = popupChild.oneGacha.gameObject;
			mainPopup = popupChild.popupOnceRoot;
			
			GachaTenPopupPool();
			
			// Kept hidden until SetPopup opens it.
			popup.SetActive(false);
		}
		
		private void GachaTenPopupPool()
		{
			this.gachaTenList = new List<GameObject>();
			
			for(int i = 0 ; i < 10 ; ++i){
				// Each slot copies tenSlotGacha under tenGrid, so tenGrid holds ten children that
				// SetTenPopupEffect finds by name.
				this.gachaTenList.Add(NGUITools.AddChild(popupChild.tenGrid.gameObject, popupChild.tenSlotGacha));
			}
		}
		
		private void SetMachinePopup(GachaMachineEvent evt)
		{
			if(evt.action == Define.GachaMachineAction.AnimaitonStop 
			   || evt.action == Define.GachaMachineAction.FailedPopup)
			{
				// count picks the panel in SetPopup: 1 is the single result, 10 the grid, any
				// other value the failed panel.
				SetPopup(evt.count, evt.mitoRenewTime);
			}
		}

		private void SetPopup(int popupSlotCount, string mitoRenewTime)
		{
			// The fade tween restarts for every opening; the failed branch below turns it off
			// again.
			popupChild.tween.ResetToBeginning();
			popupChild.tween.enabled = true;
			// Hides whichever panel was shown last before mainPopup is switched.
			mainPopup.gameObject.SetActive (false);
			
			if (popupSlotCount == 1) {
				mainPopup = popupChild.popupOnceRoot;
				PlayPopupSound (type);
			} else if (popupSlotCount == 10) {
				mainPopup = popupChild.popupTenRoot;
				popupChild.okButton.SetActive (false);
				// The OK button stays hidden until the reveal coroutine has shown every slot.
				StartCoroutine ("SetTenPopupEffect");
				PlayPopupSound (type);
			} else {
				mainPopup = popupChild.failedRoot;
				popupChild.tween.enabled = false;
				// No effect plays for the failed panel; the label shows the renewal countdown text
				// from the event.
				popupChild.failedText.text = string.Format ("You get Nothing... Count Down {0}", mitoRenewTime);
			}
			
			popup.SetActive (true);
			mainPopup.gameObject.SetActive (true);
		}
		
		private void Packet(GachaCarRes evt)
		{
			// A nonzero error code leaves the popup content untouched.
			if (evt.errorcode != 0)
				return;
			
			// The single-result image is hidden until CreateOncePopup activates the one it fills.
			onePopupImg.SetActive (false);
			
			if (evt.gachatype == 1 || evt.gachatype == 0)
				CreateOncePopup (evt);
			else if (evt.gachatype == 10) {
				RALNEZO.Network.Proxy.Send(UserItemReq.Instance());
				// All slots are hidden so the reveal coroutine can switch them on one by one.
				NGUITools.SetActiveChildren (popupChild.tenGrid.gameObject, false);
				
				// Stops a reveal still running from an earlier ten-draw so two coroutines do not
				// toggle the same slots.
				if (popupChild.tenGrid.childCount != 0)
					StopCoroutine ("SetTenPopupEffect");
				
				CreateTenPopup (evt);
			}
		}
		
		private void CreateOncePopup(GachaCarRes evt)
		{
			// A non-empty newcar list means a car result; otherwise the first newitem entry is
			// shown.
			if (evt.newcar.Count != 0) {
				RALNEZO.Network.Proxy.Send(UserItemReq.Instance());
				GachaCarRes.Newcar newData = evt.newcar [0];
				// onePopupImg is pointed at the car texture or the item sprite, so the final
				// SetActive shows the matching one.
				onePopupImg = popupChild.oneGacha.gameObject;
				
				RALNEZO.Content.Flyweight.Vehicle vehicle = null;
				
				if (RALNEZO.Content.Flyweight.Vehicle.POOL.Get (newData.id, out vehicle)) {
					popupChild.oneName.text = vehicle.Name;
					popupChild.oneMark.enabled = true;
					popupChild.oneMark.spriteName = Utility.GetVehicleGradeIconName((int)newData.level, true);
					Utility.VehicleIconAssetLoadAsync(newData.id, popupChild.oneGacha);
					// Car level drives the effect type, e.g. level 61 picks GACHA_RARE.
					PopupSound((int)newData.level , true);
				}
			}else {
				GachaCarRes.Newitem newData = evt.newitem [0];
				onePopupImg = popupChild.oneItem.gameObject;
				
				RALNEZO.Content.Flyweight.Item item = null;
				
				if (RALNEZO.Content.Flyweight.Item.POOL.Get (newData.id, out item))  {
					popupChild.oneName.text = item.Name;
					UISprite popupImg = onePopupImg.GetComponent<UISprite>();
					popupImg.spriteName = newData.id;
					popupChild.oneMark.enabled = false;
					// For items the Class value picks the effect: 3 gives the three-star type, any
					// other value two-star.
					PopupSound(item.Class, false);
				}
			}
			onePopupImg.SetActive(true);
		}

		/// <summary>
		/// Only sets type; the sound plays later in SetPopup. For cars, levels up to 41 are normal,
		/// 61 rare and 81 super rare, and any other level leaves type as it was.
		/// </summary>
		private void PopupSound(int level, bool isGacha)
		{
			if (isGacha) {
				if (level <= 41)
					type = Define.EffectType.GACHA_NORMAL;
				else if (level == 61)
					type = Define.EffectType.GACHA_RARE;
				else if (level == 81)
					type = Define.EffectType.GACHA_SUPERRARE;
			}
			else {
				type = level == 3 ? Define.EffectType.GACHA_PARTS_3STAR : Define.EffectType.GACHA_PARTS_2STAR;
			}
		}
		
		private void PlayPopupSound(Define.EffectType type)
		{
			// The previous effect is stopped and released first, so only one popup effect is
			// created at a time.
			StopPopupSound ();
			
			popupSFX = MonoSingleton<FXManager>.Inst.Create (type);
			EffectInput info;
			info = new EffectInput ();
			info.Init ();
			info.owner.Target = transform;
			info.location = Define.Attachement.Root;
			info.managed = true;
			// The effect is attached at this transform's root and follows it.
			info.followOwner = true;
			popupSFX.Open (info);
			popupSFX.Play ();
		}
		
		private void StopPopupSound()
		{
			if (null == popupSFX)
				return;
			
			popupSFX.Stop ();
			MonoSingleton<FXManager>.Inst.Release (popupSFX);
		}
		
		/// <summary>
		/// Reveals slots named 0, 1, 2 and so on in that order, 0.3 seconds apart, so ten slots
		/// take 3 seconds before the OK button returns. FindChild looks up by name, so the names
		/// set in CreateTenPopup decide the reveal order.
		/// </summary>
		private IEnumerator SetTenPopupEffect()
		{
			Transform tenGrid = popupChild.tenGrid;
			UIGrid grid = tenGrid.GetComponent<UIGrid>();
			
			for (int i = 0; i < tenGrid.childCount; ++i) {
				
				yield return new WaitForSeconds (0.3f);
				Transform t = tenGrid.FindChild (i.ToString());
				t.gameObject.SetActive (true);
				grid.Reposition();
			}
			
			popupChild.okButton.SetActive (true);
		}
		
		private void CreateTenPopup(GachaCarRes evt)
		{
			// A ten-draw always uses the super-rare effect type, whatever it contains.
			PopupSound (81, true);
			List<int> gachaSortList = new List<int>();
			// gachaSortList holds 0 to 8 in random order; slot i is named gachaSortList[i].
			GachaRandomSort(gachaSortList);
			
			int index = 0;
			GameObject slotObject = null;
			
			foreach (GachaCarRes.Newitem newData in evt.newitem) {
				slotObject = this.gachaTenList[index];
				// Items are named from the shuffled list; e.g. if gachaSortList[0] is 4, the first
				// item is revealed fifth.
				slotObject.name = gachaSortList[index].ToString();
				
				GachaChild gachaChild = slotObject.transform.GetComponent<GachaChild>();
				gachaChild.item.SetActive (true);
				gachaChild.gacha.SetActive (false);
				gachaChild.imgItem.spriteName = newData.id;
				gachaChild.mark.enabled = false;
				
				RALNEZO.Content.Flyweight.Item item = null;
				
				if (RALNEZO.Content.Flyweight.Item.POOL.Get (newData.id, out item)) 
					gachaChild.uiName.text = item.Name;
				
				index++;
			}
			
			foreach (GachaCarRes.Newcar newData in evt.newcar) {
				slotObject = this.gachaTenList[index];
				// A car in slot 9 is named 9 and so is revealed last; a car in an earlier slot
				// takes its shuffled name.
				slotObject.name = index == 9 ? index.ToString() : gachaSortList[index].ToString();
				
				GachaChild gachaChild = slotObject.transform.GetComponent<GachaChild>();
				gachaChild.gacha.SetActive (true);
				gachaChild.item.SetActive (false);
				gachaChild.mark.enabled = true;
				gachaChild.mark.spriteName = Utility.GetVehicleGradeIconName((int)newData.level, true);
				Utility.VehicleIconAssetLoadAsync(newData.id, gachaChild.imgGacha);
				RALNEZO.Content.Flyweight.Vehicle vehicle = null;
				
				if (RALNEZO.Content.Flyweight.Vehicle.POOL.Get (newData.id, out vehicle)) 
					gachaChild.uiName.text = vehicle.Name;
				
				index++;
			}
		}

		/// <summary>
		/// Fisher-Yates shuffle of 0 to 8: each pass swaps position n with a random position from 0
		/// to n.
		/// </summary>
		private void GachaRandomSort(List<int> sortList)
		{
			for (int i=0; i<9; ++i) {
				sortList.Add (i);
			}
			
			System.Random random = new System.Random ();
			
			int n = sortList.Count;
			
			while (1 < n) {
				
				n--;
				// Next(n + 1) returns 0 to n inclusive, so an element may stay where it is.
				int k = random.Next (n + 1);
				int value = sortList [k];
				sortList [k] = sortList [n];
				sortList [n] = value;
				
			}
		}
	}
}
