/*
 * A single-use modal popup whose body comes from one of several DCPopupStyle children, each keyed
 * by a Contents value. Create asks the PopupPrefabLoader singleton to open it. _Start registers
 * each style component found under styleHolder and hides it. Open then picks the style for the
 * given content, passes it the Optionable values and starts the base modal flow. When the user
 * chooses, the base class calls _OnUserChoiced, which destroys the popup, and _OnDestroy clears
 * Inst.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEZO;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Instance;

namespace RALNEZO
{
public class DCPopup : DCModalDialog
{
    public static DCPopup Inst = null;

    public Transform styleHolder;
    public UILabel warningTitle;
    public UILabel title;
    private TweenAlpha tweenAlpha;
    private TweenScale tweenScale;
    /// <summary>
    /// Empty means no style has been picked yet, and _Hide then has nothing to deactivate.
    /// </summary>
    Define.Contents contents = Define.Contents.Empty;
    private Dictionary<Define.Contents, DCPopupStyle> popDic = new Dictionary<Define.Contents, DCPopupStyle>();

    public struct Optionable
    {
        /// <summary>
        /// Resets every field; the value stored in isFree, useCash and iContent is read only by the
        /// chosen style.
        /// </summary>
        public void Init()
        {
            this.isFree           = false;
            this.useCash          = false;
            this.useWarningTilte  = false;
            this.iContent         = null;
        }
        public bool isFree;
        public bool useCash;
        public bool useWarningTilte;
        public IContent iContent;
    }

    public static void Create(Define.Contents con, YesHandle yes, NoHandle no, Optionable options)
    {
        MonoSingletonUndyingPassive<PopupPrefabLoader>.INST.OpenDCPopup(con, yes, no, options);
    }

    public static void Create(Define.Contents con, YesHandle yes, Optionable options)
    {
        // The no callback is an empty lambda, so declining does nothing beyond closing.
        MonoSingletonUndyingPassive<PopupPrefabLoader>.INST.OpenDCPopup(con, yes, () => {}, options);
    }

	public static bool IsLocked()
	{
		if(null == Inst) return false;

		// True only while a popup exists and its Lock loop is waiting for a click.
		return Inst.IsLock;
	}

	public static void ForceClose()
	{
		if(null == Inst) return;

		// Close hides the popup directly without calling the yes or no callback.
		Inst.Close();
	}

    public string Get
    {
        get
        {
            // The indexer throws KeyNotFoundException when the current content has no registered
            // style, including Empty before any Open.
            if (null == popDic[contents]) return string.Empty;

            return popDic[contents].Get;
        }
    }
	
	protected override void _Awake()
	{
        Evaluation.ASSERT(null == Inst);
        Inst = this;

        tweenAlpha = GetComponent<TweenAlpha>();
        tweenScale = GetComponent<TweenScale>();

        Evaluation.ASSERT(tweenAlpha);
        Evaluation.ASSERT(tweenScale);
        Evaluation.ASSERT(styleHolder);
        Evaluation.ASSERT(warningTitle);
        Evaluation.ASSERT(title);
	}

    protected override void _Start()
    {
        DCPopupStyle[] dcPopups = styleHolder.GetComponentsInChildren<DCPopupStyle>();

        foreach (var item in dcPopups)
        {
            // Dictionary.Add throws if two styles share a Content, so each content may appear only
            // once under styleHolder.
            popDic.Add(item.Content, item);
            item.SetActive(false);
        }

        ShowTitle(false);
	}

    protected override void _OnDestroy()
    {
        DCPopup.Inst = null;
        tweenAlpha = null;
        tweenScale = null;
        styleHolder = null;
        warningTitle = null;
        title = null;

        if (popDic != null)
        {
            popDic.Clear();
            popDic = null;
        }
    }

    protected override void _Show()
    {
        // Resetting first makes the fade-in and scale-in replay from the start on each Show.
        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();

        tweenAlpha.PlayForward();
        tweenScale.PlayForward();
    }

    protected override void _Hide()
    {
        if (contents == Define.Contents.Empty)
        {
            return;
        }

        popDic[contents].SetActive(false);
    }

	protected override void _OnUserChoiced()
	{
        Destroy(gameObject);
	}

    private void ShowTitle(bool useWarning)
    {
        if (useWarning)
        {
            warningTitle.gameObject.SetActive(true);
            title.gameObject.SetActive(false);
        }
        else
        {
            warningTitle.gameObject.SetActive(false);
            title.gameObject.SetActive(true);
        }
    }

    public void Open(Define.Contents con, YesHandle yes, Optionable options)
    {
        contents = con;
        ShowTitle(options.useWarningTilte);

        // The content must have a style registered by _Start, or the indexer throws.
        popDic[contents].SetActive(true);
        popDic[contents].SetOption(options);
        Open(yes, Nothing);
    }

    public void Open(Define.Contents con, YesHandle yes, NoHandle no, Optionable options)
    {
        contents = con;
        ShowTitle(options.useWarningTilte);

        popDic[contents].SetActive(true);
        popDic[contents].SetOption(options);
        // A null no handler is replaced by Nothing, so the Lock coroutine never invokes null.
        Open(yes, (no == null) ? Nothing : no);
    }
}
}
