// Stand-in for NGUI: UIGrid, UIScrollView, UIDragScrollView, UIDragDropItem and SpringPanel (positions only: children are laid out in cells, content moves by the drag deltas; no physics or bounds).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool hideInactive = true;
	public bool sorted;
	// The game's addition: when set, the order children are placed in.
	public Comparison<Transform> sortFun;
	public OnReposition onReposition;

	[NonSerialized] bool mReposition;

	// Asks for a reposition on the next Update.
	public bool repositionNow
	{
		get { return mReposition; }
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		if (mReposition)
			Reposition();
		enabled = false;
	}

	static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name, StringComparison.Ordinal); }

	public void Reposition()
	{
		Reposition(sortFun != null ? sortFun : sorted ? SortByName : null);
	}

	// Places the (active) children in cells, maxPerLine to a row (or column), in the order of sort when given.
	public void Reposition(Comparison<Transform> sort)
	{
		mReposition = false;
		List<Transform> list = new List<Transform>();
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf)
				list.Add(t);
		}
		if (sort != null)
			list.Sort(sort);

		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (onReposition != null)
			onReposition();
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();
	// The game's addition: told each drag step's offset.
	public delegate void DragDelegate(Vector3 delta);

	public Movement movement = Movement.Horizontal;
	public float momentumAmount = 35f;
	public float scrollWheelFactor = 0.25f;
	[NonSerialized] public Vector3 currentMomentum;
	public OnDragNotification onDragFinished;
	public DragDelegate onDragging;

	[NonSerialized] UIPanel mPanel;
	[NonSerialized] bool mPressed;
	[NonSerialized] bool mDragged;
	[NonSerialized] bool mHaveStart;
	[NonSerialized] Vector3 mStartPos;
	[NonSerialized] Vector2 mStartOffset;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
				mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	// The game's addition: whether a press is holding the view.
	public bool Pressed { get { return mPressed; } }

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }
	public bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	// As NGUI does, a panel that does not clip is made to constrain: its view then stays where it is on the screen
	// while the content moves (clipOffset), and worldCorners give that view.
	void Awake()
	{
		if (panel != null && panel.clipping == UIDrawCall.Clipping.None)
			panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
		RememberStart();
	}

	void RememberStart()
	{
		if (mHaveStart)
			return;
		mHaveStart = true;
		mStartPos = transform.localPosition;
		mStartOffset = panel != null ? panel.clipOffset : Vector2.zero;
	}

	// Moves the content (the panel's transform), keeping the clip region over the same area of the screen.
	void MoveRelative(Vector3 relative)
	{
		RememberStart();
		transform.localPosition += relative;
		if (panel != null)
			panel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	// Back to where the view started.
	public void ResetPosition()
	{
		RememberStart();
		currentMomentum = Vector3.zero;
		transform.localPosition = mStartPos;
		if (panel != null)
			panel.clipOffset = mStartOffset;
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy)
			return;
		if (pressed)
		{
			mPressed = true;
			mDragged = false;
			currentMomentum = Vector3.zero;
			return;
		}
		if (!mPressed)
			return;
		mPressed = false;
		RestrictWithinBounds(false);
		if (mDragged)
		{
			mDragged = false;
			if (onDragFinished != null)
				onDragFinished();
		}
	}

	// Moves the content by the current touch's delta along the allowed axes.
	public void Drag()
	{
		if (!mPressed || !enabled || !gameObject.activeInHierarchy || UICamera.currentTouch == null)
			return;
		Vector2 d = UICamera.currentTouch.delta;
		Vector3 offset = new Vector3(canMoveHorizontally ? d.x : 0f, canMoveVertically ? d.y : 0f, 0f);
		mDragged = true;
		MoveRelative(offset);
		currentMomentum = currentMomentum + offset * (0.01f * momentumAmount);
		if (onDragging != null)
			onDragging(offset);
	}

	// A wheel step moves the content by scrollWheelFactor of the view along the axis it moves on.
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy || scrollWheelFactor == 0f)
			return;
		float h = panel != null ? panel.width : 0f;
		float v = panel != null ? panel.height : 0f;
		Vector3 offset = canMoveVertically
			? new Vector3(0f, -delta * scrollWheelFactor * v, 0f)
			: new Vector3(-delta * scrollWheelFactor * h, 0f, 0f);
		MoveRelative(offset);
	}

	// No content bounds are kept: nothing is ever outside them.
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}

	// No scroll bars.
	public void UpdateScrollbars(bool recalculateBounds) { }
}

// Forwards the press, drag and wheel messages of a widget to its scroll view.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start()
	{
		if (scrollView == null)
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}

	void OnPress(bool pressed)
	{
		if (scrollView && enabled && NGUITools.GetActive(gameObject))
			scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView && NGUITools.GetActive(this))
			scrollView.Drag();
	}

	void OnScroll(float delta)
	{
		if (scrollView && NGUITools.GetActive(this))
			scrollView.Scroll(delta);
	}
}

// A widget that can be dragged (the "OnDragStart"/"OnDrag"/"OnDragEnd" messages) and dropped on another object
// (UICamera.currentTouch.current at the end of the drag).
public class UIDragDropItem : MonoBehaviour
{
	// The game's addition: while set, the item cannot be dragged.
	public bool DragStop;

	// Runtime state, not copied by Instantiate (as in Unity).
	[NonSerialized] protected Transform mTrans;
	[NonSerialized] protected Transform mParent;
	[NonSerialized] protected UIGrid mGrid;
	[NonSerialized] protected UIDragScrollView mDragScrollView;
	[NonSerialized] protected bool mDragging;

	protected virtual void Start()
	{
		mTrans = transform;
		mDragScrollView = GetComponent<UIDragScrollView>();
	}

	void OnDragStart()
	{
		if (!enabled || DragStop || mDragging)
			return;
		if (mTrans == null)
			mTrans = transform;
		mDragging = true;
		OnDragDropStart();
	}

	void OnDrag(Vector2 delta)
	{
		if (mDragging && !DragStop && enabled)
			OnDragDropMove(delta);
	}

	void OnDragEnd()
	{
		if (!mDragging)
			return;
		mDragging = false;
		OnDragDropRelease(UICamera.currentTouch != null ? UICamera.currentTouch.current : null);
	}

	// Lifts the item out of its grid and stops the scroll view from following the drag.
	protected virtual void OnDragDropStart()
	{
		if (mDragScrollView != null)
			mDragScrollView.enabled = false;
		mParent = mTrans.parent;
		mGrid = NGUITools.FindInParents<UIGrid>(mParent);
	}

	protected virtual void OnDragDropMove(Vector3 delta)
	{
		mTrans.localPosition += delta;
	}

	// Puts the item back in its place.
	protected virtual void OnDragDropRelease(GameObject surface)
	{
		if (mDragScrollView != null)
			mDragScrollView.enabled = true;
		mTrans.parent = mParent;
		if (mGrid != null)
			mGrid.repositionNow = true;
		OnDragDropEnd();
	}

	protected virtual void OnDragDropEnd() { }
}

// Springs a panel's position to a target over the frames, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float k = 1f - (float)Math.Exp(-strength * Mathf.Min(RealTime.deltaTime, 1f));
		Vector3 after = before + (target - before) * k;
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
		if (done && onFinished != null)
			onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
			sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
