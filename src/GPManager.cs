/*
 * Forwards account events to the GamePortal SDK through a persistent singleton. Static On* calls
 * reach the instance only after Start has finished setup; before that, or when disabled, they do
 * nothing.
 */
using UnityEngine;
using System.Collections;

using static com.unalis.gameportal.unitysdk.GPUtil;

namespace RALNEZO
{
public class GPManager : MonoBehaviour
{
    public static GPManager Inst = null;

    public static void OnRegister()
    {
        if (null == Inst)
            return;

        Inst.onRegister();
    }

    public static void OnLogedIn()
    {
        if (null == Inst)
            return;

        Inst.onLogedIn();
    }

    public static void OnLogedOut()
    {
        if (null == Inst)
            return;

        Inst.onLogedOut();
    }

    public static void OnCharacterChange()
    {
        if (null == Inst)
            return;

        Inst.onCharacterChange();
    }

    public static void OnLevelUp()
    {
        if (null == Inst)
            return;

        Inst.onLevelUp();
    }

    public static void OnPayment()
    {
        if (null == Inst)
            return;

        Inst.onPayment();
    }

    void Awake()
    {
    }


    IEnumerator Start()
	{
        // Waits a frame at a time until BinaryProperty is ready, since the debug switch and game
        // ID are read from it.
        while (false == BinaryProperty.isReady)
            yield return null;

		// With DisableGamePortal set, Inst stays null, so every static On* call returns without
		// effect.
		if (true == BinaryProperty.debugVars.ContainsKey("DisableGamePortal"))
			yield break;
		
        // Kept across scene loads so the SDK component and the quit hook survive.
        DontDestroyOnLoad(gameObject);
		
        gameObject.AddComponent<GamePortal>();
        // Inst is set only after the GamePortal component is added, so forwarded calls find it in
        // place.
        Inst = this;

        Environment env = Environment.production;

        LogLevel logLevel = LogLevel.message;

        Dev.Log.Normal("Invoke GamePortal.launchApp");
        GamePortal.launchApp(BinaryProperty.gameID, env, logLevel);
    }

    void OnDestroy()
    {
        Inst = null;
    }

    void OnApplicationQuit()
    {
        Dev.Log.Normal("Invoke GamePortal.trackLogout");
        // Quitting is tracked as a logout.
        GamePortal.trackLogout(null);
    }

    #region api
    void onRegister()
    {
        RALNEZO.Content.Instance.MyAccount.Stock stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

        // Registration sets the account ID, the user UUID and the channel before the registration
        // is tracked.
        GamePortal.setUserID(stock.ucbGameAccount);

        Dev.Log.Normal("Invoke GamePortal.setUserUUID : " + stock.userid);
        GamePortal.setUserUUID(stock.userid);
        
        GamePortal.setUserChannel("googleplay");
        Dev.Log.Normal("Invoke GamePortal.trackRegisteration");
        GamePortal.trackRegisteration(null);
    }


    //게임내 자동로그인 or 페이스북 로그인
    void onLogedIn()
    {
        RALNEZO.Content.Instance.MyAccount.Stock stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

        Dev.Log.Normal("Invoke GamePortal.setUserUUID : " + stock.userid);
        // Sign-in only refreshes the UUID before tracking; the account ID and channel are not sent
        // here.
        GamePortal.setUserUUID(stock.userid);

        Dev.Log.Normal("Invoke GamePortal.trackSignin");
        GamePortal.trackSignin(null);
    }


	void onLogedOut()
	{
        Dev.Log.Normal("Invoke GamePortal.onLogedOut");
        GamePortal.trackLogout(null);
	}

	void onCharacterChange()
	{

	}

	void onLevelUp()
	{

	}

	void onPayment()
	{

	}
    #endregion
}
}
