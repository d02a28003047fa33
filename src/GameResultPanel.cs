/*
 * Drives the end-of-game result screen. A non-aborted EndGame records quest results. Online with
 * the tutorial finished, it sends the run's statistics to the server and waits; otherwise it plays
 * right away. Playback waits for a ContentChanged on MyAccount triggered by an EndStageRes. Play
 * pauses the game, shows the panel and starts a chain of result boards that ends by showing the
 * close button. GoToLobby hides the panel.
 */
using UnityEngine;

namespace RALNEZO
{
public class GameResultPanel : MonoBehaviour, EventManager.IHandler
{
	/// <summary>
	/// Static access point used by the boards, for example to report that the chain has finished.
	/// It is cleared in OnDestroy.
	/// </summary>
	public static GameResultPanel Inst;

	public IResultBoard headBoard;

	public IResultBoard mission;
	public IResultBoard levelup;
	public IResultBoard score;
	public IResultBoard reward;

	public GameObject closeButton;

	void Awake()
	{
		Inst = this;
	}

	void Start()
	{
		EndGame.Register(this);
		ContentChanged.Register(this);
		GoToLobby.Register(this);

		// Starts hidden after registering for events, so it appears only through Play.
		gameObject.SetActive(false);
		closeButton.SetActive(false);

		{
			// Board order is mission, score, level-up, reward. A null next marks the end of the
			// chain.
			headBoard = mission;
			mission.next = score;
			score.next = levelup;
			levelup.next = reward;
			reward.next = null;
		}
	}

	void OnDestroy()
	{
		EndGame.Unregister(this);
		ContentChanged.Unregister(this);
		GoToLobby.Unregister(this);
		Inst = null;
	}

	#region EventManager.IHandler
	public void OnEvent(IEvent iEvent)
	{
		// Exact type match, so subclasses of EndGame are not handled here.
		if(typeof(EndGame) == iEvent.GetType())
		{
			EndGame ev = iEvent as EndGame;
			// An aborted game shows no results.
			if(ev.abort)	return;

			// 게임의 기록된 값들 세이브
			Singleton<GameRecord>.Inst.UpdateQuestResult();
			// Results go to the server only online after the tutorial. Play then waits for the
			// EndStageRes response to arrive through ContentChanged.
			if(GameStartingInfo.onlineMode
			&& TutorialManager.Inst.ShutdownTutorial
			)
			{
				var req = EndStageReq.Instance();
				req.id = RALNEZO.Content.Helper.StageHelper.ID(MonoSingletonUndying<Pref>.Inst.IStageInst);
				req.result.point = Singleton<GameRecord>.Inst.score;
				req.result.distance = Singleton<GameRecord>.Inst.distance;
				req.result.huvtrycnt = Singleton<GameRecord>.Inst.huvSpawned;
				req.result.huvkillcnt = Singleton<GameRecord>.Inst.huvkillcnt;
				req.result.crashcnt = Singleton<GameRecord>.Inst.crashcnt;
				req.result.driftcntperfect = Singleton<GameRecord>.Inst.driftcntperfect;
				req.result.driftcntgood = Singleton<GameRecord>.Inst.driftcntgood;
				req.result.driftcntbad = Singleton<GameRecord>.Inst.driftcntbad;
				req.result.mito = Singleton<GameRecord>.Inst.mito;
				// The quest flag is sent as 1 or 0.
				req.result.questsuccess = (Singleton<GameRecord>.Inst.questsuccess)	? 1 : 0;
				req.result.maxcombo = Singleton<GameRecord>.Inst.bestComboCount;
				
				// 빠젓던 데이터 보내기
				Network.Proxy.Send(req);

				// Play는 데이터 받고 나서 재생
			} else // 꺼진상태
			{
				// 튜토리얼 안했으면 미리 값 없애기
				if(!TutorialManager.Inst.ShutdownTutorial)
				{
					// Without the finished tutorial, these rewards are zeroed so the boards
					// display none.
					Singleton<GameRecord>.Inst.mito = 0;
					Singleton<GameRecord>.Inst.experience = 0;
					Singleton<GameRecord>.Inst.bonusPointBoost = 0;
				}

				// 데이터 서버로 보낼 필요없이 재생
				Play();
			}

			return;
		}
		else if(iEvent is ContentChanged)
		{
			var ev = iEvent as ContentChanged;
			if(ev.contents != Define.Contents.MyAccount)
				return;

			// Content changes not caused by a packet do not start the result screen.
			if(null == ev.triggerPacket)
				return;

			if(ev.triggerPacket is EndStageRes)
				Play();
		}
		else if(iEvent is GoToLobby)
		{
			gameObject.SetActive(false);
			return;
		}
	}
	#endregion

	public void Play()
	{
		GameResultStarted.EXECUTE();

		// 게임 정지
		PauseGame pause = PauseGame.Instance();
		// Pauses gameplay while the results are on screen.
		pause.pauseType = Define.PauseAction.Close;
		pause.pause = true;
		pause.Execute();

		gameObject.SetActive(true);

		// show board
		headBoard.Play();
	}

	public void OnClickScreen()
	{
		headBoard.OnClickScreen();
	}

	/// <summary>
	/// Called by the last playable board to let the player leave.
	/// </summary>
	public void OnFinished()
	{
		if(null != closeButton)
			closeButton.SetActive(true);
	}

	// From Inspector Component
	public void DevPreview()
	{
		// Fills the record with fixed sample values and plays the screen, for previewing the
		// layout.
		Singleton<GameRecord>.Inst.score = 99999999;
		Singleton<GameRecord>.Inst.distance = 99999999;
		Singleton<GameRecord>.Inst.bestComboCount = 50;
		Singleton<GameRecord>.Inst.totalComboCount = (555);
		Singleton<GameRecord>.Inst.experience = 12345;
		Singleton<GameRecord>.Inst.huvkillcnt = 1234;
		Singleton<GameRecord>.Inst.questsuccess = true;

		Play();
	}
}
}
