/*
 * Runs the tutorial highlight for a UI element and fills the ability panels that show a character
 * and its rank records. A UITutorialElement waits for the tutorial step whose ID matches its own.
 * It then lifts itself above the mask panel, points the shared arrow at itself, and sends
 * ExecutedTutorial when clicked or touched. When its mask is disabled, or the tutorial finishes,
 * it puts its parent, position and depths back and destroys itself. AbilityPage receives
 * UpdateAbilityBar events for its page and passes them to AbilityCharacter, AbilityVehicle and
 * AbilityRank. Those in turn fill labels, sliders and AbilityRankNode rows from account or
 * character content.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
    /// <summary>
    /// Moves through State: Idle waits for its step, Active is highlighted, Dead means it has
    /// cleaned up. Working means it waits for CompareData or a grid reposition before it may
    /// activate.
    /// </summary>
    public class UITutorialElement : MonoBehaviour, EventManager.IHandler
    {
        public enum TutorialArrow
        {
            Left,
            Right
        }

        /// <summary>
        /// Selects whether depths are handled through UIPanel (Panel) or UIWidget (Button, Widget).
        /// Button also makes the element's own GameObject the click target when buttonTrigger is
        /// unset.
        /// </summary>
        public enum UnmaskRange
        {
            Button,
            Widget,
            Panel
        }

        public string ID = string.Empty;

        /// <summary>
        /// When true, MoveToRoot leaves parent, depth and children alone, so isMoved stays false
        /// and ReturnToOrigin is never run.
        /// </summary>
        public bool lockParent = false;

        /// <summary>
        /// When true, progress comes from the manager's full-screen touch handler rather than an
        /// onClick on a target.
        /// </summary>
        public bool justTouch = false;

        /// <summary>
        /// Keeps the object hidden until its step is active, and pauses the game while it is
        /// highlighted.
        /// </summary>
        public bool waitForCall = false;

        public bool waitCompareData = false;

        public bool invisibleArrow = false;

        /// <summary>
        /// The GameObject is deactivated whenever the tutorial is off, finished, or this element's
        /// step is done.
        /// </summary>
        public bool isTutorialOnly = false;

        /// <summary>
        /// Click target used in place of the element itself. It also has its drag components
        /// suspended by DisableRelatedDrag.
        /// </summary>
        public GameObject buttonTrigger;

        public UnmaskRange unmaskRange;

        /// <summary>
        /// Widget the arrow points at; when null, the element's own UIRect is used as a widget.
        /// </summary>
        public UIWidget arrowTarget;

        public TutorialArrow arrowDir;

        RALNEZO.Content.Flyweight.Tutorial tutorial;

        Transform originParent;

        /// <summary>
        /// Depth before MoveToRoot, written back by ReturnToOrigin.
        /// </summary>
        int originDepth = -5;

        Vector3 originPos = Vector3.zero;

        State state = State.Idle;

        /// <summary>
        /// Set by OnReposition so that a grid-sorted element activates from there and not from
        /// Start.
        /// </summary>
        bool sorted = false;

        /// <summary>
        /// Set only when MoveToRoot really reparented, so RemoveElement knows whether a restore is
        /// needed.
        /// </summary>
        bool isMoved = false;

        UIGrid uiGrid;

        LinkedList<UIDragScrollView> dragList;

        LinkedList<UIDragDropItem> dragWidgets;

        // (key,value) = (component, origin depth)
        Dictionary<UIRect, int> child = new Dictionary<UIRect, int>();

        UIRect uiRect;

        /// <summary>
        /// Reads and writes the depth of uiRect as a UIPanel when unmaskRange is Panel, and as a
        /// UIWidget otherwise.
        /// </summary>
        public int Depth
        {
            get
            {
                if (UnmaskRange.Panel == unmaskRange)
                {
                    UIPanel panel = uiRect as UIPanel;
                    return panel.depth;
                }

                UIWidget widget = uiRect as UIWidget;
                return widget.depth;
            }

            set
            {
                if (UnmaskRange.Panel == unmaskRange)
                {
                    UIPanel panel = uiRect as UIPanel;
                    panel.depth = value;
                }
                else
                {
                    UIWidget widget = uiRect as UIWidget;
                    widget.depth = value;
                }
            }
        }

        enum State
        {
            Idle,
            Working,
            Active,
            Dead
        }

        /// <summary>
        /// Caches uiRect and child depths before any move, so the recorded depths are the unmoved
        /// ones.
        /// </summary>
        void Awake()
        {
            uiRect = GetComponent<UIRect>();
            Evaluation.ASSERT(uiRect);
            Evaluation.ASSERT(ID);

            CollectChild();
            // An element that waits for its data takes no step until its owner's CompareData finds it.
            if (true == waitCompareData)
            {
                state = State.Working;
            }
            ActivateTutorial.Register(this);
            DisableTutorialMask.Register(this);
            FinishTutorial.Register(this);
        }

        /// <summary>
        /// Elements bound to a grid by CompareData are skipped here; OnReposition calls
        /// CheckToManager for them after sorting.
        /// </summary>
        void Start()
        {
            if (null == uiGrid && false == sorted)
            {
                CheckToManager();
            }
        }

        /// <summary>
        /// Pairs with the registrations in Awake. RemoveElement's Destroy(this) also reaches here.
        /// </summary>
        void OnDestroy()
        {
            ActivateTutorial.Unregister(this);
            DisableTutorialMask.Unregister(this);
            FinishTutorial.Unregister(this);
        }

        /// <summary>
        /// With no manager, a dead element, tutorials off, or the process finished, the element
        /// only hides (if tutorial-only) and removes itself. Otherwise it tries to activate for the
        /// current step ID.
        /// </summary>
        void CheckToManager()
        {
            if (null == TutorialManager.Inst || State.Dead == state)
            {
                if (true == isTutorialOnly)
                {
                    gameObject.SetActive(false);
                }

                return;
            }

            if (true == TutorialManager.Inst.IsEnable)
            {
                if (true == Singleton<TutorialProcess>.Inst.IsFinish)
                {
                    if (true == isTutorialOnly)
                    {
                        gameObject.SetActive(false);
                    }

                    RemoveElement();
                }
                else
                {
                    // have tutorial contents
                    if (true == waitForCall)
                    {
                        // Hidden first; ActiveElement shows it again only if its ID matches the
                        // step and it is still Idle.
                        gameObject.SetActive(false);
                    }

                    ActiveElement(Singleton<TutorialProcess>.Inst.ID, TutorialManager.Inst.Arrow, TutorialManager.Inst.Holder, TutorialManager.Inst.Panel);
                }
            }
            else
            {
                // not set tutorial contents
                if (true == isTutorialOnly)
                {
                    gameObject.SetActive(false);
                }

                RemoveElement();
            }
        }

        /// <summary>
        /// Activates only when id equals ID, the state is Idle, and tutorial data for id exists in
        /// the pool. Any other case returns early with state unchanged.
        /// </summary>
        void ActiveElement(string id, UIArrow arrow, Transform holder, UIPanel panel)
        {
            bool visibility = true;

            if (0 != ID.CompareTo(id))
            {
                return;
            }

            if (State.Idle != state)
            {
                return;
            }

            // Shown before the pool lookup, so a waitForCall element stays visible but Idle if the
            // lookup fails.
            if (true == waitForCall)
            {
                gameObject.SetActive(true);
            }

            if (!RALNEZO.Content.Flyweight.Tutorial.POOL.Get(id, out tutorial))
            {
                return;
            }

            state = State.Active;

            // Must run before the arrow is set, so the arrow targets the element at its raised
            // position and depth.
            MoveToRoot(panel, TutorialManager.Inst.Holder);

            UIWidget widget = ((null == arrowTarget) ? (uiRect as UIWidget) : arrowTarget);
            TutorialManager.Inst.uiArrow.Set(widget, TutorialArrow.Right == arrowDir);
            // visibility is always true, so the arrow is shown exactly when invisibleArrow is
            // false.
            TutorialManager.Inst.uiArrow.gameObject.SetActive(!(visibility == invisibleArrow));

            if (true == justTouch)
            {
                TutorialManager.Inst.touch.TouchON(OnClickCallBack, id);
            }
            else
            {
                // Target is buttonTrigger if set; otherwise the element itself only for Button
                // range; otherwise no click hook.
                GameObject target = null;
                if (null == buttonTrigger)
                {
                    if (UnmaskRange.Button == unmaskRange)
                    {
                        target = gameObject;
                    }
                }
                else
                {
                    target = buttonTrigger;
                }

                if (null != target)
                {
                    UIEventListener.Get(target).onClick += OnClickCallBack;
                }
            }

            // Pause is set with manual false; the DisableTutorialMask branch of OnEvent sends the
            // matching unpause.
            if (true == waitForCall)
            {
                var pauseCmd = PauseGame.Instance();
                pauseCmd.pauseType = Define.PauseAction.None;
                pauseCmd.manual = false;
                pauseCmd.pause = true;
                pauseCmd.Execute();
            }
        }

        /// <summary>
        /// Dead elements ignore every event. A Dead element has already called Destroy(this), so
        /// this guard covers events delivered before destruction completes.
        /// </summary>
        public void OnEvent(IEvent iEvent)
        {
            if (State.Dead == state)
            {
                return;
            }

            if (iEvent is ActivateTutorial)
            {
                ActivateTutorial evt = iEvent as ActivateTutorial;
                // Same hide-then-activate pattern as CheckToManager: a waitForCall element hides
                // on every activation event and reappears only if it is the one addressed.
                if (true == TutorialManager.Inst.IsEnable && false == Singleton<TutorialProcess>.Inst.IsFinish && true == waitForCall)
                {
                    // activate at next
                    gameObject.SetActive(false);
                }

                ActiveElement(evt.ID, TutorialManager.Inst.Arrow, TutorialManager.Inst.Holder, TutorialManager.Inst.Panel);
            }
            else if (iEvent is DisableTutorialMask)
            {
                DisableTutorialMask evt = iEvent as DisableTutorialMask;

                // Only the active element whose ID matches reacts; others keep waiting.
                if (false == ID.Equals(evt.ID) || State.Active != state)
                {
                    return;
                }

                if (true == waitForCall)
                {
                    var pauseCmd = PauseGame.Instance();
                    pauseCmd.pauseType = Define.PauseAction.None;
                    pauseCmd.pause = false;
                    pauseCmd.Execute();
                }

                if (true == isTutorialOnly)
                {
                    gameObject.SetActive(false);
                }

                TutorialManager.Inst.uiArrow.Reset();
                // Restores parent and depths, re-enables drags and destroys the component. The
                // GameObject itself stays.
                RemoveElement();
            }
            else if (iEvent is FinishTutorial)
            {
                // Ends every element not already Dead, whatever its ID or state.
                RemoveElement();
            }
        }

        /// <summary>
        /// Records the starting depth of every descendant UIPanel (Panel range) or UIWidget (other
        /// ranges), excluding uiRect itself.
        /// </summary>
        void CollectChild()
        {
            if (UnmaskRange.Panel == unmaskRange)
            {
                LinkedList<UIPanel> panels =  new LinkedList<UIPanel>();
                Utility.CollectComponent<UIPanel>(gameObject, ref panels);

                foreach(var panel in panels)
                {
                    // Skipped so the element's own depth is handled only through Depth and
                    // originDepth.
                    if(panel.GetInstanceID() == uiRect.GetInstanceID())
                    {
                        continue;
                    }
                    child.Add(panel, panel.depth);
                }
            }
            else if (UnmaskRange.Widget == unmaskRange || UnmaskRange.Button == unmaskRange)
            {
                LinkedList<UIWidget> widgets = new LinkedList<UIWidget>();
                Utility.CollectComponent<UIWidget>(gameObject, ref widgets);
            
                foreach(var widget in widgets)
                {
                    if(widget.GetInstanceID() == uiRect.GetInstanceID())
                    {
                        continue;
                    }
                    child.Add(widget, widget.depth);
                }
            }
        }

        /// <summary>
        /// Does nothing when panel or root is missing, and then isMoved stays false.
        /// </summary>
        void MoveToRoot(UIPanel panel, Transform root)
        {
            if (null == panel || null == root)
            {
                return;
            }

            if (false == lockParent)
            {
                // Saved before anything changes, since ReturnToOrigin writes these values back.
                originDepth = Depth;
                originParent = transform.parent;
                originPos = transform.localPosition;

                // Example: mask panel depth 10 gives the element depth 11, just above the mask.
                Depth = panel.depth + 1;
                transform.parent = root;
                transform.localPosition = transform.localPosition;
                transform.localScale = Vector3.one;


                 // Children are shifted by the same offset to keep their order relative to the
                 // element; e.g. a child at 2 with panel depth 10 becomes 13.
                 foreach(var pair in child)
                {
                    if(UnmaskRange.Panel == unmaskRange)
                    {
                        UIPanel data = pair.Key as UIPanel;
                        data.depth += panel.depth + 1;
                    }
                    else
                    {
                        UIWidget data = pair.Key as UIWidget;
                        data.depth += panel.depth + 1;
                    }
                }

                isMoved = true;
            }
        }

        /// <summary>
        /// Writes back the saved values; the scale is forced to one rather than restored.
        /// </summary>
        void ReturnToOrigin()
        {
            Depth = originDepth;
            transform.parent = originParent;
            transform.localPosition = originPos;
            transform.localScale = Vector3.one;

            foreach (var pair in child)
            {
                if (UnmaskRange.Panel == unmaskRange)
                {
                    UIPanel data = pair.Key as UIPanel;
                    // The stored original is written back instead of subtracting the offset, so
                    // depth changes made while raised are discarded.
                    data.depth = pair.Value;
                }
                else
                {
                    UIWidget data = pair.Key as UIWidget;
                    data.depth = pair.Value;
                }
            }
        }

        /// <summary>
        /// Reports the current step as done, then detaches this handler from wherever ActiveElement
        /// attached it.
        /// </summary>
        public void OnClickCallBack(GameObject go)
        {
            // next step
            ExecutedTutorial cmd = ExecutedTutorial.Instance();
            cmd.ID = tutorial.ID;
            cmd.Execute();

            if (true == justTouch)
            {
                TutorialManager.Inst.touch.TouchOFF(OnClickCallBack, cmd.ID);
                return;
            }

            {
                // Same target choice as ActiveElement, so the -= removes exactly the handler that
                // was added.
                GameObject target = null;
                if (null == buttonTrigger)
                {
                    if (UnmaskRange.Button == unmaskRange)
                    {
                        target = gameObject;
                    }
                }
                else
                {
                    target = buttonTrigger;
                }

                if (null != target)
                {
                    UIEventListener.Get(target).onClick -= OnClickCallBack;
                }
            }
        }

        /// <summary>
        /// Uses data as both the group ID and the content ID.
        /// </summary>
        public bool CompareData(string data, UIGrid grid)
        {
            return CompareData(data, data, false, grid);
        }

        public bool CompareData(string data, string content, UIGrid grid)
        {
            return CompareData(data, content, false, grid);
        }

        /// <summary>
        /// Decides whether this element belongs to the given data. On a match it activates now (no
        /// grid) or after the grid repositions. On a mismatch, or when the tutorial is finished or
        /// has no entry for ID, it removes itself and returns false.
        /// </summary>
        public bool CompareData(string gid, string content, bool applyFirstResult, UIGrid grid)
        {
            bool result = false;
            // Working blocks ActiveElement until the match below sets Idle again or OnReposition
            // does.
            state = State.Working;

            if (true == Singleton<TutorialProcess>.Inst.IsFinish)
            {
                RemoveElement();
                return false;
            }

            if (false == RALNEZO.Content.Flyweight.Tutorial.POOL.Get(ID, out tutorial))
            {
                RemoveElement();
                return false;
            }

            bool identity = false;
            // With a compareID, result is true when gid is in the list the process stores under
            // that key.
            if (false == string.IsNullOrEmpty(tutorial.compareID))
            {
                List<string> strGidList = null;
                if (Singleton<TutorialProcess>.Inst.Get(tutorial.compareID, out strGidList))
                {
                    string item = strGidList.Find(strGid => 0 == strGid.CompareTo(gid));
                    if (false == string.IsNullOrEmpty(item))
                    {
                        result = true;
                    }
                }
            }

            // applyFirstResult makes the content check depend on the gid match; without it the
            // content check always runs when contentsID is set.
            identity = (true == applyFirstResult) ? result : true;

            // Example: contentsID "A" and content "A" give true even if the gid was not found
            // (applyFirstResult false); content "B" gives false even if it was. With both IDs
            // empty, result stays false.
            if (false == string.IsNullOrEmpty(tutorial.contentsID) && true == identity)
            {
                string clientID = tutorial.contentsID;
                if (0 == clientID.CompareTo(content))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            // Unmatched elements are destroyed, so only matching items in a list keep the
            // highlight.
            if (false == result)
            {
                RemoveElement();
            }
            else
            {
                // With no grid the position is final, so activation is tried at once.
                if (null == grid)
                {
                    state = State.Idle;
                    CheckToManager();
                }
                else
                {
                    // Activation waits for the grid's reposition, and dragging is suspended so the
                    // item holds still while highlighted.
                    uiGrid = grid;
                    uiGrid.onReposition += OnReposition;
                    DisableRelatedDrag();
                }
            }

            return result;
        }

        /// <summary>
        /// Runs once: the Dead flag makes later calls return at once.
        /// </summary>
        public void RemoveElement()
        {
            if (State.Dead == state)
            {
                return;
            }
            state = State.Dead;

            if (isMoved)
            {
                ReturnToOrigin();
            }

            // Undoes DisableRelatedDrag; entries already destroyed are skipped.
            if (null != dragWidgets)
            {
                foreach (var drag in dragWidgets)
                {
                    if (null == drag)
                    {
                        continue;
                    }

                    drag.DragStop = false;
                }
            }

            if (null != dragList)
            {
                foreach (var drag in dragList)
                {
                    if (null == drag)
                    {
                        continue;
                    }

                    drag.enabled = true;
                }
            }

            // Destroys only this component; the GameObject and its widgets remain.
            Destroy(this);
        }

        /// <summary>
        /// Ignored once Active or Dead, so later repositions don't re-activate or revive it.
        /// </summary>
        void OnReposition()
        {
            if (State.Dead == state || State.Active == state)
            {
                return;
            }

            state = State.Idle;
            sorted = true;
            CheckToManager();
        }

        /// <summary>
        /// Suspends dragging on the element and on buttonTrigger, storing each affected component
        /// so RemoveElement can restore it. Lists are only appended, so repeated calls may add the
        /// same component again.
        /// </summary>
        public void DisableRelatedDrag()
        {
            if (State.Dead == state)
            {
                Dev.Log.Warning("Error");
                return;
            }

            if(null == dragList)
            {
                dragList = new LinkedList<UIDragScrollView>();
            }
            if(null == dragWidgets)
            {
                dragWidgets = new LinkedList<UIDragDropItem>();
            }

            UIDragScrollView drag = gameObject.GetComponent<UIDragScrollView>();
            if (null != drag)
            {
                drag.enabled = false;
                dragList.AddLast(drag);
            }

            UIDragDropItem widget = gameObject.GetComponent<UIDragDropItem>();
            if (null != widget)
            {
                widget.DragStop = true;
                dragWidgets.AddLast(widget);
            }

            // The trigger may sit on another object from the element, so its drags are suspended
            // as well.
            if (null != buttonTrigger)
            {
                drag = buttonTrigger.GetComponent<UIDragScrollView>();
                if (null != drag)
                {
                    drag.enabled = false;
                    dragList.AddLast(drag);
                }

                widget = buttonTrigger.GetComponent<UIDragDropItem>();
                if (null != widget)
                {
                    widget.DragStop = true;
                    dragWidgets.AddLast(widget);
                }
            }
        }
    }

    /// <summary>
    /// Holds up to four stat displays; each may be unassigned, and unassigned ones are skipped.
    /// </summary>
    [System.Serializable]
    public class AbilityBar
    {
        public MonoBehaviour speed;

        public MonoBehaviour accel;

        public MonoBehaviour crash;

        public MonoBehaviour boost;

        public bool showLabel = true;

        /// <summary>
        /// Shows every assigned bar, then sets each from status against max.
        /// </summary>
        public void Apply(Status status, Status max)
        {
            if (null != speed)
            {
                speed.gameObject.SetActive(true);
            }

            if (null != accel)
            {
                accel.gameObject.SetActive(true);
            }

            if (null != crash)
            {
                crash.gameObject.SetActive(true);
            }

            if (null != boost)
            {
                boost.gameObject.SetActive(true);
            }

            SetValueTarget(speed, status.speedAbstract, max.speedAbstract);
            SetValueTarget(accel, status.accelAbstract, max.accelAbstract);
            SetValueTarget(crash, status.crashAbstract, max.crashAbstract);
            SetValueTarget(boost, status.boostAbstract, max.boostAbstract);
        }

        /// <summary>
        /// Hides the assigned bars without changing their values.
        /// </summary>
        public void Disable()
        {
            if (null != speed)
            {
                speed.gameObject.SetActive(false);
            }

            if (null != accel)
            {
                accel.gameObject.SetActive(false);
            }

            if (null != crash)
            {
                crash.gameObject.SetActive(false);
            }

            if (null != boost)
            {
                boost.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// UISlider gets max and a 0..1 fill; DCSlider receives the raw pair. Any other type fails
        /// the assertion.
        /// </summary>
        void SetValueTarget(MonoBehaviour target, int value, int max)
        {
            if (null == target)
            {
                return;
            }

            if (target is UISlider)
            {
                UISlider slider = target as UISlider;
                slider.max = max;
                // Example: value 30, max 120 gives 0.25; value 150 is clamped to 1.
                slider.value = Mathf.Clamp01((float)value / (float)max);
            }
            else if (target is DCSlider)
            {
                DCSlider slider = target as DCSlider;
                slider.Set(value, max);
            }
            else
            {
                Evaluation.ASSERT(false);
            }
        }
    }

    /// <summary>
    /// Fills the character panel from a flyweight definition or from an owned character. The owned
    /// character is reached directly or through MyAccount or OtherAccount.
    /// </summary>
    [System.Serializable]
    public class AbilityCharacter : CommonAbilityInfo
    {
        [System.Serializable]
        public class AbilityLicence
        {
            public UILabel accountName;

            public UILabel level;

            public UISprite licenceIcon;

            public UITexture characterIcon;

            public UISprite nationFlag;

            public MonoBehaviour expBar;

            public UISprite vipImage;
        }

        [System.Serializable]
        public class SpecialSkill
        {
            public UILabel skillName;

            public UILabel value;
        }

        public UILabel characterName;

        public UILabel characterProfile;

        public UILabel lbSkill1;
        public UILabel lbSkill2;

        public AbilityLicence licence;

        public AbilityBar ability;

        AssetRequest assetRequest = AssetRequest.Create();

        /// <summary>
        /// Only character and account contents are handled; any other content leaves the panel
        /// unchanged.
        /// </summary>
        public void Apply(Define.AbilityPage page, UpdateAbilityBar evt)
        {
            if (evt.contents != Define.Contents.Character
                && evt.contents != Define.Contents.CharacterList
                && evt.contents != Define.Contents.MyAccount
                && evt.contents != Define.Contents.OtherAccount)
            {
                return;
            }

            SetInstanceAbility(evt.contents, evt.iContent);

            // Hidden after every accepted update.
            if (null != licence.vipImage)
            {
                licence.vipImage.gameObject.SetActive(false);
            }
        }

        // fly weight ver.
        void SetFlywegihtInfo(RALNEZO.Content.Flyweight.Character flyweight)
        {
            // A null definition clears the panel through NullProcess.
            if (flyweight == null)
            {
                NullProcess();
                return;
            }

            string translation = flyweight.Name;
            SetText(characterName, translation);
            SetText(characterProfile, flyweight.Profile);
            // Definitions have no owned level, so level 1 is shown and stats are taken at level 1.
            SetText(licence.level, 1);

            // Shows the skills at their maximum upgrade; options without data give empty text.
            RALNEZO.Content.Flyweight.Option.Value skillInfo001st = flyweight.UpgradeFly.MaxSkill1;
            RALNEZO.Content.Flyweight.Option.Value skillInfo002nd = flyweight.UpgradeFly.MaxSkill2;

            string str001st = (null == skillInfo001st.optionFly) ? string.Empty : skillInfo001st.ToString();
            string str002nd = (null == skillInfo002nd.optionFly) ? string.Empty : skillInfo002nd.ToString();

            SetText(lbSkill1, str001st);
            SetText(lbSkill2, str002nd);

            Status localStatus = flyweight.GetStatWithoutSkill(1);
            ability.Apply(localStatus, Status.MaxCharacterStatus());
        }

        /// <summary>
        /// Flyweight content is handled first, whatever content says. Otherwise the content type
        /// picks how the instance character and nickname are found.
        /// </summary>
        void SetInstanceAbility(Define.Contents content, IContent iContent)
        {
            if (iContent is RALNEZO.Content.Flyweight.Character)
            {
                RALNEZO.Content.Flyweight.Character character = iContent as RALNEZO.Content.Flyweight.Character;
                SetFlywegihtInfo(character);
                return;
            }

            RALNEZO.Content.Instance.Character instanceCharacter = null;
            // For Character content the nickname comes from the current MyAccount, not from
            // iContent.
            if (Define.Contents.Character == content)
            {
                RALNEZO.Content.Instance.MyAccount myAccount = RALNEZO.Content.Instance.MyAccount.Inst;

                instanceCharacter = iContent as RALNEZO.Content.Instance.Character;

                if (null != myAccount)
                {
                    SetText(licence.accountName, myAccount.stock.nickName);
                }
            }
            else if (Define.Contents.MyAccount == content)
            {
                RALNEZO.Content.Instance.MyAccount myAccount = iContent as RALNEZO.Content.Instance.MyAccount;
                if (null != myAccount)
                {
                    instanceCharacter = myAccount.character;
                    SetText(licence.accountName, myAccount.stock.nickName);
                }
            }
            else if (Define.Contents.OtherAccount == content)
            {
                RALNEZO.Content.Instance.OtherAccount otherAccount = iContent as RALNEZO.Content.Instance.OtherAccount;
                if (null != otherAccount)
                {
                    instanceCharacter = otherAccount.character;
                    SetText(licence.accountName, otherAccount.stock.nickName);
                }
            }
            else
            {
                return;
            }

            // Reached with null when the account cast fails, which ViewInfo turns into
            // NullProcess.
            ViewInfo(instanceCharacter);
        }

        /// <summary>
        /// Needs both the character and its flyweight; otherwise the panel is cleared.
        /// </summary>
        void ViewInfo(RALNEZO.Content.Instance.Character character)
        {
            if (character == null)
            {
                NullProcess();
                return;
            }

            if (character.stock.flyweight == null)
            {
                NullProcess();
                return;
            }

            RALNEZO.Content.Flyweight.Character flyweight = character.stock.flyweight;

            string translation = flyweight.Name;
            int level = character.stock.level;

            SetText(characterName, translation);
            SetText(characterProfile, flyweight.Profile);
            SetText(licence.level, level);

            // Example: local exp 40 of cap 200 gives a fifth-full bar if the target is a UISlider.
            SetValueTarget(licence.expBar, (int)character.stock.localExp, (int)character.stock.localExpCap, true);

            // Skills are those of the character's current level, unlike the flyweight view, which
            // uses max skills.
            var currentLevel = flyweight.UpgradeFly.Get(level);
            
            string str001st = (null == currentLevel.skill1.optionFly) ? string.Empty : currentLevel.skill1.ToString();
            string str002nd = (null == currentLevel.skill2.optionFly) ? string.Empty : currentLevel.skill2.ToString();
            SetText(lbSkill1, str001st);
            SetText(lbSkill2, str002nd);

            ShowLicenceIcon(flyweight.Image);

            Status stat = character.GetStatWithoutSkill(level);
            ability.Apply(stat, Status.MaxCharacterStatus());
        }

        /// <summary>
        /// Example: image "Abc" loads "Raw/UITexture/Character/Small/Abc.png". The icon is set
        /// later in OnLoadTexture2D.
        /// </summary>
        void ShowLicenceIcon(string image)
        {
            if (null == licence.characterIcon)
            {
                return;
            }

            string path = string.Format("Raw/UITexture/Character/Small/{0}.png", image);
            assetRequest.LoadAsync(ABType.Raw_UITexture, path, OnLoadTexture2D);
        }

        /// <summary>
        /// A failed load logs an error and clears the icon instead of keeping the previous one.
        /// </summary>
        void OnLoadTexture2D(ref AssetRequest request)
        {
            Texture2D texture = request.Asset as Texture2D;

            if (null == texture)
            {
                Dev.Log.Error("[RALNEZO] Cannot find character icon texture...");
                SetImage(licence.characterIcon, (Texture2D)null);
                return;
            }

            SetImage(licence.characterIcon, texture);
        }

        /// <summary>
        /// Clears name, level, exp, skills and icon, and shows zeroed stats. characterProfile and
        /// accountName keep their old text.
        /// </summary>
        void NullProcess()
        {
            Status stat = new Status();
            stat.Clear();

            SetText(characterName, string.Empty);
            SetText(licence.level, string.Empty);
            SetValueTarget(licence.expBar, 0, 1, true);
            SetText(lbSkill1, string.Empty);
            SetText(lbSkill2, string.Empty);
            SetImage(licence.characterIcon, (Texture2D)null);
            ability.Apply(stat, Status.MaxCharacterStatus());

            // The icon is cleared at once, then this placeholder loads asynchronously into it.
            string path = "Raw/UITexture/Character/Small/Character_Notyet.png";
            assetRequest.LoadAsync(ABType.Raw_UITexture, path, OnLoadTexture2D);
        }
    }

    /// <summary>
    /// Routes UpdateAbilityBar events to its three sections when the event's page is this
    /// component's page.
    /// </summary>
    public class AbilityPage : MonoBehaviour, EventManager.IHandler
    {
        public Define.AbilityPage page;

        public AbilityCharacter character;

        public AbilityVehicle vehicle;

        public AbilityRank rank;

        void Awake()
        {
            // A page of None would never match a real event, so it is asserted against at load.
            Evaluation.ASSERT(Define.AbilityPage.None != page, name);
            UpdateAbilityBar.Register(this);
        }

        void OnDestroy()
        {
            UpdateAbilityBar.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            // Exact type match, so subclasses of UpdateAbilityBar are not handled.
            if (typeof(UpdateAbilityBar) == iEvent.GetType())
            {
                UpdateAbilityBar evt = iEvent as UpdateAbilityBar;
                if (evt.page != page)
                {
                    return;
                }

                // Each section filters the event itself; character and vehicle also receive the
                // page.
                character.Apply(page, evt);
                vehicle.Apply(page, evt);
                rank.Apply(evt);
            }
        }
    }

    /// <summary>
    /// Fills the four rank rows from the event's account content.
    /// </summary>
    [System.Serializable]
    public class AbilityRank : CommonAbilityInfo
    {
        public AbilityRankNode bestScore;

        public AbilityRankNode bestDistance;

        public AbilityRankNode killHuv;

        public AbilityRankNode killBoss;

        public void Apply(UpdateAbilityBar evt)
        {
            // Null when the content is not an Account; each row then shows its empty state.
            RALNEZO.Content.Instance.Account account = evt.iContent as RALNEZO.Content.Instance.Account;

            if (null != bestScore)
            {
                bestScore.Set(account, Define.RankType.Score);
            }

            if (null != bestDistance)
            {
                bestDistance.Set(account, Define.RankType.Distance);
            }

            if (null != killHuv)
            {
                killHuv.Set(account, Define.RankType.HUV);
            }

            if (null != killBoss)
            {
                killBoss.Set(account, Define.RankType.BOSS);
            }
        }
    }

    /// <summary>
    /// One rank row: nickname, level, point, rank number and medal icon.
    /// </summary>
    public class AbilityRankNode : MonoBehaviour
    {
        public UILabel lbNickName;

        public UILabel lbLevel;

        public UILabel lbRank;

        public UILabel lbPoint;

        public UISprite spIcon;

        /// <summary>
        /// Kept for comparing rows numerically; not saved by Unity serialization.
        /// </summary>
        [System.NonSerialized]
        public long rank = 0;

        /// <summary>
        /// Nickname and level are shown even when no rank data exists; only the rank fields are
        /// blanked then.
        /// </summary>
        public void Set(RALNEZO.Content.Instance.Account account, Define.RankType type)
        {
            if (null == account)
            {
                SetEmpty();
                return;
            }

            string nickName;
            int level;
            RALNEZO.Content.Instance.Rank.Stock.RankInfo info;
            bool valid = ExtractData(account, type, out nickName, out level, out info);

            SetText(lbNickName, nickName);
            SetText(lbLevel, "Lv. " + level.ToString());

            // Invalid means no rank object, an unknown type, or an account that is neither
            // MyAccount nor OtherAccount.
            if (false == valid)
            {
                SetText(lbPoint, "-");
                SetText(lbRank, string.Empty);
                SetImage(spIcon, string.Empty);
            }
            else
            {
                SetText(lbPoint, longEx.Thousand(info.point));
                SetText(lbRank, longEx.Thousand(info.rank));

                string spriteName = Utility.GetRankMedalIconName(info.rank);
                SetImage(spIcon, spriteName);
            }

            // for numerically comparison
            rank = info.rank;
        }

        /// <summary>
        /// Outputs start empty, 0 and fresh, so every early return leaves defined values; returns
        /// true only when a known rank record was copied.
        /// </summary>
        bool ExtractData(RALNEZO.Content.Instance.Account account, Define.RankType type, out string name, out int level, out RALNEZO.Content.Instance.Rank.Stock.RankInfo rankData)
        {
            name = string.Empty;
            level = 0;
            rankData = new RALNEZO.Content.Instance.Rank.Stock.RankInfo();

            RALNEZO.Content.Instance.Rank rank = null;

            if (account is RALNEZO.Content.Instance.MyAccount)
            {
                RALNEZO.Content.Instance.MyAccount myAccount = account as RALNEZO.Content.Instance.MyAccount;
                name = myAccount.stock.nickName;

                // With no character, MyAccount shows level 0.
                if (null != myAccount.character)
                {
                    level = myAccount.character.stock.level;
                }

                rank = myAccount.rank;
            }
            else if (account is RALNEZO.Content.Instance.OtherAccount)
            {
                RALNEZO.Content.Instance.OtherAccount otherAccount = account as RALNEZO.Content.Instance.OtherAccount;
                name = otherAccount.stock.nickName;
                // OtherAccount reads the character without a null check.
                level = otherAccount.character.stock.level;
                rank = otherAccount.rank;
            }

            // Unknown account types also end here, since rank is still null.
            if (null == rank)
            {
                return false;
            }

            switch (type)
            {
                case Define.RankType.Score:
                    rankData = rank.stock.score;
                    break;
                case Define.RankType.Distance:
                    rankData = rank.stock.distance;
                    break;
                case Define.RankType.HUV:
                    rankData = rank.stock.huv;
                    break;
                case Define.RankType.BOSS:
                    rankData = rank.stock.boss;
                    break;
                // Unlisted rank types give false, and rankData keeps its fresh default.
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Null labels or null text leave the label unchanged.
        /// </summary>
        void SetText(UILabel label, string text)
        {
            if (null == label || null == text)
            {
                return;
            }

            label.text = text;
        }

        void SetImage(UISprite sprite, string spriteName)
        {
            if (null == sprite)
            {
                return;
            }

            // Only the exact empty string hides the sprite; any other name enables it and resizes
            // it to its pixel size.
            if (string.Empty == spriteName)
            {
                sprite.enabled = false;
                sprite.spriteName = null;
            }
            else
            {
                sprite.enabled = true;
                sprite.spriteName = spriteName;
                sprite.MakePixelPerfect();
            }
        }

        /// <summary>
        /// Same look as the invalid case in Set, except the nickname is blank and the level shows
        /// no number.
        /// </summary>
        void SetEmpty()
        {
            SetText(lbNickName, string.Empty);
            SetText(lbLevel, "Lv. ");
            SetText(lbPoint, "-");
            SetText(lbRank, string.Empty);
            SetImage(spIcon, string.Empty);
        }
    }
}
