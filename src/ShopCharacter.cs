/*
 * ShopCharButtons sends its configured action as a ShopCharEvent when clicked. ShopCharWdiget
 * shows a character's middle-size image, loaded asynchronously by file name. It keeps the
 * UITexture hidden until the load callback assigns the texture and enables it.
 */
using UnityEngine;
using RALNEZO.Content.Flyweight;

namespace RALNEZO {
public class ShopCharButtons : MonoBehaviour {
	public Define.ShopCharAction action;
	
	private void Awake()
	{
		// Each button must be configured with an action other than None.
		Evaluation.ASSERT(Define.ShopCharAction.None != action, this.gameObject.name);
	}
	
	public void OnClick ()
	{
		ShopCharEvent e = ShopCharEvent.Instance();
		e.action = action;
		e.Execute();
	}
}

public class ShopCharWdiget : MonoBehaviour
{
	private Character flyweight;
	public Character Flyweight { get { return flyweight; } }
	
	private UITexture uiTexture;
	
	private Texture2D texture;
	
	private AssetRequest assetRequest = AssetRequest.Create();
	
	public void Set(Character fly)
	{
		// A null character leaves the widget unchanged.
		if( null == fly)	return;
		
		gameObject.SetActive(true);
		
		flyweight = fly;
		
		string fileName = string.Format("Raw/UITexture/Character/Middle/{0}.png", flyweight.Image);
		
		assetRequest.LoadAsync(ABType.Raw_UITexture, fileName, OnTextureLoaded);
		
		if( null == uiTexture )
			uiTexture = GetComponent<UITexture>();
		
		// The widget stays hidden until OnTextureLoaded enables it.
		uiTexture.enabled = false;		
	}
	
	private void OnTextureLoaded(ref AssetRequest request)
	{
		Evaluation.ASSERT(request != null && request.Asset, request.Path);
		
		texture = request.Asset as Texture2D;
		
		// LoadAsync is issued before Set looks up uiTexture, so the callback fetches it as well if
		// it is still null.
		if( null == uiTexture )
			uiTexture = GetComponent<UITexture>();
		
		uiTexture.mainTexture = texture;
		
		uiTexture.enabled = true;
	}
}
}
