/*
 * Shows the progress of a stepwise data download. It listens for AssetBundleDownloadState events.
 * A NeedDownload state shows the download button. A Downloading state shows the object and stores
 * the step counts, which Update turns into the slider value, a percent label and a step counter.
 * Clicking the button sends a Start state through the same event type. The object hides itself in
 * Awake and is shown only by a Downloading event.
 */
using UnityEngine;

namespace RALNEZO {
    public class UIAssetBundleProgress : MonoBehaviour, EventManager.IHandler {
        public UISlider slSlider;
        public UILabel lbPercent;
        public UILabel lbBytes;
        public UILabel lbMessage;
        public GameObject btnDownload;

        int curStep = 0;
        float curStepProgress = 0f;
        /// <summary>
        /// 17 is only the starting total; every Downloading event replaces it.
        /// </summary>
        int totalStep = 17;

        private void Awake() {
            Evaluation.ASSERT(null != slSlider);
            Evaluation.ASSERT(null != lbPercent);
            Evaluation.ASSERT(null != lbBytes);
            Evaluation.ASSERT(null != lbMessage);
            Evaluation.ASSERT(null != btnDownload);

            #region Ready download
            // Registration is undone only in OnDestroy, not on disable, so it lasts while the
            // object is hidden.
            AssetBundleDownloadState.Register(this);
            #endregion // Ready download

            gameObject.SetActive(false);
            btnDownload.SetActive(false);
        }

        void OnDestroy() {
            AssetBundleDownloadState.Unregister(this);
        }

        #region Event
        public void OnEvent(IEvent iEvent) {
            if (iEvent is AssetBundleDownloadState) {
                var msg = iEvent as AssetBundleDownloadState;
                if (msg.action == ABManager.State.NeedDownload) {
                    // Show download button.
                    UIEventListener.Get(btnDownload).onClick += OnDownloadClicked;
                    btnDownload.SetActive(true);
                    lbMessage.text = "Game data will be downloaded.\nCheck your WIFI connection, \nand touch button blow..";
                }
                else if (msg.action == ABManager.State.Downloading) {
                    gameObject.SetActive(true);
                    totalStep = msg.totalCount;
                    // The count is stored plus one, so the counter shows steps as one-based.
                    curStep = msg.curCount + 1;
                    curStepProgress = msg.curProgress;
                }
            }
        }
        #endregion // Event
        
        void Update() {
            // Example: step 3 of 10 with 0.5 step progress gives 0.3 + 0.05 = 0.35, shown as
            // 35.0%; the result is capped at 1.
            float total = (float)curStep / totalStep;
            float progress = Mathf.Max(0f, total) + curStepProgress / totalStep;
            progress = Mathf.Min(1f, progress);

            slSlider.value = progress;
            lbPercent.text = (progress * 100f).ToString("F1") + "%";
            lbBytes.text = string.Format("{0}/{1}", curStep, totalStep);

            // Once the bar is full, the message changes to a connecting notice.
            if (0.999f < progress) {
                lbMessage.text = "Connecting...";
            }
        }

        void OnDownloadClicked(GameObject go) {
            lbMessage.text = "Downloading game data...";
            btnDownload.SetActive(false);
            
            // The shared state instance is reused to send the Start request.
            var temp = AssetBundleDownloadState.Instance();
            temp.action = ABManager.State.Start;
            temp.Execute();
        }
    }
}
