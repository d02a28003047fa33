// Stand-in for NGUI: the interactive controls (UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIPopupList, UIInput, UIProgressBar, UISlider, UITextList). Clicks arrive as the "OnClick" message; values fire their onChange lists.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
	public GameObject tweenTarget;

	[System.NonSerialized] Color mDefaultColor;
	[System.NonSerialized] bool mInit;

	// The colour of the target's widget at rest; setting it paints the widget.
	public Color defaultColor
	{
		get
		{
			Init();
			return mDefaultColor;
		}
		set
		{
			Init();
			mDefaultColor = value;
			UIWidget w = TargetWidget();
			if (w != null)
				w.color = value;
		}
	}

	UIWidget TargetWidget()
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		return go.GetComponent<UIWidget>();
	}

	void Init()
	{
		if (mInit)
			return;
		mInit = true;
		UIWidget w = TargetWidget();
		mDefaultColor = w != null ? w.color : Color.white;
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Enabled, and its collider (if any) enabled.
	public bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null)
				col.enabled = value;
			else
				enabled = value;
		}
	}

	void OnClick()
	{
		if (current != null || !isEnabled)
			return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}

public class UIToggle : UIWidgetContainer
{
	// Toggles of one non-zero group act as radio buttons: clicking one turns it on and the others off.
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[System.NonSerialized] bool mIsActive = true;
	[System.NonSerialized] bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted)
				startsActive = value;
			else if (group == 0 || value)
				Set(value);
		}
	}

	public bool isChecked
	{
		get { return value; }
		set { this.value = value; }
	}

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		if (enabled)
			value = !value;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state)
			return;
		if (group != 0 && state)
			foreach (UIToggle other in FindObjectsOfType<UIToggle>())
				if (other != this && other.group == group && other.mStarted)
					other.Set(false);
		mIsActive = state;
		EventDelegate.Execute(onChange);
	}
}

public class UIPopupList : UIWidgetContainer
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelectedItem;

	// Choosing an item fires onChange.
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
				return;
			mSelectedItem = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIInput : MonoBehaviour
{
	static UIInput selection;

	public UILabel label;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";

	// The text typed in; shown on the label.
	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value)
				return;
			mValue = value;
			if (label != null)
				label.text = value;
			EventDelegate.Execute(onChange);
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value)
				selection = this;
			else if (selection == this)
				selection = null;
		}
	}

	// What the Enter key does: runs onSubmit.
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}

public class UIProgressBar : UIWidgetContainer
{
	// The bar whose onChange is running.
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v)
				return;
			mValue = v;
			if (current != null)
				return;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}
}

public class UISlider : UIProgressBar
{
	// The game's addition: the whole amount that value is a fraction of.
	public int max;
}

public class UITextList : MonoBehaviour
{
	public UIProgressBar scrollBar;
	public int paragraphHistory = 100;

	[System.NonSerialized] protected List<string> paragraphs = new List<string>();

	// Keeps the newest paragraphHistory lines.
	public void Add(string text)
	{
		paragraphs.Add(text);
		if (paragraphs.Count > paragraphHistory)
			paragraphs.RemoveRange(0, paragraphs.Count - paragraphHistory);
	}

	public void Clear()
	{
		paragraphs.Clear();
	}
}
