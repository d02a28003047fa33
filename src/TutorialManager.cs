/*
 * Drives the tutorial overlay as a scene singleton. At start-up it decides whether tutorials may
 * run at all, then reacts to game events to start, advance or abort tutorial and scenario steps.
 * Progress lives in TutorialProcess and ScenarioProcess: this class reads and advances that state
 * and passes each tutorial step to the TutorialReceiver it owns. A step ends when an
 * ExecutedTutorial event carries its ID, and an ID matching neither flow becomes a
 * TerminateTutorial event that this same class handles. Once Deactivate has run, isEnable stays
 * false, so no later tutorial step starts in this instance.
 */
using UnityEngine;
using Define = RALNEZO.Define;

namespace RALNEZO
{
	using Content;
	using Content.Flyweight;
	using Tutorial.Actions;

    public class TutorialManager : MonoBehaviour, EventManager.IHandler
    {
		#region Field
		/// <summary>
		/// Parent transform handed to tutorial actions and NPC dialogs; UIArrow.Reset also returns
		/// the arrow here.
		/// </summary>
		public Transform    holder;
        public UIArrow      uiArrow;
        public UISprite     backGround;
        public TutorialTouch touch;

        private UIPanel panel;
        /// <summary>
        /// Set true only by Initialize and cleared by every Deactivate; StartTutorial does nothing
        /// while it is false.
        /// </summary>
        private bool isEnable = false;
        /// <summary>
        /// Set once FinishedTutorial has run, so a later daily-attendance close does not try to
        /// start the tutorial again.
        /// </summary>
        private bool notifyTutorialFinish = false;

        private TutorialReceiver receiver;
		#endregion

		#region Properties
		/// <summary>
		/// Assigned in Awake and cleared in OnDestroy; Awake asserts that no other instance is
		/// live.
		/// </summary>
		public static TutorialManager Inst = null;

        public bool IsEnable
        {
            get { return isEnable; }
        }

        public UIPanel Panel
        {
            get { return panel; }
        }

        public UIArrow Arrow
        {
            get { return uiArrow; }
        }

        public Transform Holder
        {
            get { return holder; }
        }

        public bool IsPause
        {
            get; private set;
        }

        /// <summary>
        /// True when the sequence is complete or the manager has been disabled, e.g. after any
        /// Terminate or FinishedTutorial call.
        /// </summary>
        public bool ShutdownTutorial
        {
            get
            {
                if (TutorialProcess.Inst.IsFinish || !isEnable)
                    return true;
                return false;
            }   // end get
        }
		#endregion

		#region Function Unity
		private void Awake()
		{
            #region Singletone
            Evaluation.ASSERT(null == Inst);
            Inst = this;
            #endregion

            this.panel = this.GetComponent<UIPanel>();

            Evaluation.ASSERT(this.panel);
            Evaluation.ASSERT(this.holder);
            Evaluation.ASSERT(this.uiArrow);
            Evaluation.ASSERT(this.backGround);
            Evaluation.ASSERT(this.touch);

            // The receiver registers for gameplay events in its constructor, so it listens from
            // here until OnDestroy disposes it.
            this.receiver = new TutorialReceiver();

            DailyAttendState.Register(this);    // Daily 출석부를 닫는 타이밍에 튜토리얼 시작을 위해.
            // ExecutedTutorial ends a step, TerminateTutorial aborts one and CinematicCamActions
            // reports a cinematic's end; all of them arrive through OnEvent.
            ExecutedTutorial.Register(this);
            TerminateTutorial.Register(this);
            CinematicCamActions.Register(this);

            // Runs inside Awake, so progress loading and the first server requests go out before
            // any Start; if Deactivate hides the object here, Unity delays Start until the object
            // is first activated.
            Initialize();
		}

        private void Start()
        {
            // Only a soft-clipped panel is resized. Its clip region becomes the screen size in UI
            // units, e.g. a 1280x720 screen with an adjustment of 1.5 gives a 1920x1080 region.
            if (UIDrawCall.Clipping.SoftClip == this.panel.clipping)
            {
                Evaluation.ASSERT(this.panel.root);

                Vector2 size = new Vector2(Screen.width, Screen.height);
                size *= this.panel.root.GetPixelSizeAdjustment(Screen.height);

                this.panel.baseClipRegion = new Vector4(0f, 0f, size.x, size.y);
            }   // end if
        }   // end method

		private void OnDestroy()
		{
            // The receiver is disposed first, so it unregisters its own handlers and disposes any
            // running action before the manager unregisters.
            this.receiver.Dispose();
            this.receiver = null;

            Inst    = null;
            panel   = null;

            DailyAttendState.Unregister(this);
            ExecutedTutorial.Unregister(this);
            TerminateTutorial.Unregister(this);
            CinematicCamActions.Unregister(this);
        }   // end method
		#endregion

		#region Function Inside Class

        /// <summary>
        /// 튜토리얼의 초기화.
        /// </summary>
        private void Initialize()
        {
            bool activate = true;
            // The debug variable takes precedence over the PlayerPrefs flag; only the stored value
            // 1 disables, and a missing key reads as 0.
            if (BinaryProperty.debugVars.ContainsKey("DisableTutorial"))
            {
                Dev.Log.Error("[RALNEZO] Warning!! Tutorial is disabled by BinaryProperty.");
                activate = false;
            }
            else if (PlayerPrefs.GetInt("DisableTutorial") == 1)
            {
                activate = false;
            }

            // Progress is loaded even when tutorials are disabled.
            TutorialProcess.Inst.Load();

            if (activate)
            {
                this.isEnable = true;
                Activate();
            }
            else
            {
                Deactivate();
            }   // end if~else
        }   // end method

        public void OnEvent(IEvent iEvent)
        {
            // The tutorial starts when the daily-attendance popup closes, unless the end has
            // already been reported.
            if (iEvent is DailyAttendState)
            {
                DailyAttendState evt = iEvent as DailyAttendState;

                if (evt.action != Define.DailyAttendAction.Close
                    || this.notifyTutorialFinish)
                    return;

                StartTutorial();
            }
            else if (iEvent is TerminateTutorial)
            {
                Terminate(iEvent as TerminateTutorial);
            }   // end if~else

            // This chain is independent of the first one; each event type matches at most one
            // branch across both.
            if (iEvent is ExecutedTutorial)
            {
                StartNextStep(iEvent as ExecutedTutorial);
            }
            else if(iEvent is CinematicCamActions)
            {
                CinematicCamActions evt = iEvent as CinematicCamActions;

                // When a cinematic ends, the first eligible flow resumes: the unfinished tutorial
                // if it is enabled, otherwise an enabled scenario, otherwise the game is unpaused
                // and the overlay hidden.
                if(evt.action == Define.CinematicAction.End)
                {
                    if(false == TutorialProcess.Inst.IsFinish && this.IsEnable)
                    {
                        StartTutorial();
                    }
                    else if(ScenarioProcess.Inst.IsEnable)
                    {
                        StartScenario();
                    }
                    else
                    {
                        Pause(false);
                        Deactivate();
                    }   // end if~else
                }   // end if   
            }   // end if~else
        }   // end method

        private void StartTutorial()
        {
            // A process that is finished, or whose TutorialData reply has not arrived yet, is
            // treated as finished: FinishTutorial is raised and the overlay closes.
            if (TutorialProcess.Inst.IsFinish || false == TutorialProcess.Inst.IsLoad)
            {
                FinishedTutorial();
                return;
            }

            if (false == IsEnable) return;

            // Once this is true, a late server TutorialID reply no longer replaces the local step
            // (see TutorialProcess.CompareToServer).
            if (false == TutorialProcess.Inst.isProcessing)
                TutorialProcess.Inst.isProcessing = true;

            Activate();

            Dev.Log.Warning("Tutorial Start : " + TutorialProcess.Inst.ID);
            // The receiver disposes the previous step's action before it builds the one for this
            // step.
            this.receiver.StartTutorial(TutorialProcess.Inst.CurrentTutorial, panel, holder, uiArrow);
        }   // end method

        private void StartScenario()
        {
            // Scenarios do not check isEnable, so they can still run after the tutorial overlay
            // has been deactivated.
            if (false == ScenarioProcess.Inst.IsEnable) return;

            Activate();

            Dev.Log.Warning("Scenario Start : " + ScenarioProcess.Inst.ID);

            NPCDialog.Inst.Open(ScenarioProcess.Inst.ID,
                ScenarioProcess.Inst.Scenario.npc, ScenarioProcess.Inst.Scenario.content,
                panel.depth, Holder);
        }   

        public void FinishedTutorial()
        {
            FinishTutorial.EXECUTE();
            
            DisableMask(TutorialProcess.Inst.ID);

            Deactivate();
            this.notifyTutorialFinish = true;
        }   // end method

        private void StartNextStep(ExecutedTutorial evt)
        {

            // Only the event for the current step advances. Its mask is removed, CheckPoint moves
            // to the next step and saves when needed, and StartTutorial then either runs that step
            // or finishes the sequence if CheckPoint marked it finished.
            if (TutorialProcess.Inst.CompareToID(evt.ID))
            {
                DisableMask(TutorialProcess.Inst.ID);

                Dev.Log.Warning("Tutorial End : " + TutorialProcess.Inst.ID);
                TutorialProcess.Inst.CheckPoint();
                StartTutorial();
            }
            else if (ScenarioProcess.Inst.CompareID(evt.ID))
            {
                // The last scenario step closes the overlay without advancing.
                if (null == ScenarioProcess.Inst.Next)
                {
                    Dev.Log.Warning("Scenario End : " + evt.ID);
                    Deactivate();
                    DisableMask(ScenarioProcess.Inst.ID);
                    return;
                }   // end if

                ScenarioProcess.Inst.CheckToNext();
                StartScenario();
            }
            else
            {
                // An ID that matches neither flow is reported as TerminateTutorial, and this
                // manager handles that event itself in Terminate.
                TerminateTutorial terminate = TerminateTutorial.Instance();
                terminate.ID = evt.ID;
                terminate.exceptionPos = "TutorialManager";
                terminate.Execute();
            }   // end if~else
        }   // end method

        private void Terminate(TerminateTutorial evt)
        {
            string line1 = string.Format("Recv TutorialID : [ {0} ], Exception Position : [ {1} ]",
                evt.ID, evt.exceptionPos);

            string line2 = string.Format("CurrentID : [ {0} ], ReciveID : [ {1} ]",
                TutorialProcess.Inst.ID, evt.ID);

            string typeStr = string.Format("Type : [ {0} ]", evt.type);

            Dev.Log.Error(line1 + "\n" + line2 + "\n" + typeStr);

            // The game is unpaused before hiding, so an aborted step does not leave it paused.
            Pause(false);
            DisableMask(evt.ID);
            Deactivate();
        }   // end method

        public void SetActiveBG(bool active)
        {
            if (null == this.backGround) return;

            this.backGround.enabled = active;
        }   // end method

        public void Pause(bool onoff)
        {
            // Pausing is broadcast as a non-manual PauseGame event; IsPause only mirrors the last
            // request made here.
            PauseGame evt = PauseGame.Instance();
            evt.pauseType = Define.PauseAction.None;
            evt.manual = false;
            evt.pause = onoff;
            evt.Execute();

            IsPause = onoff;
        }   // end method
		
		private void Activate()
		{
            // Only depth and visibility change here; isEnable is not set back to true.
            panel.depth = DCPanel.DepthConst.Tutorial;
            gameObject.SetActive(true);
        }   // end method

        private void Deactivate()
		{
            this.isEnable = false;

            panel.depth = DCPanel.DepthConst.Close;
            gameObject.SetActive(false);
		}	// end method

        private void DisableMask(string ID)
        {
            // Asks listeners to remove the mask shown for the given step ID.
            DisableTutorialMask evt = DisableTutorialMask.Instance();
            evt.ID = ID;
            evt.Execute();
        }   // end method

		#endregion

	}	// end class
}   // end namespace
