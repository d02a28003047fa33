/*
 * Snaps a scroll view of grid items so one active child sits at the panel centre. While the user
 * drags, Recenter picks the child nearest the predicted stop point. It can push that choice one
 * cell further when the drag passes nextPageThreshold. OnCenterPoint swaps scale and alpha tweens
 * between the old and new centre and raises onCenter. HoldCenter then springs or jumps the panel
 * so the chosen child is centred, and raises onHoldCetner. Refresh must run after children are
 * added, because it hooks their click handlers and sets up their tweens.
 */
using UnityEngine;

namespace RALNEZO
{
/*
      [UIScrollView]
      |
      V-[UIGrid]
       |
      [items...]                                                                     */

public class FocusOnCenter : MonoBehaviour
{
	/// <summary>
	/// Inspector settings. Cell size is copied into the grid, and the remaining values configure
	/// each item's focus tweens.
	/// </summary>
	[System.Serializable]
	public class Option
	{
		public int cellWidth = 200;
		public int cellHeight = 200;
		public float aniamtionTime = 0.15f;
		public Vector3 scaleOnFocus = Vector3.one;
		public Vector3 scaleNoneFocus = Vector3.one;
		public float alphaOnFocus = 1f;
		public float alphaNoneFocus = 1f;
	}
	public UIGrid grid;
	public UIScrollView scroll;
	public Option option;
	public float springStrength = 8f;
	public float nextPageThreshold = 0.5f;
	GameObject center;
	public GameObject Center{ get{ return center; } }

	public delegate void OnCenter(GameObject center);
	public OnCenter		onHoldCetner;
	public OnCenter		onCenter;
	/// <summary>
	/// A single flag is shared by all items. Each one is cleared after the first tween it
	/// reconfigures, and OnValidate or a newly added tween component sets it again.
	/// </summary>
	bool refreshScale = false;
	bool refreshAlpha = false;

	void Awake()
	{
		Evaluation.ASSERT(grid);
		Evaluation.ASSERT(scroll);

		// Grid spacing comes from the option, so the inspector values win over the grid's own
		// settings.
		grid.cellWidth = option.cellWidth;
		grid.cellHeight = option.cellHeight;

		// When a drag ends, the current centre is sprung exactly into place.
		scroll.onDragFinished += OnDragFinished;
	}

	// Use this for initialization
	void Start ()
	{
		Refresh();
	}

	#region [MonoBehaviour functions]
	void OnEnable()
	{
		// Re-selects the centre each time the object is enabled, so a stale selection is not kept.
		Recenter();	
	}

	// Update is called once per frame
	void Update ()
	{
		// 사용자가 직접 드래그 중일때만 업데이트
		if(!scroll.Pressed)
			return;

		// Recentring every frame of a press lets the focus follow the finger live.
		Recenter();
	}

	void OnValidate()
	{
		// The threshold is compared as both +value and -value, so only its magnitude matters.
		nextPageThreshold = Mathf.Abs(nextPageThreshold);

		refreshScale = true;
		refreshAlpha = true;

		grid.cellWidth = option.cellWidth;
		grid.cellHeight = option.cellHeight;
	}

	void OnDestroy()
	{
		grid = null;
		scroll = null;
	}
	#endregion [MonoBehaviour functions]

	void Recenter()
	{
		// Without a panel there are no corners to measure a centre from.
		if(null == scroll.panel)	return;

		// calc base position
		var corners = scroll.panel.worldCorners;
		// Corners 0 and 2 are opposite corners, so their midpoint is the panel's world centre.
		var basePos = (corners[0] + corners[2]) * 0.5f;

		// calc predict hand off position
		var projectedPos = basePos - (scroll.currentMomentum * scroll.momentumAmount * 0.1f);
		// Momentum is consumed here, so the scroll view does not keep coasting past the chosen
		// item.
		scroll.currentMomentum = Vector3.zero;

		// find nearest child
		var nearest = 0;
		var min = float.MaxValue;
		Transform nearestTrans = null;
		Transform gridTrans = grid.transform;
		for(int i = 0, cnt = gridTrans.childCount; i < cnt; ++i)
		{
			Transform child = gridTrans.GetChild(i);
			// Hidden children are never candidates for the centre.
			if(!child.gameObject.activeSelf)	continue;

			// Squared distance is enough for ordering and skips the square root.
			float sqrDist = (child.position - projectedPos).sqrMagnitude;
			if(sqrDist < min)
			{
				min = sqrDist;
				nearestTrans = child;
				nearest = i;
			}
		}

		// 현재 센트럴 포커스 엘레멘트일때 nextPageThreshold 이상 수평 드래그되었으면 다음 칸으로 이동
		if(0f < nextPageThreshold)
		if(null != UICamera.currentTouch)
		if(null != center)
		if(gridTrans.GetChild(nearest) == center.transform)
		{
			// Drag total in screen units. A rightward drag past the threshold selects the previous
			// index and a leftward drag selects the next one. For example, with threshold 0.5 and
			// totalDelta.x of 3 while child 2 is centred, child 1 is chosen.
			Vector2 totalDelta = UICamera.currentTouch.totalDelta;
			if(nextPageThreshold < totalDelta.x)
			{
				// Index bounds are checked, but the neighbour may be inactive, in which case
				// OnCenterPoint ignores it and the centre stays put.
				if(0<nearest)
					nearestTrans = gridTrans.GetChild(nearest - 1);
			}
			else if((-nextPageThreshold) > totalDelta.x)
			{
				if(nearest < (gridTrans.childCount - 1))
					nearestTrans = gridTrans.GetChild(nearest + 1);
			}
		}

		// notify focus point
		OnCenterPoint(nearestTrans);
	}

	void OnCenterPoint(Transform target)
	{
		// Null, inactive or unchanged targets leave the selection and its tweens untouched.
		if(null == target)	return;
		if(!target.gameObject.activeSelf)	return;
		if(center == target.gameObject)	return;

		// The old centre plays back to the unfocused look before the new one plays forward.
		Scale(center, false);
		Alpha(center, false);
				
		center = target.gameObject;
		if(null != onCenter)
			onCenter(center);

		Scale(center, true);
		Alpha(center, true);
	}

	void Scale(GameObject target, bool isUp)
	{
		if(null == target) return;

		// init component
		var tween = target.GetComponent<TweenScale>();
		// A tween component is added on first use, and the refresh flag forces it to be
		// configured.
		if(null == tween)
		{
			tween = target.AddComponent<TweenScale>();
			refreshScale = true;
		}

		if(refreshScale)
		{
			tween.from = option.scaleNoneFocus;
			tween.to = option.scaleOnFocus;
			tween.duration = option.aniamtionTime;
			tween.style = UITweener.Style.Once;
			// Reversing right after configuring sets the item to its unfocused state before the
			// play direction below is applied.
			tween.PlayReverse();

			refreshScale = false;
		}

		if(isUp)
			tween.PlayForward();
		else
			tween.PlayReverse();
	}

	void Alpha(GameObject target, bool isBlur)
	{
		if(null == target) return;
		var tween = target.GetComponent<TweenAlpha>();
		if(null == tween)
		{
			tween = target.AddComponent<TweenAlpha>();
			refreshAlpha = true;
		}

		if(refreshAlpha)
		{
			tween.from = option.alphaNoneFocus;
			tween.to = option.alphaOnFocus;
			tween.duration = option.aniamtionTime;
			tween.style = UITweener.Style.Once;
			tween.PlayReverse();
			refreshAlpha = false;
		}

		// True plays toward alphaOnFocus and false plays back toward alphaNoneFocus.
		if(isBlur)
			tween.PlayForward();
		else
			tween.PlayReverse();
	}

	void OnDragFinished()
	{
		// Nothing is held until a centre has been chosen.
		if(null == center)	return;
		HoldCenter(center.transform, true);
	}

	/// <summary>
	/// This overload always uses the spring.
	/// </summary>
	public void SetCenter(Transform target)
	{
		OnCenterPoint(target);
		HoldCenter(target, true);
	}

	// 대상에 스프링 쏴서 정중앙으로 옮김
	public void SetCenter(Transform target, bool useSpring)
	{
		OnCenterPoint(target);
		HoldCenter(target, useSpring);
	}

	void HoldCenter(Transform target, bool useSpring)
	{
		// Missing target or panel leaves the panel where it is.
		if(null == target || null == scroll.panel)	return;

		// Figure out the difference between the chosen child and the grid's center
		Vector3[] corners = scroll.panel.worldCorners;
		Vector3 a = corners[0];
		Vector3 c = corners[2];
		Vector3 pivotOffset = (a + c) * 0.5f;
		
		Transform mTrans = scroll.panel.cachedTransform;
		// Both points are converted into panel-local space, so the offset is measured in the same
		// units as the panel's localPosition.
		Vector3 cp = mTrans.InverseTransformPoint(target.position);
		Vector3 cc = mTrans.InverseTransformPoint(pivotOffset);
		Vector3 offset = cp - cc;
		
		// Spring the panel to this calculated position
		if (!scroll.canMoveHorizontally) offset.x = 0f;
		if (!scroll.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		
		// Moving the panel by the negative offset brings the target to the centre. A target 150
		// units right of centre moves the panel 150 units left.
		Vector3 pos = mTrans.localPosition - offset;
		if(useSpring)
			SpringPanel.Begin(scroll.panel.cachedGameObject, pos, springStrength);
		else
		{
			mTrans.localPosition = pos;
			// A direct position change bypasses the scroll view, so the scrollbars are synced by
			// hand.
			scroll.UpdateScrollbars(false);
		}

		if(null != onHoldCetner)
			onHoldCetner(target.gameObject);
	}

	public void Refresh()
	{
		if(null == grid)	return;

		// clear
		Transform gridTrans = grid.transform;
		// Every active child passes through OnCenterPoint in turn, which gives each one its tweens
		// and leaves all but the last unfocused. Recenter then picks the real centre.
		for(int i = 0, cnt = gridTrans.childCount; i < cnt; ++i)
		{
			Transform child = gridTrans.GetChild(i);
			if(!child.gameObject.activeSelf)	continue;

			OnCenterPoint(child);
			// Click handlers are added each time Refresh runs.
			UIEventListener.Get(child.gameObject).onClick += ClickOnCenter;
		}

		Recenter();
	}

	void ClickOnCenter(GameObject go)
	{
		// Clicking the item that is already centred does nothing.
		if(center == go)	return;
		SetCenter(go.transform);
	}
}
}
