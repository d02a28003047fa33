/*
 * Holds small MonoBehaviours for the in-game pause menu and its option window. Most of them turn a
 * click or a Start call into an event object that is taken from Instance(), filled in and then
 * Execute()d. PauseMenu listens for PauseGame and is active only while the last action was Open,
 * so any button that sends Close hides it. ClickOptionButton and ClickBackButton switch between
 * the pause menu and the option window, and both rely on OptionWindow.menuWin being assigned.
 * QualityButton raises a QualityUI event and, when it is a toggle, flips the active state of its
 * children.
 */
using System;
using RALNEZO;
using UnityEngine;

namespace RALNEZO
{
    #region NOTIFY_READY

    public class NotifyPanelReady : MonoBehaviour
    {
        public Panel panelType;

        void Start()
        {
            // On its first active frame, this announces that the panel named by panelType is
            // ready.
            PanelReady evt = PanelReady.Instance();
            evt.panel = panelType;
            evt.Execute();
        }
    }

    #endregion NOTIFY_READY

    #region GPP MISC

    public class OpenURLButton : MonoBehaviour
    {
        public string url;

        public void OnClick()
        {
            // A null or empty url makes the click do nothing.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            Application.OpenURL(url);
        }
    }

    public class ClickBackButton : MonoBehaviour
    {
        private OptionWindow optionWin;

        void Start()
        {
            // Only the direct parent is searched, so this button must be a child of the
            // OptionWindow object.
            Transform transform = base.transform.parent;
            optionWin = transform.GetComponent<OptionWindow>();
        }

        void OnDestroy()
        {
            optionWin = null;
        }

        public void OnClick()
        {
            // The pause menu is shown before the option window is hidden, which is the reverse of
            // ClickOptionButton.
            GameObject gObj = optionWin.menuWin.gameObject;
            Evaluation.ASSERT(gObj);
            gObj.SetActive(true);

            gObj = optionWin.gameObject;
            gObj.SetActive(false);
        }
    }

    public class OptionWindow : MonoBehaviour
    {
        public PauseMenu menuWin;

        void OnDestroy()
        {
            if (null != menuWin)
            {
                menuWin = null;
            }
        }
    }

    #endregion GPP MISC

    #region GPP PAUSE MENU

    public class AbortGameButton : MonoBehaviour
    {
        void OnEnable()
        {
            // While a tutorial is enabled, the button is made unclickable by disabling its
            // collider and is dimmed to 0.7 alpha. Nothing here restores either one.
            if (null != TutorialManager.Inst && TutorialManager.Inst.IsEnable == true)
            {
                // 튜토리얼 중일 경우엔
                BoxCollider bColl = this.gameObject.GetComponent<BoxCollider>();
                if (null != bColl)
                {
                    bColl.enabled = false;
                }

                UIRect sprite = this.gameObject.GetComponent<UIRect>();
                if ( null != sprite )
                {
                    sprite.alpha = 0.7f;
                }
            }
        }

        public void OnClick()
        {
            // Abort runs only when the player confirms; the cancel callback does nothing.
            MessageBox.Open("DC_Mobile", "All progress will be lost..", "Finish Game", "Cancel", Abort, () => { }, MessageBox.Type.Message);
        }

        private void Abort()
        {
            // The game record is cleared before EndGame is raised with abort set.
            Singleton<GameRecord>.Inst.Clear();

            EndGame evt = EndGame.Instance();
            evt.abort = true;
            evt.Execute();

            // The whole hierarchy this button belongs to is hidden before returning to the lobby.
            transform.root.gameObject.SetActive(false);
            GoToLobby.EXECUTE();
        }
    }

    /// <summary>
    /// Opens the option window from the pause menu; the mirror of ClickBackButton.
    /// </summary>
    public class ClickOptionButton : MonoBehaviour
    {
        /// <summary>
        /// Assigned in the inspector, since Start does not look it up.
        /// </summary>
        public OptionWindow optionWin;

        void Start()
        {
        }

        void OnDestroy()
        {
            optionWin = null;
        }

        public void OnClick()
        {
            // The option window is shown before the pause menu is hidden.
            GameObject gObj = optionWin.gameObject;
            Evaluation.ASSERT(gObj);
            gObj.SetActive(true);

            // menuWin must be assigned on the OptionWindow for the pause menu to be hidden.
            gObj = optionWin.menuWin.gameObject;
            gObj.SetActive(false);
        }
    }

    public class ClickRestartButton : MonoBehaviour
    {
        public void OnClick()
        {
            bool pause = false;
            // pause is true only when a tutorial exists, is enabled and is itself paused. The
            // Close event then carries that state rather than always false.
            if (null != TutorialManager.Inst && TutorialManager.Inst.IsEnable == true && true == TutorialManager.Inst.IsPause)
            {
                pause = true;
            }

            PauseGame evt = PauseGame.Instance();
            evt.pauseType = Define.PauseAction.Close;
            evt.manual = false;
            evt.pause = pause;
            evt.Execute();
        }
    }

    public class FinishGameButton : MonoBehaviour
    {
        public void OnClick()
        {
            // Closes the menu with pause false, returns to the lobby, and then hides this button.
            PauseGame evt = PauseGame.Instance();
            evt.pauseType = Define.PauseAction.Close;
            evt.pause = false;
            evt.Execute();

            GoToLobby.EXECUTE();
            gameObject.SetActive(false);
        }
    }

    public class LogoutButton : MonoBehaviour
    {
        void OnClick()
        {
            // The message text is the localized entry for this key.
            Content.Instance.Localize dialog_msg = Content.Flyweight.Localize.POOL.Create("log_out_and_will_be_quit_app");
            MessageBox.Open("Warning", dialog_msg.ToString(),
                OnYes, () => { }, MessageBox.Type.Warning);
        }
        private void OnYes()
        {

            // Confirming does anything only when the Android manager exists: it closes through
            // CloseUCB, reports the logout, and then quits.
            if (null != Android.AndroidManager.INST)
            {
                Android.AndroidManager.INST.CloseUCB();
                GPManager.OnLogedOut();
                Application.Quit();
            }
        }
    }

    public class PauseMenu : MonoBehaviour, EventManager.IHandler
    {
        public void Awake()
        {
            // Subscribed for the object's whole lifetime rather than only while enabled. Show
            // deactivates this object, and it must still receive the Open event to come back.
            PauseGame.Register(this); ;
        }

        public void OnDestroy()
        {
            PauseGame.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is PauseGame)
            {
                PauseGame evt = iEvent as PauseGame;
                // Any action other than Open, such as Close, hides the menu.
                Show(evt.pauseType == Define.PauseAction.Open);
            }
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }
    }

#endregion GPP PAUSE MENU

#region GPP QUALITY_OPTION

    public class QualityButton : MonoBehaviour
    {
        public bool toggleBtn;
        public bool incBtn;
        public bool decBtn;
        #region MONOBEHAVIOUR_METHODS

        void Start()
        {
            // A toggle button flips its children once at start, so a child that begins active
            // starts hidden and the reverse.
            Toggle();
        }

        #endregion MONOBEHAVIOUR_METHODS

        public void OnClick()
        {
            QualityUI evt = QualityUI.Instance();
            // The three inspector flags are copied as they are, and more than one of them may be
            // true.
            evt.toggle = toggleBtn;
            evt.increase = incBtn;
            evt.decrease = decBtn;
            evt.Execute();

            Toggle();
        }

        void Toggle()
        {
            if (toggleBtn == false)
            {
                return;
            }

            // The loop variable hides the component's transform property. Only direct children are
            // visited, and each child's active state is inverted.
            foreach (Transform transform in transform)
            {
                transform.gameObject.SetActive(!transform.gameObject.activeSelf);
            }
        }
    }

#endregion GPP QUALITY_OPTION
}
