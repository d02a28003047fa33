/*
 * Displays one mission row: name, progress bar and label, clear mark, reward button, and one
 * reward icon per gift. A widget holds a group of same-type missions keyed by end value. Refresh
 * shows as curMission the first mission in enumeration order that is not both cleared and
 * rewarded. Claiming a reward asks for confirmation, sends a RewardMainMissionReq, and marks the
 * local mission as rewarded. Sorter orders rows for the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO {
public class MissionWidget : MonoBehaviour {
    /// <summary>
    /// One reward slot; SetActive toggles the parent of rewardText, so the label and sprite are
    /// expected to sit under that parent.
    /// </summary>
    [Serializable]
    public class Icon {
        public UISprite rewardIcon;
        public UILabel rewardText;
        
        public void Verify() {
            Evaluation.ASSERT(rewardIcon);
            Evaluation.ASSERT(rewardText);
        }
        
        public void Dispose() {
            rewardIcon = null;
            rewardText = null;
        }

        public void SetActive(bool active) {
            rewardText.transform.parent.gameObject.SetActive(active);
        }
    }

    public UILabel missionName;
    public UISlider progressBar;
    public UILabel progressLabel;
    public UISprite clearMark;
    public UISprite rewardButton;
    public Icon[] icons;

    /// <summary>
    /// The mission type this widget accepts; Add compares every incoming mission against it.
    /// </summary>
    String missionType = String.Empty;
    /// <summary>
    /// Maps each grouped mission's endValue to its ID; a second mission of the same type with an
    /// equal endValue is dropped.
    /// </summary>
    Dictionary<int, String> group = new Dictionary<int, String>();

    public Content.Instance.Mission curMission;
    
#region Awake/OnDestroy
    void Awake() {
        Evaluation.ASSERT(missionName);
        Evaluation.ASSERT(progressBar);
        Evaluation.ASSERT(progressLabel);
        Evaluation.ASSERT(clearMark);
        Evaluation.ASSERT(rewardButton);
        
        foreach (var icon in icons) {
            icon.Verify();
        }

        UIEventListener.Get(rewardButton.gameObject).onClick += ClickReward;
    }
    void OnDestroy() {
        UIEventListener.Get(rewardButton.gameObject).onClick -= ClickReward;
        curMission = null;
        missionName = null;
        progressBar = null;
        rewardButton = null;

        foreach (var icon in icons) {
            icon.Dispose();
        }
        icons = null;
    }
#endregion // Awake
    
    public void Open(Content.Instance.Mission mission) {
        // The type comes from the first mission opened; later Open calls change it only while the
        // group is empty or no mission is selected.
        if (0 == group.Count || null == curMission) {
            missionType = mission.Type;
        }

        Add(mission);
    }
    public void Add(Content.Instance.Mission mission) {
        Content.Instance.Mission.Stock stock = mission.stock;
        if (0 != missionType.CompareTo(mission.Type)) {
            return;
        }
        
		String found = String.Empty;
        if (group.TryGetValue(stock.endValue, out found)) {
            return;
        }
        found = mission.stock.ID;
        group.Add(stock.endValue, found);

        // Only an addition made while no mission is selected triggers Refresh directly, which
        // selects curMission; later additions wait for the owner's next Refresh.
        if (null == curMission) {
            Refresh();
        }
    }
    public void Refresh() {
        foreach (var pair in group) {
            // Each pass overwrites curMission, so if every grouped mission is cleared and
            // rewarded, the last one in enumeration order stays selected and is shown as finished.
            curMission = Content.Instance.Bag.Mission.Inst.Get(pair.Value);
            
            if (curMission.stock.isClear && curMission.stock.isGetReward) {
                // 다음 미션으로.
                continue;
            }
            break;
        }
        
        Content.Instance.Mission.Stock stock = curMission.stock;
        // For curValue 3 and endValue 5 the ratio is 0.6; at 7 of 5 the bar is capped at 1, while
        // the label still reads 7/5.
        float value = (float)stock.curValue / (float)stock.endValue;
        
        missionName.text = stock.flyweight.Name;
        progressBar.value = UnityEngine.Mathf.Min(1.0f, value);
        progressLabel.text = String.Format("{0}/{1}", stock.curValue, stock.endValue);
        
        clearMark.gameObject.SetActive(stock.isClear);

        // Only missions with dayID 0 get a usable reward button, whose color, hover color,
        // collider and scale tween follow the clear state; it disappears once the reward is taken,
        // and daily rows always hide it.
        if (curMission.stock.dayID == 0) {
            rewardButton.color = stock.isClear ? Color.white : Color.gray;
            rewardButton.gameObject.GetComponent<UIButton>().defaultColor = rewardButton.color;
            
            GameObject rewardButtonGO = rewardButton.gameObject; 
            rewardButtonGO.collider.enabled = stock.isClear;

            TweenScale tween = rewardButton.gameObject.GetComponent<TweenScale>();
            tween.enabled = stock.isClear;

            rewardButtonGO.SetActive(!stock.isGetReward);
        } else {
            rewardButton.gameObject.SetActive(false);
        }

        UpdateIcon();
    }

    // 출력되는 보상을 표시한다.
    void UpdateIcon() {
        if (null == curMission) {
            return;
        }

        Content.Flyweight.Mission mission = curMission.stock.flyweight;

        // 표시되는 보상 제거.
        foreach (var icon in icons) {
            icon.SetActive(false);
        }
        
        // Each gift fills the slot at the same index, so icons must have at least as many entries
        // as Gifts.
        for (int i = 0; i < mission.Gifts.Count; ++i) {
            Icon icon = icons[i];
            icon.SetActive(true);

            Gift gift = mission.Gifts[i];
            switch (gift.content) {
            case Define.Contents.Mito:
                icon.rewardText.text = "x" + gift.value.Thousand();
                icon.rewardIcon.spriteName = "02BigIcon_Mito";
                break;

            case Define.Contents.Cash:
                icon.rewardText.text = "x" + gift.value.Thousand();
                icon.rewardIcon.spriteName = "01BigIcon_Cash";
                break;

            case Define.Contents.Stamina:
                icon.rewardText.text = "x" + gift.value.Thousand();
                icon.rewardIcon.spriteName = "03BigIcon_Life";
                break;

            case Define.Contents.Item:
                // Item gifts use the item's ID as the sprite name and show no count.
                Content.Flyweight.Item item = gift.iContent as Content.Flyweight.Item;
                icon.rewardText.text = String.Empty;
                icon.rewardIcon.spriteName = item.ID;
                break;

            case Define.Contents.Random:
                icon.rewardText.text = String.Empty;
                icon.rewardIcon.spriteName = "01Icon_FriendGift";
                break;

            default:
                Evaluation.ASSERT(false, "[DC] not implemented");
                break;
            }
        }
    }

    public void ClickReward(GameObject go) {
        if (null == curMission) {
            return;
        }
        Content.Instance.Localize needCheck = Content.Flyweight.Localize.POOL.Create("will_you_get_this_reward");
        MessageBox.Open("DC_Mobile", needCheck.ToString(), Reward, () => {}, MessageBox.Type.Message);
    }

    /// <summary>
    /// The mission is marked rewarded locally right after sending, without waiting for the
    /// response; the stock is read, changed and assigned back to curMission, and the button is
    /// hidden.
    /// </summary>
    void Reward() {
        RewardMainMissionReq req = RewardMainMissionReq.Instance();
        req.missionid = curMission.stock.ID;
        RALNEZO.Network.Proxy.Send(req);

        Content.Instance.Mission.Stock stock = curMission.stock;
        stock.isGetReward = true;
        curMission.stock = stock;

        rewardButton.gameObject.SetActive(false);
    }
    void DestroyWidget() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A negative result places a before b. Cleared unclaimed rows come first, unfinished rows
    /// next, and cleared claimed rows last. Within the same state, higher progress comes first,
    /// e.g. 0.8 before 0.5. Since the bar is capped at 1, equal progress then falls back to
    /// comparing mission IDs.
    /// </summary>
    public static int Sorter(Transform a, Transform b) {
        MissionWidget l = a.GetComponent<MissionWidget>();
        MissionWidget r = b.GetComponent<MissionWidget>();
        
        if ( l.curMission.stock.isClear && !r.curMission.stock.isClear ) {
            if (!l.curMission.stock.isGetReward) {
                return -1;
            } else {
                return 1;
            }
        }
        
        if ( !l.curMission.stock.isClear && r.curMission.stock.isClear ) {
            if (!r.curMission.stock.isGetReward) {
                return 1;
            } else {
                return -1;
            }
        }
        
        if ( l.curMission.stock.isClear && r.curMission.stock.isClear
            && l.curMission.stock.isGetReward != r.curMission.stock.isGetReward ) {
            return l.curMission.stock.isGetReward ? 1 : -1;
        }
        
        if (l.progressBar.value < r.progressBar.value) {
            return 1;
        } else if (l.progressBar.value > r.progressBar.value) {
            return -1;
        }

        String idL = l.curMission.stock.ID;
        String idR = r.curMission.stock.ID;

        return idL.CompareTo(idR);
    }
}
} // end of namespace
