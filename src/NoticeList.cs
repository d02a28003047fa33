/*
 * Shows notice titles five per page, with five slot buttons, previous and next arrows, and a
 * "page/max" label. Page n shows indexes (n-1)*5 to (n-1)*5+4, and slots past the end are hidden.
 * Clicking a slot highlights it, remembers the page it was clicked on and sends a NoticeEvent with
 * the absolute notice index, which NoticeDesc uses to choose what to show. The list is copied from
 * the notice bag in Start and after each successful NoticePageRes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
    public class NoticeList : MonoBehaviour, EventManager.IHandler
    {
        public UnityEngine.GameObject listBtn1;
        public UnityEngine.GameObject listBtn2;
        public UnityEngine.GameObject listBtn3;
        public UnityEngine.GameObject listBtn4;
        public UnityEngine.GameObject listBtn5;
        public UnityEngine.GameObject leftBtn;
        public UnityEngine.GameObject rightBtn;
        public UILabel listPageNum;

        private List<RALNEZO.Content.Instance.Notice> noticeList;
        /// <summary>
        /// Current page, counted from 1.
        /// </summary>
        private int nowPage;
        /// <summary>
        /// Number of pages, computed as the ceiling of count / 5. It stays 0 until a non-empty list
        /// is loaded.
        /// </summary>
        private int maxPage;
        /// <summary>
        /// Page on which the highlighted slot was clicked. The highlight is shown again only when
        /// nowPage equals this page.
        /// </summary>
        private int btnPage;
        /// <summary>
        /// Highlighted slot, from 1 to 5.
        /// </summary>
        private int btnNum;

        private UILabel btn1Label;
        private UILabel btn2Label;
        private UILabel btn3Label;
        private UILabel btn4Label;
        private UILabel btn5Label;

        private UISprite btn1Color;
        private UISprite btn2Color;
        private UISprite btn3Color;
        private UISprite btn4Color;
        private UISprite btn5Color;

        void Start()
        {
            NoticePageRes.Register(this);
            Evaluation.ASSERT(listBtn1);
            Evaluation.ASSERT(listBtn2);
            Evaluation.ASSERT(listBtn3);
            Evaluation.ASSERT(listBtn4);
            Evaluation.ASSERT(listBtn5);
            Evaluation.ASSERT(leftBtn);
            Evaluation.ASSERT(rightBtn);
            Evaluation.ASSERT(listPageNum);
            UIEventListener.Get(leftBtn).onClick += LeftButton;
            UIEventListener.Get(rightBtn).onClick += RightButton;
            UIEventListener.Get(listBtn1).onClick += ListButton1;
            UIEventListener.Get(listBtn2).onClick += ListButton2;
            UIEventListener.Get(listBtn3).onClick += ListButton3;
            UIEventListener.Get(listBtn4).onClick += ListButton4;
            UIEventListener.Get(listBtn5).onClick += ListButton5;
            btn1Label = listBtn1.GetComponent<RALNEZO.NoticeButtonChild>().label;
            btn2Label = listBtn2.GetComponent<RALNEZO.NoticeButtonChild>().label;
            btn3Label = listBtn3.GetComponent<RALNEZO.NoticeButtonChild>().label;
            btn4Label = listBtn4.GetComponent<RALNEZO.NoticeButtonChild>().label;
            btn5Label = listBtn5.GetComponent<RALNEZO.NoticeButtonChild>().label;
            btn1Color = listBtn1.GetComponent<UISprite>();
            btn2Color = listBtn2.GetComponent<UISprite>();
            btn3Color = listBtn3.GetComponent<UISprite>();
            btn4Color = listBtn4.GetComponent<UISprite>();
            btn5Color = listBtn5.GetComponent<UISprite>();
            // btnPage stays 0 until a slot is clicked, so this first highlight is cleared by the
            // first page change.
            btnNum = 1;
            SetButtonColor(btnNum);
            GetNoticeInfo();
        }

        void OnDestroy()
        {
            NoticePageRes.Unregister(this);
            UIEventListener.Get(leftBtn).onClick -= LeftButton;
            UIEventListener.Get(rightBtn).onClick -= RightButton;
            UIEventListener.Get(listBtn1).onClick -= ListButton1;
            UIEventListener.Get(listBtn2).onClick -= ListButton2;
            UIEventListener.Get(listBtn3).onClick -= ListButton3;
            UIEventListener.Get(listBtn4).onClick -= ListButton4;
            UIEventListener.Get(listBtn5).onClick -= ListButton5;
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is NoticePageRes)
            {
                NoticePageRes realEvent = iEvent as NoticePageRes;
                if (realEvent.errorcode != 0)
                    return;

                if (noticeList != null)
                {
                    noticeList.Clear();
                    noticeList = null;
                }
                GetNoticeInfo();
            }
        }

        private void GetNoticeInfo()
        {
            noticeList = new List<RALNEZO.Content.Instance.Notice>();
            foreach (RALNEZO.Content.Instance.Notice notice in RALNEZO.Content.Instance.Bag.Notice.Inst)
            {
                noticeList.Add(notice);
            }

            // An empty list returns here and leaves the page fields, the label and the buttons as
            // they were.
            if (0 == noticeList.Count)
                return;

            nowPage = 1;
            // For example, 12 notices give ceil(2.4) = 3 pages. The third page shows indexes 10
            // and 11 and hides three slots.
            maxPage = Mathf.CeilToInt(noticeList.Count / 5.0f);
            listPageNum.text = string.Format("{0}/{1}", nowPage, maxPage);
            SetButtonName();
        }

        private void SetButtonName()
        {
            // First index of the page. Each SetButton call advances i by ref, so the five slots
            // get consecutive indexes.
            int i = (nowPage - 1) * 5;
            SetButton(ref i, btn1Label, listBtn1);
            SetButton(ref i, btn2Label, listBtn2);
            SetButton(ref i, btn3Label, listBtn3);
            SetButton(ref i, btn4Label, listBtn4);
            SetButton(ref i, btn5Label, listBtn5);
        }

        private void SetButton(ref int array, UILabel btnLabel, UnityEngine.GameObject btn)
        {
            int arrayNum = 0;
            bool flag = true;
            flag = array < noticeList.Count ? true : false;
            // Slots past the end of the list borrow notice 0 for their title and are then hidden;
            // with an empty list the button is only hidden.
            arrayNum = flag ? array : arrayNum;
            if (0 == noticeList.Count)
                btn.SetActive(false);
            else
                SetButton(btnLabel, btn, noticeList[arrayNum], flag);
            // The index advances even for hidden slots, so slot k on page n always maps to
            // (n-1)*5+k-1.
            ++array;
        }

        private void SetButton(UILabel btnLabel, UnityEngine.GameObject btn, RALNEZO.Content.Instance.Notice notice, bool isActive)
        {
            // The label is written before the button is hidden, so a hidden slot still holds a
            // title.
            btnLabel.text = notice.stock.title;
            btn.SetActive(isActive);
        }

        private void LeftButton(UnityEngine.GameObject go)
        {
            // Clamped at page 1. Pressing on page 1 still rewrites the label and the buttons.
            --nowPage;
            nowPage = (nowPage < 1) ? 1 : nowPage;
            if (nowPage == btnPage)
            {
                SetButtonColor(btnNum);
            }
            else
            {
                SetButtonColor(0);
            }
            listPageNum.text = string.Format("{0}/{1}", nowPage, maxPage);
            SetButtonName();
        }

        private void RightButton(UnityEngine.GameObject go)
        {
            ++nowPage;
            // Clamped at maxPage. On a never-filled list maxPage is 0, so the page becomes 0 and
            // every slot is hidden.
            nowPage = (maxPage < nowPage) ? maxPage : nowPage;
            if (nowPage == btnPage)
            {
                SetButtonColor(btnNum);
            }
            else
            {
                SetButtonColor(0);
            }
            listPageNum.text = string.Format("{0}/{1}", nowPage, maxPage);
            SetButtonName();
        }

        private void ListButton1(UnityEngine.GameObject go)
        {
            btnNum = 1;
            btnPage = nowPage;
            SetButtonColor(btnNum);
            // Absolute notice index; for example, the first slot on page 3 sends 10.
            OnClickButtonEvent((nowPage - 1) * 5 + 0);
        }

        private void ListButton2(UnityEngine.GameObject go)
        {
            btnNum = 2;
            btnPage = nowPage;
            SetButtonColor(btnNum);
            OnClickButtonEvent((nowPage - 1) * 5 + 1);
        }

        private void ListButton3(UnityEngine.GameObject go)
        {
            btnNum = 3;
            btnPage = nowPage;
            SetButtonColor(btnNum);
            OnClickButtonEvent((nowPage - 1) * 5 + 2);
        }

        private void ListButton4(UnityEngine.GameObject go)
        {
            btnNum = 4;
            btnPage = nowPage;
            SetButtonColor(btnNum);
            OnClickButtonEvent((nowPage - 1) * 5 + 3);
        }

        private void ListButton5(UnityEngine.GameObject go)
        {
            btnNum = 5;
            btnPage = nowPage;
            SetButtonColor(btnNum);
            OnClickButtonEvent((nowPage - 1) * 5 + 4);
        }

        private void SetButtonColor(int btnNum)
        {
            // Only the slot whose number matches uses the "over" sprite. 0 or any value outside
            // 1-5 clears every highlight.
            btn1Color.spriteName = (btnNum == 1) ? "02List_Btnover" : "02List_Btn";
            btn2Color.spriteName = (btnNum == 2) ? "02List_Btnover" : "02List_Btn";
            btn3Color.spriteName = (btnNum == 3) ? "02List_Btnover" : "02List_Btn";
            btn4Color.spriteName = (btnNum == 4) ? "02List_Btnover" : "02List_Btn";
            btn5Color.spriteName = (btnNum == 5) ? "02List_Btnover" : "02List_Btn";
        }

        private void OnClickButtonEvent(int buttonNum)
        {
            NoticeEvent evt = NoticeEvent.Instance();
            evt.action = Define.NoticeEventAction.Button;
            evt.buttonNum = buttonNum;
            evt.Execute();
        }
    }
}
