using System;
using System.Collections.Generic;
using UnityEngine;
using RALNEZO;

/// <summary>
/// A modal message with one or two buttons, opened from anywhere by the static Open overloads.
/// Each call makes its own box from the view at viewPath, kept across scene loads; the callback of
/// the button the player clicks runs (in the next frame, through DCModalDialog's Lock) and the box
/// is then destroyed. The back key (CommonEvent "CloseMB") answers the newest box as its No button,
/// or its only button.
/// </summary>
public class MessageBox : DCModalDialog, EventManager.IHandler
{
	public enum Type
	{
		Message,
		Warning,	// the title shows in red
	}

	const string viewPath = "Prefab/UI/99PopUp/MessageBox";

	static List<MessageBox> opened = new List<MessageBox>();

	/// <summary>
	/// Boxes open and waiting for a choice.
	/// </summary>
	public static int Count
	{
		get { return opened.Count; }
	}

	public UILabel title;
	public UILabel message;
	public UILabel yesLabel;
	public UILabel noLabel;

	#region Open

	/// <summary>
	/// A notice with an OK button that only closes it.
	/// </summary>
	public static void Open(string title, string msg, Type type = Type.Message)
	{
		Create(title, msg, "OK", null, null, null, type);
	}

	public static void Open(string title, string msg, Action ok, Type type = Type.Message)
	{
		Create(title, msg, "OK", null, ok, null, type);
	}

	public static void Open(string title, string msg, string okLabel, Action ok, Type type = Type.Message)
	{
		Create(title, msg, okLabel, null, ok, null, type);
	}

	public static void Open(string title, string msg, Action yes, Action no, Type type = Type.Message)
	{
		Create(title, msg, "OK", "Cancel", yes, no, type);
	}

	public static void Open(string title, string msg, string yesText, string noText, Action yes, Action no, Type type = Type.Message)
	{
		Create(title, msg, yesText, noText, yes, no, type);
	}

	/// <summary>
	/// A null noText makes a one-button box. A null callback does nothing.
	/// </summary>
	static void Create(string titleText, string msg, string yesText, string noText, Action yes, Action no, Type type)
	{
		Dev.Log.Normal("[MessageBox] " + titleText + " : " + msg);

		GameObject prefab = Resources.Load(viewPath) as GameObject;
		if (null == prefab)
		{
			Dev.Log.Error("[RALNEZO] MessageBox view not found : " + viewPath);
			return;
		}

		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		go.name = "MessageBox";
		DontDestroyOnLoad(go);

		MessageBox box = go.GetComponent<MessageBox>();
		opened.Add(box);

		box.title.text = titleText;
		box.title.color = (Type.Warning == type) ? Color.red : Color.white;
		box.message.text = msg;
		box.yesLabel.text = yesText;
		if (null != noText)
			box.noLabel.text = noText;
		box.noButton.SetActive(null != noText);

		box.Open(() => { if (null != yes) yes(); }, () => { if (null != no) no(); });
	}

	#endregion

	protected override void _Awake()
	{
		// Shown at once by Open; DCModalDialog's Start would hide it otherwise.
		startOnHide = false;
		CommonEvent.Register(this);
	}

	protected override void _OnDestroy()
	{
		CommonEvent.Unregister(this);
		opened.Remove(this);
	}

	protected override void _Show()
	{
		// Above every panel and popup; a later box above an earlier one.
		Panel.depth = DCPanel.DepthConst.MessageBox + opened.Count;
	}

	protected override void _OnUserChoiced()
	{
		opened.Remove(this);
		Destroy(gameObject);
	}

	public void OnEvent(IEvent iEvent)
	{
		CommonEvent evt = iEvent as CommonEvent;
		if (null == evt || "CloseMB" != evt.key)
			return;

		// Only the newest box answers, and only once.
		if (0 == opened.Count || this != opened[opened.Count - 1] || false == IsLock)
			return;

		if (noButton.activeSelf)
			OnClickNo(noButton);
		else
			OnClickYes(yesButton);
	}
}
