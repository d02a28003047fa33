/*
 * Base class for NGUI modal dialogs. Open shows the panel on top, stores the yes and no callbacks
 * and starts the Lock coroutine. Lock polls each frame until a button click sets popupAction to
 * YES or NO, then calls the matching callback, hides the panel and calls _OnUserChoiced.
 * Subclasses hook the Unity lifecycle through the underscored virtual methods instead of Awake,
 * Start and the rest, and the close button counts as No.
 */
using UnityEngine;
using System.Collections;
using RALNEZO;

namespace RALNEZO
{
public class DCModalDialog : MonoBehaviour
{
    public delegate void YesHandle();
    public delegate void NoHandle();

    public GameObject yesButton;
    public GameObject noButton;
    public GameObject closeButton;

    /// <summary>
    /// When true, Start hides the dialog, so a dialog opened before its Start runs must clear this
    /// flag.
    /// </summary>
    public bool startOnHide = true;

    // internal object
    private YesHandle yesHandle = null;
    private NoHandle noHandle = null;

    private UIPanel panel;
    public UIPanel Panel { get { return panel; } }

    private Define.PopupAction popupAction = Define.PopupAction.None;

    private bool isLock = false;
    protected bool IsLock { get { return isLock; } }

	protected virtual void _Awake() { }
	protected virtual void _OnEnable() { }
	protected virtual void _Start() { }
	protected virtual void _OnDisable() { }
	protected virtual void _OnDestroy() { }
    protected virtual void _Show(){}
    protected virtual void _Hide(){}
    protected virtual void _OnUserChoiced(){}

    private void Awake()
    {
		// _Awake runs before the panel lookup and button wiring, so panel is still null inside a
		// subclass's _Awake.
		_Awake();

        panel = GetComponent<UIPanel>();
        Evaluation.ASSERT(panel);

        if (null != yesButton)
        {
            UIEventListener.Get(yesButton).onClick += this.OnClickYes;
        }

        if (null != noButton)
        {
            UIEventListener.Get(noButton).onClick += this.OnClickNo;
        }

        if (null != closeButton)
        {
            UIEventListener.Get(closeButton).onClick += this.OnClickNo;
        }
    }

    private void Start()
    {
		_Start();

        if (startOnHide)
        {
            Hide();
        }
    }

    private void OnEnable()
    {
		_OnEnable();
	}

    private void OnDisable()
    {
		_OnDisable();
	}

    private void OnDestroy()
    {
        if (null != yesButton)
        {
            UIEventListener.Get(yesButton).onClick -= this.OnClickYes;
        }

        if (null != noButton)
        {
            UIEventListener.Get(noButton).onClick -= this.OnClickNo;
        }

        if (null != closeButton)
        {
            UIEventListener.Get(closeButton).onClick -= this.OnClickNo;
        }

        yesButton = null;
        noButton = null;
        closeButton = null;
        panel = null;

        _OnDestroy();
    }

    public virtual void Open()
    {
        Open(Nothing, Nothing);
    }

    public void Open(YesHandle yes)
    {
        Open(yes, Nothing);
    }

    public void Open(YesHandle yes, NoHandle no)
    {
        Show();
        yesHandle = yes;
        noHandle = no;

        // Show activates the object first, since Unity cannot start a coroutine on an inactive
        // GameObject.
        StartCoroutine(Lock());
    }

    public Define.PopupAction GetAction()
    {
        return popupAction;
    }

    private void Show()
    {
        popupAction = Define.PopupAction.None;

        panel.depth = 100;
        gameObject.SetActive(true);

        _Show();
    }

    private void Hide()
    {
		_Hide();

        panel.depth = -5; // 모달 버튼의 높이가 배경보다 낮도록 조절
        gameObject.SetActive(false);
    }

    private IEnumerator Lock()
    {
        while (true)
        {
            if (popupAction == Define.PopupAction.YES)
            {
                // The Open overloads substitute Nothing for an omitted handler, so both handlers
                // are set when this loop runs.
                yesHandle();
                break;
            }
            else if (popupAction == Define.PopupAction.NO)
            {
                noHandle();
                break;
            }
            else
            {
                // isLock is true from the first waiting frame until a click, and this is what
                // DCPopup.IsLocked reports.
                isLock = true;
                yield return null;
            }
        }

        Hide();
		_OnUserChoiced();
    }

    protected virtual void Nothing()
    {
    }

    public void OnClickYes(GameObject go)
    {
        popupAction = Define.PopupAction.YES;
        isLock = false;
    }

    public void OnClickNo(GameObject go)
    {
        popupAction = Define.PopupAction.NO;
        isLock = false;
    }

    /// <summary>
    /// Hide deactivates the object, which in Unity stops its coroutines, so the running Lock loop
    /// ends without calling either handler or _OnUserChoiced.
    /// </summary>
    protected void Close()
    {
        popupAction = Define.PopupAction.NO;
        isLock = false;

        Hide();
    }
}
}
