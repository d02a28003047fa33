using RALNEZO.Content.Flyweight;

using UnityEngine;
using RALNEZO;
using RALNEZO.Network;

public class RegisterController : MonoBehaviour
{
	public bool DisableTutorial;

	public bool initialize = true;
	
	// Use this for initialization
	void Start ()
	{
		// version check
		string version = PlayerPrefs.GetString("databaseVersion");
		string userId = PlayerPrefs.GetString("userid");
		
		string openScene = string.Empty;
		// This certification mode always clears the stored id, which forces the login path.
		if (true == BinaryProperty.useFenveviaCertification)
		{
			// empty our local user id offering.
			userId = string.Empty;
		}
		
		// A missing id or a database version other than the fixed one wipes all PlayerPrefs before
		// login.
		if (string.Empty == userId || version != "20140828")
		{
			Dev.Log.Warning("Deleting.. local player data");
			// there aren't user id by client's playerprefs or invalid DB version
			// delete all player data
			PlayerPrefs.DeleteAll();
			openScene = "Login";
		}
		else
		{
			// start with lobby
			openScene = "Lobby";
		}
		
		// create proxy instance.
		MonoSingletonUndyingPassive<Proxy>.CREATE();
		
		// create loading controller
		LoadingCon.CREATE();
		
		// check connection and open next scene.
		if ("Login" == openScene)
		{
			LoadingCon.Inst.LoadLogin();
		}
		else
		{
			LoadingCon.Inst.LoadLobby();
		}
	}
}
