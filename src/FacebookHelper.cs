/*
 * Wraps the Facebook SDK for login, logout, friend invites, a feed post and profile-picture
 * loading, all run as coroutines on one persistent component. A single state field is both the
 * busy flag and a handshake: each coroutine starts an SDK call, then polls every frame until the
 * matching callback writes the state it waits for. Only one operation runs at a time. Picture
 * loads that arrive while busy are queued, and finished or failed operations end in
 * NextLoadPicture, which starts the next queued load or returns to Idle. Failures call Abort,
 * which stops all coroutines, so no wait loop is left spinning.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using RALNEZO;

namespace RALNEZO
{
[SLua.CustomLuaClass]
public class FacebookHelper : MonoSingletonUndyingPassive<FacebookHelper>
{
	/// <summary>
	/// Idle is the only non-busy value; the other values are written by SDK callbacks so the
	/// polling loops know which step has completed.
	/// </summary>
	enum State { Idle, Starting, Initialized, LogedIn, Requested, Braged, PicURLAquired, PicLoaded }

	State state;
	string imageUrl;

	Dictionary<string, Texture2D> imageDic = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Picture requests received while another operation is busy, served oldest first by
	/// NextLoadPicture.
	/// </summary>
	Queue<string> waitingLine = new Queue<string>();

	#region Publicmethod
	void OnDestroy()
	{
		Abort();
	}

	public string GetUserID()
	{
		return FB.UserId;
	}

	public bool HasLastUserId()
	{
		// PlayerPrefs.GetString returns an empty string for a missing key, so this is false before
		// the first stored login and after LogOut clears the stored ID.
		return PlayerPrefs.GetString("Facebook.id") != string.Empty;
	}

	void SaveLastUserId(string facebookID)
	{
		PlayerPrefs.SetString("Facebook.id", facebookID);
		PlayerPrefs.Save();
	}

	void SaveFirstLogin(string facebookID)
	{
		PlayerPrefs.SetString("Facebook.firstLogin", facebookID);
		PlayerPrefs.Save();
	}

	bool IsFirstLogin(string facebookID)
	{
		string beforeID = PlayerPrefs.GetString("Facebook.firstLogin");
		return true;
	}

	public bool LogIn(System.Action callback)
	{
		if (true == FB.IsLoggedIn)
		{
			if (null != callback)
				callback();
			return true;
		}

		// The literal 0 converts to State.Idle, so any other state means an operation is running
		// and the request is refused with false.
		if (0 < state)
			return false;

		state = State.Starting;
		StartCoroutine(logIn(callback));
		return true;
	}

	public bool LogOut()
	{
		// Acts only when an ID was stored: the server is sent an empty facebookid and the stored
		// ID is cleared. Returns true in every case.
		if (true == HasLastUserId())
		{
			if (true == FB.IsLoggedIn)
			{
				FB.Logout();
			}

			FacebookLoginReq req = FacebookLoginReq.Instance();
			req.facebookid = string.Empty;
			RALNEZO.Network.Proxy.Send(req);
			SaveLastUserId(string.Empty);
		}

		return true;
	}

	public bool InviteFriend()
	{
		if (0 < state)
			return false;

		state = State.Starting;
		StartCoroutine(inviteFriend());
		return true;
	}

	public bool Brag()
	{
		if (0 < state)
			return false;

		state = State.Starting;
		StartCoroutine(brag());
		return true;
	}

	IEnumerator inviteFriend()
	{
		// A failure in Login or Request calls Abort, which also stops this coroutine, so
		// NextLoadPicture here runs only when both steps complete.
		yield return StartCoroutine(Login(null));
		yield return StartCoroutine(Request());

		NextLoadPicture();
	}

	IEnumerator brag()
	{
		yield return StartCoroutine(Login(null));
		yield return StartCoroutine(Feed());

		NextLoadPicture();
	}

	IEnumerator logIn(System.Action callback)
	{
		yield return StartCoroutine(Login(callback));
		NextLoadPicture();
	}

	void Abort()
	{
		StopAllCoroutines();
		state = State.Idle;
	}
	#endregion	//Publicmethod



	#region Login
	IEnumerator Init()
	{
		if (true == FB.IsInitialized)
		{
			state = State.Initialized;
			yield break;
		}

		FB.Init(OnInit, OnHideUnity);

		while (state != State.Initialized)
			yield return null;
	}

	void OnInit()
	{
		state = State.Initialized;
		Dev.Log.Normal("FB initialized.");
	}

	void OnHideUnity(bool shown)
	{
	}

	IEnumerator Login(System.Action callback)
	{
		yield return StartCoroutine(Init());

		// OnLoggedIn sets State.LogedIn on success; on failure it calls Abort, which stops this
		// coroutine while it waits.
		FB.Login("email,publish_actions", OnLoggedIn);

		while (state != State.LogedIn)
			yield return null;

		if (null != callback)
			callback();

		// Leaves LogedIn for a busy but neutral value so Request and Feed, which wait for their
		// own states, start from a clean point.
		state = State.Starting;
	}

	void OnLoggedIn(FBResult result)
	{
		if (null != result.Error)
		{
			Dev.Log.Error("FB login failed : " + result.Error);
			Abort();
			NextLoadPicture();
		}
		else if (true == FB.IsLoggedIn)
		{
			Dev.Log.Warning("FB LoggedIn userid : " + FB.UserId);

			string facebookID = GetUserID();

			// The login is reported to the server and stored only when no ID is saved yet; after
			// LogOut clears it, the next login reports again.
			if (false == HasLastUserId())
			{
				FacebookLoginReq req = FacebookLoginReq.Instance();
				req.facebookid = facebookID;
				RALNEZO.Network.Proxy.Send(req);
				SaveLastUserId(facebookID);
			}

			if(true == IsFirstLogin(facebookID))
				SendAllRequest();

			SaveFirstLogin(facebookID);
			state = State.LogedIn;
		}
		else
		{
			Abort();
			NextLoadPicture();
		}
	}
	#endregion

	#region Request
	IEnumerator Request()
	{
		Dev.Log.Warning("FB try request ");

		string nick = RALNEZO.Content.Instance.MyAccount.Inst.stock.nickName;

		//see detail, https://developers.facebook.com/docs/unity/reference/current/FB.AppRequest
		FB.AppRequest
		(
			"How about to play DriftCity?!"
		  , null
		  , null
		  , null
		  , 100
		  , "this is a data"
		  , "Try DriftCity!! " + nick + " has invite you."
		  , onRequest
		);

		while (state != State.Requested)
			yield return null;
	}

	void onRequest(FBResult result)
	{
		// Set first so the waiting Request loop can end; on error Abort stops all coroutines and
		// NextLoadPicture takes over.
		state = State.Requested;

		if (null != result.Error)
		{
			Dev.Log.Error("FB Request failed : " + result.Error);
			Abort();
			NextLoadPicture();
		}
		else
		{
			Dev.Log.Warning("FB Request result : " + result.Text);
			RequestResult requestResult = JsonWrapper.Deserialize<RequestResult>(result.Text);
			Evaluation.ASSERT(requestResult);

			// A cancelled dialog sends nothing and raises no FacebookInviteFinished; otherwise one
			// FacebookInviteReq goes out per invited ID, then a single finish event.
			if (true == requestResult.cancelled)
				return;

			foreach (string facebookid in requestResult.to)
			{
				Dev.Log.Warning("FB Requested to : " + facebookid);
				FacebookInviteReq req = FacebookInviteReq.Instance();
				req.facebookid = facebookid;
				RALNEZO.Network.Proxy.Send(req);
			}
			FacebookInviteFinished.EXECUTE();
		}
	}
	#endregion	//Request

	#region Feed
	IEnumerator Feed()
	{
		Dev.Log.Warning("FB try Feed ");

		FB.Feed("", "http://link.example/racing", "極速快車手", "角色扮演和競速遊戲結合先鋒-手遊登場", "讓您一手掌握車神地位，任誰都無法超越您的極限！來挑戰您的賽車技巧，您將會成為新一代的車神！遊戲中至少數十款以上車輛，隨您收藏打造自己的完美車庫。", "http://media.example/event/cri/cri.jpg", "", "", "", "", null, onFeed);

		while (state != State.Braged)
			yield return null;
	}

	void onFeed(FBResult result)
	{
		state = State.Braged;

		if (null != result.Error)
		{
			Dev.Log.Error("FB Feed failed : " + result.Error);
			Abort();
			NextLoadPicture();
		}
		else
		{
			Dev.Log.Warning("FB Feed result : " + result.Text);
		}
	}

	void SendAllRequest()
	{
		string path = "me/apprequests?access_token=" + FB.AccessToken;
		FB.API(path, Facebook.HttpMethod.GET, onCollectRequests);
	}

	void onCollectRequests(FBResult result)
	{
		Dev.Log.Warning(result.Text);
	}
	#endregion	//Feed

	#region LoadPicture
	public bool LoadPicture(string facebookID)
	{
		if (null == facebookID)
		{
			return false;
		}

		// While busy the ID is queued and true is returned; the picture arrives later through a
		// FacebookPictureLoaded event.
		if (0 < state)
		{
			waitingLine.Enqueue(facebookID);
            return true;
		}

		state = State.Starting;
		StartCoroutine(loadPicture(facebookID));
		return true;
    }

	IEnumerator loadPicture(string userID)
	{
		Dev.Log.FacebookWarning("Load ProfileImage : " + userID);
		Texture2D texture = null;
		// Cache hit: the event fires at once and PicLoaded lets the wait below end on its first
		// check.
		if(true == imageDic.TryGetValue(userID, out texture))
		{
			FacebookPictureLoaded evt = FacebookPictureLoaded.Instance();
			evt.id = userID;
			evt.texture = texture;
			evt.Execute();
			state = State.PicLoaded;
		}
		else
		{
			yield return StartCoroutine(Init());

			string uri = CreateURI(userID, 83, 83, null);
			yield return StartCoroutine(QueryPictureInfo(uri, userID));

			if (true == string.IsNullOrEmpty(imageUrl))
			{
				Dev.Log.Error("FB Picture failed : url is empty.");
				Abort();
				NextLoadPicture();
				yield break;
			}

			// Started without waiting; the loop below is what waits for DownloadPicture to set
			// PicLoaded.
			StartCoroutine(DownloadPicture(imageUrl, userID));
		}

		while (state != State.PicLoaded)
			yield return null;

		NextLoadPicture();
	}

	void NextLoadPicture()
	{
		// Starts the oldest queued load and stays busy, or returns to Idle when the queue is
		// empty.
		if (0 < waitingLine.Count)
		{
			string userID = waitingLine.Dequeue();
			state = State.Starting;
			StartCoroutine(loadPicture(userID));
		}
		else
		{
			state = State.Idle;
		}
	}

	string CreateURI(string facebookID, int? width = null, int? height = null, string type = null)
	{
		// See http://fburl.com/2482140 for api details
		string url = string.Format("/{0}/picture", facebookID);
		// For ID 123 with 83, 83 and no type this yields
		// /123/picture?g&width=83&height=83&redirect=false. Because redirect=false is always
		// appended, the query is never empty.
		string query = width != null ? "&width=" + width.ToString() : "";
		query += height != null ? "&height=" + height.ToString() : "";
		query += type != null ? "&type=" + type : "";
		query += "&redirect=false";
		if (query != "")
			url += ("?g" + query);
		return url;
	}

	IEnumerator QueryPictureInfo(string url, string userId)
	{
		FB.API(url, Facebook.HttpMethod.GET, OnPictureInfoLoaded);

		while (state != State.PicURLAquired)
			yield return null;
	}

	IEnumerator DownloadPicture(string url, string userID)
	{
		WWW www = new WWW(url);
		yield return www;

		if (false == string.IsNullOrEmpty(www.error))
		{
			Dev.Log.Error("FB Picture download failed : " + www.error);
			Abort();
			NextLoadPicture();
			yield break;
		}

		if(false == imageDic.ContainsKey(userID))
			imageDic.Add(userID, www.texture);
        
		FacebookPictureLoaded evt = FacebookPictureLoaded.Instance();
		evt.id = userID;
		evt.texture = www.texture;
		evt.Execute();

		state = State.PicLoaded;
	}

	void OnPictureInfoLoaded(FBResult result)
	{
		imageUrl = null;

		if (null != result.Error)
		{
			Dev.Log.Error(result.Error);
			Abort();
			NextLoadPicture();
			return;
		}

		Dictionary<string, object> json = JsonWrapper.Deserialize<Dictionary<string, object>>(result.Text);
		object data = null;
		
		// Reads data from the reply, converts it to a string and parses it again to read url; a
		// missing key aborts and moves on to the queue.
		if (false == json.TryGetValue("data", out data))
		{
			Abort();
			NextLoadPicture();
			return;
		}

		object url;
		Dictionary<string, object> info = JsonWrapper.Deserialize<Dictionary<string, object>>(Convert.ToString(data));
		if (false == info.TryGetValue("url", out url))
		{
			Abort();
			NextLoadPicture();
			return;
		}

		imageUrl = Convert.ToString(url);
		Dev.Log.Warning(imageUrl);
		state = State.PicURLAquired;
	}

	public void LocalSavePicture()
	{
		string filePath = Application.persistentDataPath + "/FacebookProfileImage.fbi";

		// Writes each cached entry as the user ID's UTF-8 bytes immediately followed by its PNG
		// encoding, with no length or separator between them.
		System.IO.FileStream stream = System.IO.File.Open(filePath, System.IO.FileMode.OpenOrCreate);

		foreach(KeyValuePair<string, Texture2D> pair in imageDic)
		{
			byte[] byteStr = new System.Text.UTF8Encoding(true).GetBytes(pair.Key);
			stream.Write(byteStr, 0, byteStr.Length);
			
			byte[] bytes = pair.Value.EncodeToPNG();
			stream.Write(bytes, 0, bytes.Length);
		}

		stream.Close();
	}

	public void LocalLoadPicture()
	{

	}
	#endregion


}
}
