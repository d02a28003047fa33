/*
 * Tracks the daily attendance streak and shows the attendance reward panel. AttendBook keeps the
 * streak count and a rewarded flag, updated from server notifications. AttendUIManager.TryOpen
 * checks that flag and other guards, then loads the panel prefab asynchronously. The new panel
 * registers itself as Inst in _Awake, so the load callback can open it. Whichever button closes
 * the panel, OnClose marks the streak as rewarded, sends a Close action through DailyAttendState
 * and destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

using RALNEZO;

namespace RALNEZO
{
// Notice Reward Screen

public class AttendBook
{
    private Dictionary<string, long> attendList;

	public AttendBook()
	{
		attendList = new Dictionary<string, long>();
		AttendStreakCount = 0;
		IsAttendStreakRewarded = false;
	}

	public void Dispose()
	{
		attendList.Clear();
		attendList = null;
	}

	public void Check(NotifyEventRes packet)
	{
            if (packet.eventtype == (long)Define.NoticeType.DAILY_ATTEND_STREAK_STATE)
            {
				AttendStreakCount = packet.nparam;
				// An empty text field means the streak reward counts as already taken; any
				// non-empty text leaves it open for the panel.
				IsAttendStreakRewarded = string.IsNullOrEmpty(packet.text);
            }
	}

	public bool Get(string eventTitle, out long attendCount)
	{
		// Returns false and sets attendCount to 0 when no entry exists for the title.
		return attendList.TryGetValue(eventTitle, out attendCount);
	}

	public long AttendStreakCount { get; private set; }
	public bool IsAttendStreakRewarded { get; set; }
}

public class AttendUIManager : DCModalDialog
{
	static AssetRequest request = null;
	public static AttendUIManager Inst = null;

	// settable object
	public UILabel title;
	public UILabel descLabel1;
	public UILabel descLabel2;
	public Checker[] dailyCheckers = new Checker[7];

	public static void TryOpen()
	{
		// 디버그 모드에서 리워드 출력을 막기위한 코드
		if(BinaryProperty.debugVars.ContainsKey("DisableAttendence") == true)
		{
			// 이미 받았다고 판정
			RALNEZO.Content.Instance.MyAccount.Inst.AttendBook.IsAttendStreakRewarded = true;

			// Sends the same Close action that OnClose sends, without ever loading the panel.
			DailyAttendState state = DailyAttendState.Instance();
			state.action = Define.DailyAttendAction.Close;
			state.Execute();

			return;
		}

		if (null != Inst)
		{
			return;
		}

		// Returns without loading while the notice panel is still open; nothing here schedules a
		// retry, so a caller has to call TryOpen again.
		if (NoticeUIManager.isClosed == false)
		{
			return;
		}

		if (RALNEZO.Content.Instance.MyAccount.Inst.AttendBook.IsAttendStreakRewarded == true && null == Inst)
		{
			// 이미 받았다고 판정
			DailyAttendState state = DailyAttendState.Instance();
			state.action = Define.DailyAttendAction.Close;
			state.Execute();

			return;
		}

		// The input shield stays up until the load callback lowers it after the panel is opened.
		LoadingCon.Inst.InstantShield(true);

		request = AssetRequest.Create();
		request.LoadAsync(ABType.Prefab_UI, "Prefab/UI/04_Notice_Attendance/AttendancePanel.prefab",
			new AssetRequest.OnAssetLoaded((ref AssetRequest request) =>
			{
				NGUITools.AddChild(LobbyUIRoot.Inst.gameObject, request.Asset as GameObject);

				// Inst is expected to have been set by the panel's own _Awake, which runs when
				// AddChild instantiates the prefab.
				AttendUIManager.Inst.Open();

				request = null;

				LoadingCon.Inst.InstantShield(false);
			})
		);
	}

	protected override void _Awake()
	{
		Evaluation.ASSERT(null == Inst);
		Inst = this;

		Evaluation.ASSERT(title);
		Evaluation.ASSERT(descLabel1);
		Evaluation.ASSERT(descLabel2);

		foreach (var item in dailyCheckers)
			Evaluation.ASSERT(item);
	}

	protected override void _Start()
	{
		if (RALNEZO.Content.Instance.MyAccount.Inst.AttendBook.IsAttendStreakRewarded == true)
		{
			Evaluation.ASSERT(false);
			OnClose();
			return;
		}

		System.Int64 max = RALNEZO.Content.Instance.MyAccount.Inst.AttendBook.AttendStreakCount;
		// With a streak count of 3, checkers 1 and 2 are shown fully and checker 3 plays its
		// tween. The count indexes dailyCheckers directly, so it must stay below the array length
		// of 7.
		System.Int64 end = max == 0 ? dailyCheckers.Length : max;

		for (int i = 1; i < end; ++i)
		{
			dailyCheckers[i].Active(true, false);
		}

		dailyCheckers[max].Active(true, true);
	}

	protected override void _OnDestroy()
	{
		AttendUIManager.Inst = null;

		request = null;
	}

	public override void Open()
	{
		Open(OnClose, OnClose);
		// Cleared after Open so that the base Start, which runs later on the new object, does not
		// hide the panel that was just shown.
		startOnHide = false;
	}

	void OnClose()
	{
		RALNEZO.Content.Instance.MyAccount.Inst.AttendBook.IsAttendStreakRewarded = true;

		// 서버에 닫음을 통지하는 과정이 필요
		DailyAttendState state = DailyAttendState.Instance();
		state.action = Define.DailyAttendAction.Close;
		state.Execute();

		DCPanel.Dirty();

		Destroy(gameObject);
	}
}
}
