/*
 * Judges drift swipes against the drift sign currently shown. YouCanDrift events show a left or
 * right sign and set driftDir. Collisions with objects on the drift notice layer move dea between
 * None, NormalArea and PerfectArea. ProcessInput turns a swipe into a bad, normal or perfect
 * DriftInput event. Entering a drift zone or passing a new corner while a sign is still up reports
 * a bad drift. Each judgement, and each StartDrift, calls Hide, which resets driftDir and dea so a
 * sign is judged once. BlockingUIDrift toggles driftBlocking, which makes ProcessInput refuse
 * input.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class UIDriveDrift : MonoBehaviour, EventManager.IHandler
    {        
        /// <summary>
        /// Where the player is relative to the drift area. It is set only by OnPlayerCollision and
        /// cleared by Hide.
        /// </summary>
        enum DEA
        {
            None,
            NormalArea,
            PerfectArea,
        }

        public UIDriftSign sign;        
        DEA dea;
        Define.DriftDirection driftDir;        

        bool driftBlocking = false;

        void Start()
        {
            Evaluation.ASSERT(null != sign);
        }

        void OnEnable()
        {
            YouCanDrift.Register(this);
            EnterDriftZone.Register(this);
            PlayerCollision.Register(this);
            PlayerPassDriftCP.Register(this);                        
            StartDrift.Register(this);

            BlockingUIDrift.Register(this);
        }

        void OnDisable()
        {
            YouCanDrift.Unregister(this);
            EnterDriftZone.Unregister(this);
            PlayerCollision.Unregister(this);
            PlayerPassDriftCP.Unregister(this);            
            StartDrift.Unregister(this);
            BlockingUIDrift.Unregister(this);
        }
        
        /// <summary>
        /// Returns false when the input is not used: when input is blocked, when no sign is
        /// showing, or when the touch is not a finished swipe. Any swipe that passes these checks
        /// is judged and returns true, even a bad one.
        /// </summary>
        public bool ProcessInput(UIDriveInput.TouchInfo input)
        {
            if ( driftBlocking )
                return false;

            if (driftDir == Define.DriftDirection.None)
                return false;           

            if (input.state != UIDriveInput.TouchInfo.State.Swiped)
                return false;

            var isRightDir = true;
            // Mouse input skips the side checks and only needs the player to be inside an area.
            if (input.isMouse)
            {
                if (dea == DEA.None)
                    isRightDir = false;
            }
            else
            {
                // A touch must start and end on the same side, and the player must be in an area.
                // The side must also match the sign: Left and LeftRight need the left side, and
                // Right and RightLeft need the right side.
                if (input.startSide != input.curSide)
                    isRightDir = false;
                else if ( dea == DEA.None )
                    isRightDir = false;
                else if (driftDir == Define.DriftDirection.Left || driftDir == Define.DriftDirection.LeftRight)
                {
                    if (input.curSide != UIDriveInput.TouchInfo.Side.Left)
                        isRightDir = false;
                }
                else if (driftDir == Define.DriftDirection.Right || driftDir == Define.DriftDirection.RightLeft)
                {
                    if (input.curSide != UIDriveInput.TouchInfo.Side.Right)
                        isRightDir = false;
                }
            }

            // For example, a Right sign with dea at PerfectArea and a swipe that starts and ends
            // on the right gives PerfectDrift. The same swipe with dea at NormalArea gives
            // NormalDrift, and ending on the left gives BadDrift.
            if (isRightDir == false)
                Notify(Define.UserInput.BadDrift);
            else
            {
                if (dea == DEA.PerfectArea)
                    Notify(Define.UserInput.PerfectDrift);
                else
                    Notify(Define.UserInput.NormalDrift);
            }            

            return true;
        }

        public void OnEvent(IEvent iEvent)
        {
            var type = iEvent.GetType();
            // These are exact type checks, while StartDrift and BlockingUIDrift below use is, so
            // their subclasses match too.
            if (typeof(YouCanDrift) == type)
            {
                var evt = iEvent as YouCanDrift;
                // This event only ever shows Left or Right.
                if (evt.toRight)
                    Show(Define.DriftDirection.Right);
                else
                    Show(Define.DriftDirection.Left);
            }
            else if (typeof(EnterDriftZone) == type)
                OnAreaMissed();
            else if (typeof(PlayerPassDriftCP) == type)
            {
                var evt = iEvent as PlayerPassDriftCP;
                if (evt.isNewConer)
                    OnAreaMissed();
            }
            else if (typeof(PlayerCollision) == type)
            {
                var evt = iEvent as PlayerCollision;
                OnPlayerCollision(evt.col, evt.colState, evt.collision, evt.drift);
            }            
            else if( iEvent is StartDrift)
            {
                Hide();
            }
            else if( iEvent is BlockingUIDrift )
            {
                var evt = iEvent as BlockingUIDrift;
                driftBlocking = evt.isBlock;
            }
        }

        void Show(Define.DriftDirection dir)
        {
            driftDir = dir;
            sign.Show(dir);
        }       

        void Hide()
        {
            dea = DEA.None;
            driftDir = Define.DriftDirection.None;
            sign.Hide();
        }
        
        void Notify(Define.UserInput input)
        {
            var evt = DriftInput.Instance();
            evt.input = input;            
            evt.Execute();

            // Clearing driftDir here makes later swipes return false until a new sign is shown.
            Hide();
        }

        void OnAreaMissed()
        {
            // The flag is true when none of the four markers is active in the hierarchy. In that
            // case no sign is pending, and nothing is reported.
            var activeNodeExist =
                sign.toLeft.activeInHierarchy == false
                && sign.toRight.activeInHierarchy == false
                && sign.toLeftRight.activeInHierarchy == false
                && sign.toRightLeft.activeInHierarchy == false;

            if (activeNodeExist)
                return;

            // A sign that is still showing when a zone is entered or a new corner is passed counts
            // as a bad drift.
            var evt = DriftInput.Instance();
            evt.input = Define.UserInput.BadDrift;
            evt.Execute();

            Hide();
        }

        public void OnPlayerCollision(GameObject colObj, Define.ColState colState, bool collision, bool drift)
        {
            // Calls with collision set are ignored, as are objects outside the drift notice zone
            // layer.
            if (collision)
                return;

            var colLayerNum = colObj.layer;
            var driftNoticeZoneLayer = MonoSingletonUndying<Layers>.Inst.driftNoticeZoneLayer;
            if (driftNoticeZoneLayer != colLayerNum)
                return;

            // Zone objects are told apart by name. Entering "0" gives NormalArea, entering "1"
            // gives PerfectArea, leaving "2" drops back to NormalArea, and leaving "3" drops to
            // None. Other collision states for each object are ignored.
            if (colObj.name == "0")
            {
                if (colState == Define.ColState.Enter)
                    dea = DEA.NormalArea;
            }
            else if (colObj.name == "1")
            {
                if (colState == Define.ColState.Enter)
                    dea = DEA.PerfectArea;
            }
            else if (colObj.name == "2")
            {
                if (colState == Define.ColState.Exit)
                    dea = DEA.NormalArea;                
            }
            else if (colObj.name == "3")
            {
                if (colState == Define.ColState.Exit)
                    dea = DEA.None;
            }
        }
    }
}
