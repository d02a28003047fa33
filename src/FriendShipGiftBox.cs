/*
 * Reveals a friendship gift in steps. Open fills in the item icon and name and disables the close
 * button's collider. A click on the question mark plays its fade, and when that tween ends the
 * close button fades in. Only when the second tween ends is the collider enabled, so the box can
 * be closed. The close button, wired to No by the base class, hides the dialog, and _Hide clears
 * the name text.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
public class FriendShipGiftBox: DCModalDialog
{
    public static FriendShipGiftBox Inst = null;

    public GameObject questionMark;
    public UISprite itemImage;
    public UILabel itemName;

    private TweenAlpha questionAlpha;
    private TweenAlpha buttonAlpha;
    private BoxCollider boxColl;

    protected override void _Awake()
	{
        Evaluation.ASSERT(null == Inst);
        Inst = this;

        Evaluation.ASSERT(questionMark);

        questionAlpha = questionMark.GetComponent<TweenAlpha>();
        Evaluation.ASSERT(questionAlpha);

        Evaluation.ASSERT(itemImage);
        Evaluation.ASSERT(itemName);

        // closeButton is required because its tween and collider control when the box can be
        // closed.
        Evaluation.ASSERT(closeButton);

        buttonAlpha = closeButton.GetComponent<TweenAlpha>();
        Evaluation.ASSERT(buttonAlpha);

        boxColl = closeButton.GetComponent<BoxCollider>();
        Evaluation.ASSERT(boxColl);

        UIEventListener.Get(questionMark).onClick += OnClickQuestion;
        EventDelegate.Add(questionAlpha.onFinished, OnFinishedQuestionAlpha);
        EventDelegate.Add(buttonAlpha.onFinished, OnFinishedButtonAlpha);

        itemName.text = string.Empty;
	}

    protected override void _OnDestroy()
    {
        Inst = null;

        questionMark = null;
        itemImage = null;
        itemName = null;
    }

    public void Open(int type, string ID, int value)
    {
        string spriteName = string.Empty;
        string itemNameText = string.Empty;

        // Types 0, 3 and 4 use ID itself as the sprite name and show value through intEx.Thousand.
        // Type 2 looks up a vehicle and, for value 5, shows "Lv.5" followed by its name. Any other
        // type looks up an item for its icon and name.
        if (type == 0 || type == 3 || type == 4)
        {
            spriteName = ID;
            itemNameText = RALNEZO.intEx.Thousand(value);
        }
        else if (type == 2)
        {
            RALNEZO.Content.Flyweight.Vehicle flyweight = null;

            if (!RALNEZO.Content.Flyweight.Vehicle.POOL.Get(ID, out flyweight))
            {
                // If the pool has no entry for ID, the box is not opened at all.
                return;
            }

            spriteName = ID;
            itemNameText = string.Format("Lv.{0} {1}", value, flyweight.Name);
        }
        else
        {
            RALNEZO.Content.Flyweight.Item flyweight = null;

            if (!RALNEZO.Content.Flyweight.Item.POOL.Get(ID, out flyweight))
            {
                return;
            }

            spriteName = flyweight.IconImage;
            itemNameText = flyweight.Name;
        }

        itemImage.spriteName = spriteName;
        itemName.text = itemNameText;

        // Disabling and resetting both tweens lets the reveal play again from the start on each
        // Open.
        questionAlpha.enabled = false;
        questionAlpha.ResetToBeginning();

        buttonAlpha.enabled = false;
        buttonAlpha.ResetToBeginning();

        boxColl.enabled = false;

        base.Open();
    }

    protected override void _Hide()
    {
        itemName.text = string.Empty;
    }

    void OnClickQuestion(GameObject go)
    {
        // The enabled check stops repeated clicks from restarting the fade once it is playing.
        if (!questionAlpha.enabled)
        {
            questionAlpha.PlayForward();
        }
    }

    void OnFinishedQuestionAlpha()
    {
        buttonAlpha.PlayForward();
    }

    void OnFinishedButtonAlpha()
    {
        boxColl.enabled = true;
    }
}
}
