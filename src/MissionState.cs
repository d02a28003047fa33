/*
 * Tracks one stage quest on the HUD, showing progress as current over target and turning on a
 * checker once the target is met. Start reads the current stage from Pref.Inst: a cleared stage
 * that is not an event stage removes the widget, and any other stage loads the quest flyweight and
 * sets the title from its type. Enabling and disabling register and unregister five event types.
 * OnEvent passes each event to a typed overload, which ignores events that do not match the quest
 * type. The isClear flag is set once the target is reached, and after that it stops all later
 * updates.
 */
using UnityEngine;
using RALNEZO;


namespace RALNEZO
{
    public class MissionState : MonoBehaviour, EventManager.IHandler
    {
        public GameObject checker;
        public UILabel lbTitle;
        public UILabel lbValue;

        /// <summary>
        /// Quest data for the current stage, loaded in Start. Its Type selects which events count,
        /// and its Value is the target.
        /// </summary>
        private Content.Flyweight.Quest questFly;
        /// <summary>
        /// Set when the stage is already cleared or the target is reached. Once it is true, OnEvent
        /// drops every event.
        /// </summary>
        private bool isClear;

        void Start()
        {
            Evaluation.ASSERT(checker);
            Evaluation.ASSERT(lbTitle);
            Evaluation.ASSERT(lbValue);

            checker.SetActive(false);
            var state = Content.Helper.StageHelper.State( Pref.Inst.IStageInst );
            // Only a cleared stage that is not an event stage counts as done, so event stages keep
            // showing their quest even after they are cleared.
            if (state == Define.StageState.Cleared && !Pref.Inst.IStageInst.isEventStage)
            {
                // Set before the deferred Destroy so that any event delivered before removal is
                // ignored. OnDisable then unregisters the handlers.
                isClear = true;
                lbValue.text = string.Empty;
                Destroy(gameObject);
            }
            else
            {
                // NOTE : 이벤트 스테이지 정보를 읽어온다.
                questFly = Content.Helper.StageHelper.QuestFly( Pref.Inst.IStageInst );
                // Starts the label at zero progress, for example "0/30" for a target of 30.
                SetValueLabel( 0 );

                if (questFly.Type == Define.Quest.KillHUV)
                    lbTitle.text = "Kill HUV";
                else if (questFly.Type == Define.Quest.Distance)
                    lbTitle.text = "Distance";
                else if (questFly.Type == Define.Quest.Score)
                    lbTitle.text = "Score";
                else if (questFly.Type == Define.Quest.Combo)
                    lbTitle.text = "Combo";
                else
                {
                    // Any other quest type hides the widget, and OnDisable then unregisters it
                    // from all events.
                    Evaluation.ASSERT("Unknown Quest... [ " + questFly.ID + " ] ");
                    gameObject.SetActive(false);
                }
            }            
        }

        void OnEnable()
        {
            HUVDestroyed.Register(this);
            PlayerMoved.Register(this);
            ComboSuccess.Register(this);
            ComboFailed.Register(this);
            IngameScoreAdded.Register(this);
        }

        void OnDisable()
        {

            HUVDestroyed.Unregister(this);
            PlayerMoved.Unregister(this);
            ComboSuccess.Unregister(this);
            ComboFailed.Unregister(this);
            IngameScoreAdded.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (isClear)
                return;

            if (iEvent is HUVDestroyed)
                OnEvent(iEvent as HUVDestroyed);
            else if (iEvent is PlayerMoved)
                OnEvent(iEvent as PlayerMoved);
            else if (iEvent is ComboSuccess)
                OnEvent(iEvent as ComboSuccess);
            else if (iEvent is ComboFailed)
                OnEvent(iEvent as ComboFailed);
            else if (iEvent is IngameScoreAdded)
                OnEvent(iEvent as IngameScoreAdded);
        }

        void OnEvent(HUVDestroyed huvDestroy)
        {
            if (questFly.Type != Define.Quest.KillHUV)
                return;

            var value = questFly.Value;
            // The target is reached when the recorded kill count is at least the target. With a
            // target of 30, a count of 12 shows "12/30", and a count of 30 or more shows "30/30"
            // with the checker on.
            if (value <= Singleton<GameRecord>.Inst.huvkillcnt)
            {
                // NOTE : 완료
                isClear = true;
                checker.SetActive(true);
                SetValueLabel( value );                
            }
            else
            {
                SetValueLabel( Utility.Min( Singleton<GameRecord>.Inst.huvkillcnt, value ) );
            }
        }

        void OnEvent(PlayerMoved moved)
        {
            if (questFly.Type != Define.Quest.Distance)
                return;

            var value = questFly.Value;
            if (value <= Singleton<GameRecord>.Inst.distance)
            {
                // NOTE : 완료
                isClear = true;
                checker.SetActive(true);
                SetValueLabel(value);
            }
            else
            {
                SetValueLabel(Utility.Min(Singleton<GameRecord>.Inst.distance, value));
            }
        }

        void OnEvent(ComboSuccess evt)
        {
            if (questFly.Type != Define.Quest.Combo)
                return;

            var value = questFly.Value;
            // Combo progress comes from the event's current chain length rather than from
            // GameRecord, so the shown value can go down between events.
            if (value <= evt.cur)
            {
                // NOTE : 완료
                isClear = true;
                checker.SetActive(true);
                SetValueLabel(value);
            }
            else
            {
                SetValueLabel( Utility.Min( evt.cur, value ) );
            }
        }

        void OnEvent(ComboFailed evt)
        {
            if (questFly.Type != Define.Quest.Combo)
                return;

            // A failed combo resets the shown progress to zero. This only happens before the
            // target is met, because OnEvent drops events once isClear is set.
            SetValueLabel( 0 );
        }

        void OnEvent(IngameScoreAdded evt)
        {
            if (questFly.Type != Define.Quest.Score)
                return;

            var value = questFly.Value;
            if (value <= Singleton<GameRecord>.Inst.score)
            {
                // NOTE : 완료
                isClear = true;
                checker.SetActive(true);
                SetValueLabel(value);
            }
            else
            {
                SetValueLabel(Utility.Min(Singleton<GameRecord>.Inst.score, value));
            }
        }

        void SetValueLabel(long curVal)
        {
            Evaluation.ASSERT( lbValue );
            Evaluation.ASSERT( questFly );


            // Both values go through the Thousand extension before being joined as current/target.
            lbValue.text = string.Format(
                "{0}/{1}"
                , curVal.Thousand()
                , questFly.Value.Thousand()
            );
        }
    }
}
