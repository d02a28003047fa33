/*
 * Shows a tutorial NPC speech box that types its text out one character at a time over a portrait
 * loaded on demand. Open moves the box under the caller's root and requests the portrait. It
 * splits the text into lines, then shows the panel above the caller's depth and pauses
 * TutorialManager. While isTouch is set, Update reveals the current line and stops at its end
 * until isTouch is set again. Hide resets the typing position, returns the box to the lobby or
 * tutorial parent and unpauses TutorialManager. A DisableTutorialMask event with the matching ID
 * closes the box, and the skip button reports the step as executed.
 */
using RALNEZO.Content.Flyweight;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace RALNEZO
{
    public class NPCDialog : MonoBehaviour, EventManager.IHandler
    {
        #region private variable

        public UILabel dialog;
        public GameObject skip;

        /// <summary>
        /// Portrait widget, found on the child named NPC in Start, so it is null during Awake.
        /// </summary>
        private UITexture npcTexture;
        private UIPanel panel;
        private TweenAlpha tweenAlpha;

        /// <summary>
        /// Index into lines of the line being typed; it moves on only after the whole line has been
        /// revealed.
        /// </summary>
        private int lineIndex;
        /// <summary>
        /// Number of characters of the current line already shown in the label.
        /// </summary>
        private int offset;
        /// <summary>
        /// RealTime.time at or after which the next character may appear; 0 lets a character appear
        /// on the next frame.
        /// </summary>
        private float nextChar;
        /// <summary>
        /// True while a line is being typed; Open sets it and Update clears it at the end of each
        /// line.
        /// </summary>
        private bool isTouch;

        /// <summary>
        /// Tutorial ID of the open dialog, matched against DisableTutorialMask events and sent by
        /// Skip.
        /// </summary>
        private string ID = string.Empty;
        private string npcID = string.Empty;
        private List<string> lines = new List<string>();

        private AssetRequest assetRequest = AssetRequest.Create();

        #endregion

        /// <summary>
        /// Single live instance, set in Awake and cleared in OnDestroy; tutorial actions open the
        /// dialog through it.
        /// </summary>
        public static NPCDialog Inst = null;
        #region private function

        /// <summary>
        /// Only detaches the texture from the widget; no Destroy call is made on the texture
        /// itself.
        /// </summary>
        private void DestroyTexture()
        {
            if (null != npcTexture && null != npcTexture.mainTexture)
            {
                npcTexture.mainTexture = null;
            }
        }

        public bool IsShow { get { return this.gameObject.activeSelf; } }

        #endregion

        void Awake()
        {
            Evaluation.ASSERT(null == Inst);
            NPCDialog.Inst = this;
            
            panel = GetComponent<UIPanel>();
            Evaluation.ASSERT(panel);

            tweenAlpha = GetComponent<TweenAlpha>();
            Evaluation.ASSERT(tweenAlpha);

            Evaluation.ASSERT(dialog);
            dialog.text = string.Empty;

            DestroyTexture();

            UIEventListener.Get(skip).onClick += Skip;
            DisableTutorialMask.Register(this);
        }

        void Start()
        {
            // Found here and before Hide, because Hide sets the portrait alpha.
            npcTexture = this.transform.FindChild("NPC").gameObject.GetComponent<UITexture>();
            Hide();
        }

        void OnDestroy()
        {
            // Unhooks the button and the handler, then cancels any pending portrait load so its
            // callback does not run against the cleared fields.
            UIEventListener.Get(skip).onClick -= Skip;
            DisableTutorialMask.Unregister(this);
            
            NPCDialog.Inst = null;
            dialog = null;
            DestroyTexture();
            npcTexture = null;
            skip = null;
            ID = null;
			panel = null;
			tweenAlpha = null;
			lines.Clear();
			lines = null;
            assetRequest.Cancel();
        }

        void Update()
        {
            // Debug switch: pushes lineIndex past the last line every frame and types nothing.
            if (BinaryProperty.debugVars.ContainsKey("DisableTutorialTalk"))
            {
                this.lineIndex = lines.Count;
                return;
            }

            if (false == isTouch || 0 == lines.Count)
            {
                return;
            }

            if (offset < lines[lineIndex].Length)
            {
                if (nextChar <= RealTime.time)
                {
                    string currentLine = lines[lineIndex];
                    // Thirty characters per second, so each character normally waits 1/30, about
                    // 0.033 s.
                    int cps = Mathf.Max(1, 30);
                    float delta = 1f / cps;

                    char ch = currentLine[offset];
                    // The delay follows the character being revealed, so after a period, line
                    // break, exclamation or question mark the text holds three times as long, 0.1
                    // s.
                    if (ch == '.' || ch == '\n' || ch == '!' || ch == '?')
                    {
                        delta *= 3;
                    }

                    nextChar = RealTime.time + delta;
                    // Pre-increment: with offset 4 the label shows the first five characters and
                    // offset becomes 5.
                    dialog.text = currentLine.Substring(0, ++offset);
                }
            }
            else
            {
                // Line done: step to the next line and stop typing until isTouch is set again.
                ++lineIndex;
                offset = 0;
                nextChar = 0f;
                isTouch = false;
            }
        }

        public void OnEvent(IEvent iEvent)
        {
            // Exact type comparison, so subclasses of DisableTutorialMask are ignored.
            if (typeof(DisableTutorialMask) != iEvent.GetType())
                return;

            DisableTutorialMask disableTutorial = iEvent as DisableTutorialMask;
            if (!disableTutorial.ID.Equals(ID))
                return;
            
            Close();
        }
		
        /// <summary>
        /// An empty npcImage skips the portrait load. ID and npcID are stored before SwitchNPC
        /// runs, and Extract fills lines before isTouch starts typing.
        /// </summary>
        public void Open(string _ID, string npcImage, string text, int depth, Transform root)
        {
			transform.parent = root;
			transform.localPosition = Vector3.zero;
            ID = _ID;
            npcID = npcImage;
            SwitchNPC(); //force

            Extract(text);
            Show(depth);
            isTouch = true;
        }
        public void Close()
        {
            // Returns early when already hidden, so TutorialManager is not unpaused a second time.
            if (!gameObject.activeSelf)
                return;

            Hide();
        }

        private void Show(int Depth)
        {
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
            // One above the caller's depth, so the box draws over the panel that opened it.
            panel.depth = Depth + 1;

            gameObject.SetActive(true);

            SwitchNPC();

            if (null != TutorialManager.Inst)
            {
                TutorialManager.Inst.Pause(true);
            }
        }
        private void Hide()
        {
            // Negative depth places the hidden panel below the others.
            panel.depth = -5;
            DestroyTexture();
            gameObject.SetActive(false);
            // Goes under the lobby panel's parent, or under the tutorial manager's parent when no
            // lobby panel exists.
            transform.parent = (null == DCPanel.lobbyMain) ? TutorialManager.Inst.transform.parent : DCPanel.lobbyMain.transform.parent;
            this.transform.localPosition = Vector3.zero;

            // Resets the typing state; lines keeps its contents until the next non-empty Extract.
            ID = string.Empty;
            dialog.text = string.Empty;
            lineIndex = 0;
            offset = 0;
            nextChar = 0f;
            isTouch = false;
            npcTexture.alpha = 0f;

            if (null != TutorialManager.Inst)
            {
                TutorialManager.Inst.Pause(false);
            }
        }

        #region Util Member function

        /// <summary>
        /// Null or empty text returns without touching lines or lineIndex.
        /// </summary>
        private void Extract(string text)
        {
            if (null == text || string.Empty == text)
                return;

            StringBuilder charBuilder = new StringBuilder(text);
            charBuilder.Replace("<UserId>", Content.Instance.MyAccount.Inst.stock.nickName);

            string[] separators = new string[] { "<br>" };

            string tempStr = charBuilder.ToString();
            lines.Clear();
            // Splits on <br> and drops empty pieces: "Hi <UserId>!<br><br>Go" with nickname Ann
            // gives ["Hi Ann!", "Go"].
            lines.AddRange(tempStr.Split(separators, System.StringSplitOptions.RemoveEmptyEntries));
            lineIndex = 0;
        }

        /// <summary>
        /// A click after the last line ends the step through Skip; before that it resumes typing.
        /// </summary>
        private void OnClick()
        {
            if (lines.Count <= lineIndex)
            {
                Skip(null);
            }
            else
            {
                isTouch = true;
            }
        }

        /// <summary>
        /// Wired to the skip button in Awake; it reports the open tutorial ID as executed however
        /// much text has been shown.
        /// </summary>
        public void Skip(GameObject go)
        {
            ExecutedTutorial executed = ExecutedTutorial.Instance();
            executed.ID = this.ID;
            executed.Execute();
        }

        private void SwitchNPC()
        {
            if (string.IsNullOrEmpty(npcID)) return;

            string fileName = string.Format("Raw/UITexture/Character/{0}.png", npcID);
            assetRequest.LoadAsync(ABType.Raw_UITexture, fileName, LoadNpcTexture);
        }

        /// <summary>
        /// Load callback: a missing request or asset logs a warning and leaves the current portrait
        /// and alpha as they are.
        /// </summary>
        private void LoadNpcTexture(ref AssetRequest request)
        {
            if (null == request || null == request.Asset)
            {
                Dev.Log.Warning("Cannot find NPC texture...");
                return;
            }

            DestroyTexture();

            var temp = request.Asset as Texture2D;
            npcTexture.mainTexture = temp;
            npcTexture.alpha = 1f;
        }

        #endregion


    }
}
