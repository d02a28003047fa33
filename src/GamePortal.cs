/*
 * Wraps a static SDK object in a Unity component and exposes static tracking calls. Awake creates
 * the shared user, role and payment content, can launch the SDK, and keeps the component across
 * scene loads. Every forwarding method returns quietly until launchApp has run. The named track
 * methods add the stored user and role fields to the caller's parameters without overwriting any
 * key the caller supplied. Native responses come in through onReceiveNativeMessage or the SDK
 * delegate and reach the caller's delegate as GPResponseData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using com.unalis.gameportal.unitysdk;


public class GamePortal : MonoBehaviour
{
	[SerializeField] private string gamePortalGameID = "{GamePortal GameID}";
	[SerializeField] private GPUtil.Environment enviroment = GPUtil.Environment.RELEASE;
	[SerializeField] private GPUtil.LogLevel logLevel = GPUtil.LogLevel.ERROR;
	
	/// <summary>
	/// Shared by every GamePortal component and null until launchApp runs; while it is null
	/// isEnabled returns false and the other forwarding calls do nothing.
	/// </summary>
	private static IGamePortal iGamePortal = null;
	/// <summary>
	/// Stored only by setResponseDelegate, and only once the SDK exists; _onResponseDelegate calls
	/// it once for each response.
	/// </summary>
	private static System.Action<GPResponseData> responseDelegate;		
	
    public bool autoStart;
    public bool dontDestroy = true;
    private static GamePortal instance = null;

    public static GamePortal Instance
    {
        get
        {
            return instance;
        }
    }

	
	/// <summary>
	/// The content objects are created first because the static setters below dereference them with
	/// no null check, so those setters need an awoken GamePortal. A second Awake replaces both
	/// objects and drops their stored values.
	/// </summary>
	void Awake()
	{
        RALNEZO.Dev.Log.Warning("GamePortal Awaked");

		constantTrackingContent = new GPTrackContent();
		constantPC = new GPTrackContent.PurchaseCoin();
        
        // With autoStart off, launchApp has to be called elsewhere before any tracking call has an
        // effect.
        if (autoStart == true)
        {
		    launchApp(gamePortalGameID, enviroment, logLevel);
        }
        instance = this;
        if (dontDestroy == true)
        {
            DontDestroyOnLoad(this);
        }
	}

	void OnApplicationPause(bool pause)		
	{
		if( iGamePortal == null )
			return;
		
		if( pause )		{	iGamePortal.onPause();		}
		else			{	iGamePortal.onResume();		}
	}

	/// <summary>
	/// Any previous SDK object is discarded and a new GPAndroid is built, so a second call restarts
	/// the SDK with the new ID, environment and log level.
	/// </summary>
	public static void launchApp(string gamePortalGameID, GPUtil.Environment enviroment, GPUtil.LogLevel logLevel)
	{
		if( iGamePortal != null )
			Debug.Log("GamePortal: restarting");
		
		iGamePortal = null;
		iGamePortal = new GPAndroid();
		
		if( iGamePortal == null )
		{
			Debug.Log("GamePortal: SDK unsupport current platform");
			return;
		}

		iGamePortal.launchApp(gamePortalGameID, enviroment, logLevel);
	}

	public static bool isEnabled()
	{
		if (iGamePortal == null)
			return false;
		
		return iGamePortal.isEnabled();
	}
	
	public static void setEnabled(bool enabled)
	{
		if (iGamePortal == null)
			return;
		
		iGamePortal.setEnable(enabled);
	}
	
	public static void trackEvent(string eventToken, Dictionary<string, string> parameter = null)
	{		
		if( iGamePortal == null)
			return;
		
		iGamePortal.trackEvent(eventToken, parameter);
	}

	public static void trackRevenue(double revenue, string eventToken = null, Dictionary<string, string> parameter = null)
	{		
		if( iGamePortal == null)
			return;
		
		iGamePortal.trackRevenue(revenue, eventToken, parameter);
	}

	/// <summary>
	/// When the SDK is not launched the delegate is not kept either, so call this after launchApp.
	/// The SDK gets the private _onResponseDelegate, which wraps the raw JSON before calling the
	/// stored delegate.
	/// </summary>
	public static void setResponseDelegate(System.Action<GPResponseData> responseDelegate, string listenerName = "GamePortal")		
	{	
		if( iGamePortal == null)
			return;
		
		GamePortal.responseDelegate = responseDelegate;
		
		iGamePortal.setResponseDelegateListener(listenerName);
		iGamePortal.setResponseDelegate(_onResponseDelegate);
	}

	/// <summary>
	/// Persistent user and role fields that every named event receives; the set* methods fill them.
	/// </summary>
	public static GPTrackContent constantTrackingContent { get; private set; }
	public static GPTrackContent.PurchaseCoin constantPC { get; private set; }

	public static void trackRegisteration(Dictionary<string, string> parameter = null)
	{
		if (iGamePortal == null)	return;

		parameter = _insertConstantTrackingContent(parameter);

		iGamePortal.trackEvent("registration", parameter);
	}
	public static void trackRoleCreate(Dictionary<string, string> parameter = null)
	{
		if (iGamePortal == null)	return;

		parameter = _insertConstantTrackingContent(parameter);

		iGamePortal.trackEvent("role_create", parameter);
	}
	public static void trackSignin(Dictionary<string, string> parameter = null)
	{
		if (iGamePortal == null)	return;

		parameter = _insertConstantTrackingContent(parameter);

		iGamePortal.trackEvent("signin", parameter);
	}
	public static void trackLogout(Dictionary<string, string> parameter = null)
	{
		if (iGamePortal == null)	return;

		parameter = _insertConstantTrackingContent(parameter);

		iGamePortal.trackEvent("logout", parameter);
	}
	/// <summary>
	/// Tracking content is merged before the payment fields, and neither overwrites. A key the
	/// caller supplies keeps the caller's value, and a tracking key wins over a payment key with
	/// the same name. ResetPayment runs only after the event is sent, so this payment's fields are
	/// in it.
	/// </summary>
	public static void trackPayment(Dictionary<string, string> parameter = null)
	{
		if (iGamePortal == null)	return;

		Dictionary<string, string> pc = constantPC.ToDictionary();

		parameter = _insertConstantTrackingContent(parameter);

		foreach (var item in pc)
		{
			if(!parameter.ContainsKey(item.Key))
			{
				parameter.Add(item.Key, item.Value);
			}
		}

		iGamePortal.trackEvent("purchase_coin", parameter);

		constantPC.ResetPayment();
	}
	
	/// <summary>
	/// The level is written into the stored role before the merge, so this event and every later
	/// one carry it.
	/// </summary>
	public static void trackLevelUp(int newLevel, Dictionary<string, string> parameter = null)
	{
		if (iGamePortal == null)	return;

		constantTrackingContent.role.Level = newLevel;		
		parameter = _insertConstantTrackingContent(parameter);

		iGamePortal.trackEvent("role_levelup", parameter);
	}

	public static void setUserID(string id)
	{
		constantTrackingContent.user.ID = id;
	}
	public static void setUserUUID(string uuid)
	{
		constantTrackingContent.user.UUID = uuid;
	}	
	public static void setUserAge(int age)
	{
		constantTrackingContent.user.Age = age;
	}
	public static void setUserGender(int gender)
	{
		constantTrackingContent.user.Gender = gender;
	}
	public static void setUserChannel(string channel)
	{
		constantTrackingContent.user.Channel = channel;
	}
	public static void setRoleID(string id)
	{
		constantTrackingContent.role.RoleID = id;
	}
	public static void setRoleLevel(int level)
	{
		constantTrackingContent.role.Level = level;
	}
	public static void setRoleServer(string server)
	{
		constantTrackingContent.role.Server = server;
	}
	
	public static void setPaymentOrderNum(string orderNum)
	{
		constantPC.OrderNum = orderNum;
	}
	public static void setPaymentItem(string item)
	{
		constantPC.Item = item;
	}
	/// <summary>
	/// Stored as text through double.ToString, which uses the current culture's number format.
	/// </summary>
	public static void setPaymentMoney(double value)
	{
		constantPC.Money = value.ToString();
	}
	public static void setPaymentCoin(int coin)
	{
		constantPC.Coin = coin.ToString();
	}
	public static void setPaymentProvide(string provide)
	{
		constantPC.Provide = provide;
	}
	public static void setPaymentCurrency(string currency)
	{
		constantPC.Currency = currency;
	}
	
	/// <summary>
	/// Returns without effect when the SDK is not launched or no delegate is set. Otherwise it
	/// wraps the string in GPResponseData and calls the delegate synchronously.
	/// </summary>
	private static void _onResponseDelegate(string responseJSONString)
	{		
		if (iGamePortal == null)
			return;
		
		if (responseDelegate == null)
		{
			Debug.Log("GamePortal: no delegate callback");
			return;
		}
		
		GPResponseData data = new GPResponseData(responseJSONString);
		
		responseDelegate(data);
	}

	public void onReceiveNativeMessage(string parameter)
	{
		_onResponseDelegate(parameter);
	}

	/// <summary>
	/// Changes and returns the caller's own dictionary, or a new one when null. It adds only keys
	/// that are missing, so a caller value for a key that ToDictionary also produces stays as
	/// given.
	/// </summary>
	static Dictionary<string, string> _insertConstantTrackingContent(Dictionary<string, string> parameter)
	{
		if (parameter == null)
		{
			parameter = new Dictionary<string, string>();
		}
		
		Dictionary<string, string> ctc = constantTrackingContent.ToDictionary();
		
		foreach (var item in ctc)
		{
			if(!parameter.ContainsKey(item.Key))
			{
				parameter.Add(item.Key, item.Value);
			}
		}
		
		return parameter;
	}
}
