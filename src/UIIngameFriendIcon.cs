/*
 * Floats the race buddy's face icon over the friend car in the UI camera's view. The icon is
 * destroyed at Start when no race buddy is set, or whenever Friend.Inst is missing; otherwise it
 * stays hidden until CallRaceBuddy, which loads the character's face texture asynchronously. When
 * that load returns, it asks for the buddy's Facebook picture if an ID exists, and a
 * FacebookPictureLoaded with a matching ID swaps the texture in. Each frame Update places the icon
 * above the car and scales and fades it by its distance from the main camera.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
public class UIIngameFriendIcon : MonoBehaviour, EventManager.IHandler
{
	public UITexture charIcon;
	private AssetRequest assetRequest = AssetRequest.Create();
	
	void Awake()
	{		
	}
	
	void Start()
	{
		if(0 == Pref.Inst.RaceBuddy)
		{
			Destroy(gameObject);
			return;
		}
		
		CallRaceBuddy.Register(this);
		gameObject.SetActive(false);
		charIcon.gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		CallRaceBuddy.Unregister(this);
		FacebookPictureLoaded.Unregister(this);
	}
	
	void Update()
	{
		// shall I need to follow the friend car by myself?
		// isn't the iCar position fixed over the road??
		if(null == Friend.Inst)
		{
			Destroy(gameObject);
			return;
		}
		
		//----------------------------------------
		// position
		Vector3 iconPos = Friend.Inst.transform.position;
		// The anchor height is the car's y plus the top of stock.bounds plus 0.5.
		iconPos.y += Friend.Inst.stock.bounds.max.y + 0.5f;
		
		//----------------------------------------
		// differentiate distance (compare with camera)
		int distRangeMin = 1;
		int distRangeMax = 50;
		
		float iconDistMin = 0.2f; // for far
		
		Vector3 camPos = Camera.main.transform.position;
		Vector3 distVec = (iconPos - camPos);
		float dist = distVec.magnitude;
		
		// 1 - (1~5) / (1~50)
		float rscale = 1.0f - (dist - distRangeMin) / (distRangeMax - distRangeMin);
		rscale = Mathf.Clamp(rscale, iconDistMin, 1.0f);
		
		charIcon.alpha = rscale;
		
		//----------------------------------------		
		// validation
		Vector3 vp = Camera.main.WorldToViewportPoint(iconPos);
		// A viewport z of zero or less means the anchor is not in front of the camera, so only the
		// child icon is hidden while this object keeps being positioned.
		charIcon.gameObject.SetActive(0.0f < vp.z);
		
		// clear z axis
		vp.z = 0.0f;
		
		// we don't need to use z clipping calc. it's ok how ever it is placed.
		transform.position = UICamera.mainCamera.ViewportToWorldPoint(vp);
		// Scale uses the same factor as alpha, so a far friend shows at 0.2 size and 0.2 alpha.
		transform.localScale = new Vector3(rscale, rscale, rscale);
	}
		
	public void OnEvent(IEvent iEvent)
	{
		if(iEvent as CallRaceBuddy != null)
		{
			Open();
		}
		else if(iEvent as FacebookPictureLoaded != null)
		{
			FacebookPictureLoaded fb = iEvent as FacebookPictureLoaded;
			string id = Utility.GetFacebookID(Friend.Inst.buddy);
			if(false == string.IsNullOrEmpty(id) && fb.id == id)
			{
				OnLoadFBPicture(fb.texture);
			}
		}
	}
	
	private void Open()
	{
		if(null == Friend.Inst)
		{
			Destroy(gameObject);
			return;
		}			
		
		IContent content = Friend.Inst.buddy;
		Character fly = Character.Extract(content);
		if(fly == null)
		{
			Destroy(gameObject);
			return;
		}
		
		// icon url
		string url = string.Format("Raw/UITexture/Character/Face/{0}.png", fly.Image);
		assetRequest.LoadAsync(ABType.Raw_UITexture, url, OnLoadIcon);
	}
	
	private void OnLoadIcon(ref AssetRequest request)
	{
		Texture tex = request.Asset as Texture;
		if(null == tex)
		{
			Dev.Log.Error("[RALNEZO] Cannot find friend character icon.");
		}
		else
		{
			gameObject.SetActive(true);
			charIcon.mainTexture = tex;
		}
		
		// facebook id
		string facebookID = Utility.GetFacebookID(Friend.Inst.buddy);
		if(false == string.IsNullOrEmpty(facebookID))
		{
			// Listening for the picture begins only once the face load has returned, and it runs
			// even when that load failed.
			FacebookPictureLoaded.Register(this);
			MonoSingletonUndyingPassive<FacebookHelper>.INST.LoadPicture(facebookID);
		}
	}
	
	private void OnLoadFBPicture(Texture tex)
	{
		if(null == tex)
		{
			Dev.Log.Error("[RALNEZO] Cannot load friend facebook picture.");
		}
		else
		{
			gameObject.SetActive(true);
			charIcon.mainTexture = tex;
		}
	}
	
}
}
