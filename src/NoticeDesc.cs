/*
 * Shows the title and text of one selected notice, plus a detail button that opens the notice URL
 * when it has one. The notice bag is copied into noticeList in Awake and again after each
 * successful NoticePageRes. NoticeEvent button events choose which index is shown, starting from
 * index 0 in Start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
    public class NoticeDesc : MonoBehaviour, EventManager.IHandler
    {
        public	UILabel		title;
        public	UILabel		text;
        public	GameObject	detailView;

        private List<UnityEngine.GameObject> prefabCar;
        private List<UnityEngine.GameObject> prefabItem;
        private List<RALNEZO.Content.Instance.Notice> noticeList;
        /// <summary>
        /// Index of the shown notice. It is set only when a valid page is chosen, so it stays 0
        /// until then.
        /// </summary>
        private int currentNotice;
        private int rewardPoolSize = 5;

        void Awake()
        {
            NoticeEvent.Register(this);
            NoticePageRes.Register(this);
            // The list is built here so that SetNoticePage(0) in Start has data to read.
            GetNoticeInfo();
            UIEventListener.Get(detailView).onClick += OnClickDetailView;
            prefabCar = new List<GameObject>();
            prefabItem = new List<GameObject>();
        }
        
        void Start()
        {
            Evaluation.ASSERT(title);
            Evaluation.ASSERT(text);
            Evaluation.ASSERT(detailView);
            SetNoticePage(0);
        }

        void OnDestroy()
        {
            NoticeEvent.Unregister(this);
            NoticePageRes.Unregister(this);
            UIEventListener.Get(detailView).onClick -= OnClickDetailView;
            if (prefabCar != null)
            {
                prefabCar.Clear();
                prefabCar = null;
            }
            if (prefabItem != null)
            {
                prefabItem.Clear();
                prefabItem = null;
            }
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is NoticeEvent)
            {
                NoticeEvent realEvent = iEvent as NoticeEvent;
                if (realEvent.action == Define.NoticeEventAction.Button)
                {
                    SetNoticePage(realEvent.buttonNum);
                }
            }
            else if (iEvent is NoticePageRes)
            {
                NoticePageRes realEvent = iEvent as NoticePageRes;
                if (realEvent.errorcode != 0)
                    return;

                // Rebuilding the list leaves the shown text as it was; a new page appears only on
                // the next button event.
                if (noticeList != null)
                {
                    noticeList.Clear();
                    noticeList = null;
                }
                GetNoticeInfo();
            }
        }

        private void OnClickDetailView(GameObject go)
        {
            // Keeps a stale index from failing after the list is rebuilt shorter.
            if (currentNotice < 0 || currentNotice >= noticeList.Count)
                return;

            string url = noticeList[currentNotice].stock.url;
            if (string.IsNullOrEmpty(url))
                return;

            Application.OpenURL(url);
        }

        private void GetNoticeInfo()
        {
            noticeList = new List<RALNEZO.Content.Instance.Notice>();
            foreach (RALNEZO.Content.Instance.Notice i in RALNEZO.Content.Instance.Bag.Notice.Inst)
            {
                noticeList.Add(i);
            }
        }

        private void SetNoticePage(int noticeNum)
        {
            // Any out-of-range index, including every index on an empty list, blanks the title and
            // text and hides the detail button. In that case currentNotice keeps its previous
            // value. For example, index 7 on a 3-notice list blanks the view.
            if (noticeNum < 0 || noticeNum >= noticeList.Count)
            {
                title.text = string.Empty;
                text.text = string.Empty;
                detailView.SetActive(false);
                return;
            }

            currentNotice = noticeNum;
            RALNEZO.Content.Instance.Notice.Stock notice = noticeList[currentNotice].stock;
            title.text = notice.title;
            text.text = notice.text;

            if (null != detailView)
            {
                string url = notice.url;
                // The detail button is shown only for notices with a non-empty URL.
                detailView.SetActive(!string.IsNullOrEmpty(url));
            }
        }
    }
}
