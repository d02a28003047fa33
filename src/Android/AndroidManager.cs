/*
 * Connects the game to the Android activity. CREATE makes one persistent GameObject, and its Awake
 * stores the component as INST and fetches the current Java activity, so requests must come after
 * Awake. StartUCB, CloseUCB and CheckGoogleLicense call activity methods by name. The private
 * reply methods have no C# caller here; they are the entry points the Java side reaches on this
 * GameObject. Each request stores one callback, which the matching reply invokes once and then
 * clears, so a second request made before the reply replaces the first callback.
 */
using UnityEngine;

namespace RALNEZO.Android
{
	public class AndroidManager : MonoBehaviour
	{
		public static AndroidManager INST;
		
		public delegate void OnGoogleLicense(string result);
		public delegate void OnUCBSucceed(string session);
		
		AndroidJavaObject activity;
		
		OnUCBSucceed callback;
		OnGoogleLicense googleLicenseCallback;
		/// <summary>
		/// Returns INST, which Awake sets during AddComponent; later calls skip creation and return
		/// the same instance.
		/// </summary>
		public static AndroidManager CREATE()
		{
			if(null == AndroidManager.INST)
			{
				GameObject go = new GameObject("AndroidManager");
				go.AddComponent<AndroidManager>();
				GameObject.DontDestroyOnLoad(go);
			}
			
			return AndroidManager.INST;
		}
		
		// Use this for initialization
		void Awake ()
		{
			AndroidManager.INST		= this;
			
			AndroidJavaClass unityPlayer	= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity	= unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			this.Show("java activity acquired.. : " + activity.ToString());
		}
		
		void Start()
		{
			
		}
		
		void OnDestroy()
		{
			AndroidManager.INST		= null;
		}
		
		public void StartUCB(OnUCBSucceed _callback)
		{
			Dev.Log.Warning("UCBTEST StartUCB");
			this.callback	= _callback;

			// Any device language not listed below keeps the default code 2.
			int language = 2; // 2 : English
			SystemLanguage deviceLanguage = Application.systemLanguage;

			if(deviceLanguage == SystemLanguage.Chinese)
				language = 1;
			else if(deviceLanguage == SystemLanguage.English)
				language = 2;
			else if(deviceLanguage == SystemLanguage.Russian)
				language = 3;
			else if(deviceLanguage == SystemLanguage.Turkish)
				language = 4;
			else if(deviceLanguage == SystemLanguage.Japanese)
				language = 5;
			else if(deviceLanguage == SystemLanguage.Korean)
				language = 6;

			// The argument order must match the Java StartUCB signature: game id, language code,
			// then two boolean flags.
			activity.Call("StartUCB", BinaryProperty.gameID, language, false, true);
		}
		
		public void CloseUCB()
		{
			activity.Call("LogOut");	
		}
		
		/// <summary>
		/// Reply for StartUCB. A callback must have been stored by StartUCB before this arrives; it
		/// is cleared afterwards, so each request gets exactly one reply.
		/// </summary>
		void UCBSessionAquired(string ucbSession)
		{
			this.Show("UCBSessionAquired : " + ucbSession);
			this.callback(ucbSession);
			this.callback = null;
		}
		
		public void CheckGoogleLicense(OnGoogleLicense callback)
		{
			this.googleLicenseCallback	= callback;
			
			string publicKey			= "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
			publicKey				= publicKey.Trim();
			
			object[] paramters		= new object[1];
			paramters[0]			= publicKey;
			
			// The object array is passed as the Java method's argument list, so the key arrives as
			// its single string argument.
			activity.Call("CheckLicense", paramters);
		}
		
		void OnGoogleLicenseResult(string result)
		{
			this.googleLicenseCallback(result);
			this.googleLicenseCallback	= null;
		}	
		
		void LogFromJava(string msg)
		{
			Debug.Log(msg);
		}
		
		void Show(string s)
		{
			Debug.Log(s);
		}
		
	}

}
