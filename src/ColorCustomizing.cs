/*
 * Runs an HSV colour picker for car decorations. ShopColorCustomEvent events choose the product
 * and load its colour into the three sliders. Update polls the sliders every frame; on any change
 * it refreshes the labels, swatches and saturation bar, then fires a SetDecorationEvent to preview
 * the colour on the viewed car. The OK button stores the colour per shop type and broadcasts every
 * stored colour as a CustomizeColorList event. Registration done in Awake is undone in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
public class ColorCustomizing : MonoBehaviour, EventManager.IHandler
{
	public GameObject okButton;
	public GameObject colorSettingPage;
	
	public UISlider hue;
	public UISlider saturation;
	public UISlider brightness;
	
	public UIWidget target;
	public UIWidget vBar;
	public UITexture sBar;
	
	public UILabel hValue;
	public UILabel sValue;
	public UILabel bValue;
	
	private float prevH;
	private float prevS;
	private float prevV;
	
	/// <summary>
	/// Stays null until a SavedColor or DefaultColor event arrives, and Reset(true) sets it back to
	/// null; SetView does nothing while it is null.
	/// </summary>
	private RALNEZO.Content.Flyweight.Shop choiceProduct;
	
	/// <summary>
	/// Keyed by ShopType, this holds colours confirmed with OK so that reopening the picker for
	/// that type restores them; only Reset(true) empties it.
	/// </summary>
	private Dictionary<string, Color> productColor;
	
	private static Dictionary<string, int> pi;
	
	private void Awake()
	{
		ShopColorCustomEvent.Register(this);
		UIEventListener.Get(okButton).onClick += CloseColorSettingPage;
		
		productColor = new Dictionary<string, Color>();
	}
	
	private void OnDestroy()
	{	
		ShopColorCustomEvent.Unregister(this);
		UIEventListener.Get(okButton).onClick -= CloseColorSettingPage;
		
		productColor.Clear();
		productColor = null;
	}
	
	public void OnEvent(IEvent iEvent)
	{
		if (iEvent is ShopColorCustomEvent)
		{
			ShopColorCustomEvent e = iEvent as ShopColorCustomEvent;
			switch(e.action)
			{
				case Define.ShopColorCustomAction.SavedColor:
				{
					choiceProduct = e.shop;
					
					// A colour confirmed earlier for this shop type takes precedence over the
					// colour carried by the event.
					if (!productColor.ContainsKey(e.shop.ShopType))
					{
						// The HSV result is packed into the r, g and b channels, which map to hue,
						// saturation and brightness.
						Color hsv = Utility.RGBtoHSV(e.color);
						hue.value = hsv.r;
						saturation.value = hsv.g;
						brightness.value = hsv.b;
					}
					else
					{
						Color hsv = Utility.RGBtoHSV(productColor[choiceProduct.ShopType]);
						hue.value = hsv.r;
						saturation.value = hsv.g;
						brightness.value = hsv.b;
					}
					break;
				}
				case Define.ShopColorCustomAction.DefaultColor:
				{
					choiceProduct = e.shop;
					
					Color hsv = Utility.RGBtoHSV(e.color);
					hue.value = hsv.r;
					saturation.value = hsv.g;
					brightness.value = hsv.b;
					
					string key = e.shop.ShopType;
					// A stored colour is replaced only if one already exists; otherwise the
					// default is not remembered until OK is pressed.
					if(productColor.ContainsKey(key))
					{
						productColor[key] = Utility.HSVtoRGB(SetHue(hue.value), saturation.value, brightness.value);
					}
					break;
				}
				case Define.ShopColorCustomAction.Close:
				{			
					Reset(e.isCreateCar);			
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps the hue off the exact ends of the circle. A slider value below 1/360 becomes
	/// 0.0055555557 (2 degrees), and a value of 1.0 becomes 0.99722224 (359 degrees); anything else
	/// passes through unchanged.
	/// </summary>
	private float SetHue(float h)
	{	
		h = (int)(h*360) == 0 ? 0.0055555557f : h;
		h = (int)(h*360) == 360 ? 0.99722224f : h;
	
		return h;
	}
	
	private void Update()
	{
		// Exact float comparison with the values from the last refresh decides whether any work is
		// done this frame.
		if (prevH.Equals(hue.value) && prevS.Equals(saturation.value) && prevV.Equals(brightness.value))
			return;
	
		prevH = hue.value;
		prevS = saturation.value;
		prevV = brightness.value;
		
	 	// The labels show the raw slider hue, so a slider at 0 reads "0" even though the colour is
	 	// built from the adjusted 2-degree hue.
	 	hValue.text = string.Format("{0}", (int)(prevH*360));
		sValue.text = string.Format("{0}%", (int)(prevS*100));
		bValue.text = string.Format("{0}%", (int)(prevV*100));
		
		prevH = SetHue(prevH);
		target.color = Utility.HSVtoRGB(prevH, prevS, prevV);
		// The value bar previews the current hue and saturation at full brightness.
		vBar.color = Utility.HSVtoRGB(prevH, prevS, 1);
		
		SetSaturation(prevH, prevV);
		
		SetView();
	}
	
	private void SetView()
	{
		if (null == choiceProduct)
			return;
		
		SetDecorationEvent evt = SetDecorationEvent.Instance();
		// The vehicle GID is set only when a car is being viewed.
		if( null != ViewCar.Inst && null != ViewCar.Inst.viewingInst) evt.vehicleGID = ViewCar.Inst.viewingInst.stock.GID;
		// The shop type picks which attribute carries the colour; for any other type, no attribute
		// or action is set before Execute.
		switch(choiceProduct.ShopType)
		{
		case "Paint":
			evt.action = Define.SetDecorationAction.CarPaint;
			Content.Flyweight.ItemAttrib.Paint pt = new Content.Flyweight.ItemAttrib.Paint();
			pt.color = target.color;
			evt.attribPaint = pt;
			break;
		case "Light":
			evt.action = Define.SetDecorationAction.CarLight;
			Content.Flyweight.ItemAttrib.Light lt = new Content.Flyweight.ItemAttrib.Light();
			lt.color = target.color;
			evt.attribLight = lt;
			break;
		case "Booster":
			evt.action = Define.SetDecorationAction.CarMuffler;
			Content.Flyweight.ItemAttrib.Booster bs = new Content.Flyweight.ItemAttrib.Booster();
			bs.color = target.color;
			evt.attribBoost = bs;
			break;
		case "Decal":
			evt.action = Define.SetDecorationAction.CarDecalColor;
			Content.Flyweight.ItemAttrib.Decal dc = new Content.Flyweight.ItemAttrib.Decal();
			dc.color = target.color;
			evt.attribDecal = dc;
			break;
		}
		evt.Execute();		
	}
	
	private void CloseColorSettingPage(GameObject go)
	{	
		// Requires that an earlier event has set choiceProduct.
		string key = choiceProduct.ShopType;
		if (!productColor.ContainsKey(key))
		{
			productColor.Add(key, target.color);
		}
		else
		{
			productColor[key] = target.color;
		}
		ShopColorCustomEvent evt = ShopColorCustomEvent.Instance();
		evt.action = Define.ShopColorCustomAction.CustomizeColorList;
		// Every stored colour is copied into the event, not only the one just confirmed.
		foreach(KeyValuePair<string, Color> pair in productColor)
		{
			evt.decorationCustomList.Add(pair.Key, pair.Value);
		}
		evt.Execute();
		
		Reset(false);
	}
	
	private void SetSaturation(float h, float v)
	{
		if(sBar.material!=null && sBar.drawCall!=null)
		{
			var m = sBar.drawCall.dynamicMaterial;
			m.SetColor("_Color", Utility.HSVtoRGB(h, 1, v));
		}
	}
	
	/// <summary>
	/// Reset(true) is used for the car-creation flow: it forgets all colours and the chosen product
	/// and sets all sliders to 1. Reset(false) only hides the page and keeps the stored colours.
	/// </summary>
	private void Reset(bool isCreatCar)
	{	
		if (isCreatCar)
		{
			productColor.Clear();
			
			choiceProduct = null;

			hue.value = prevH = 1;
			saturation.value = prevS = 1;
			brightness.value = prevV = 1;
		}	
		colorSettingPage.SetActive(false);
	}
}
}
