/*
 * Forwards NGUI press, drag and scroll events to a UIScrollView. The scroll view comes from the
 * inspector field, from the legacy serialized draggablePanel field, or from the nearest parent
 * UIScrollView. Drags with more than one finger are ignored, so a pinch does not scroll.
 */
using UnityEngine;

namespace RALNEZO
{
public class CharacterDragScroll : MonoBehaviour
{
    public UIScrollView scrollView;

    private UIScrollView scroll;
    /// <summary>
    /// True when scrollView is the parent scroll view found by FindScrollView. In that case the
    /// target is searched again after each release.
    /// </summary>
    private bool autoFind = false;

    [HideInInspector]
    [SerializeField]
    private UIScrollView draggablePanel;

    void Awake () {
        Evaluation.ASSERT( scrollView != null );
    }

    void OnEnable () {
        // Moves an old serialized draggablePanel value into scrollView once, then clears it so it
        // is not used again.
        if (scrollView == null && draggablePanel != null) {
            scrollView = draggablePanel;
            draggablePanel = null;
		}

        FindScrollView();
    }

    /// <summary>
    /// Automatically find the scroll view if possible.
    /// </summary>

    private void FindScrollView ()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
        
        // An empty field takes the parent scroll view. A field already pointing at that parent is
        // also marked as auto-found, so it tracks later changes to the hierarchy.
        if (scrollView == null)
        {
            scrollView = sv;
            autoFind = true;
        }
        else if (scrollView == sv)
        {
            autoFind = true;
        }
        scroll = scrollView;
    }

    void Start () { FindScrollView(); }

    /// <summary>
    /// Update the mouse position in order to track mouse deltas.
    /// </summary>

    void OnPress(bool pressed) {
        // If scrollView was changed from outside since the last search, the new value is kept and
        // automatic lookup stops.
        if (autoFind && scroll != scrollView) {
            scroll = scrollView;
            autoFind = false;
        }

        if ( scrollView && enabled && NGUITools.GetActive(gameObject) ) {
            scrollView.Press(pressed);

            // On release, an auto-found target is looked up again in the parents, so a reparented
            // object drives its new scroll view.
            if (!pressed && autoFind) {
                scrollView = NGUITools.FindInParents<UIScrollView>(transform);
                scroll = scrollView;
            }
        }
    }

    /// <summary>
    /// Drag the object along the plane.
    /// </summary>
    void OnDrag (Vector2 delta) {
        // A second touch means a pinch, which CharacterZoomTouch handles, so the drag is not
        // passed to the scroll view.
        if ( Input.touchCount > 1 )
            return;

        if ( scrollView && NGUITools.GetActive(this) ) {
            scrollView.Drag();
        }
    }

    /// <summary>
    /// Scroll the object.
    /// </summary>

    void OnScroll (float delta) {
        if ( scrollView && NGUITools.GetActive(this) ) {
            scrollView.Scroll(delta);
        }
    }
}
}
