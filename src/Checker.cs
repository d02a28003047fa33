/*
 * Controls one attendance-day mark. Awake hides the sprite and stops its scale and alpha tweens;
 * Active then either shows the mark fully at once or enables the tweens to animate it in.
 */
using UnityEngine;

namespace RALNEZO
{
public class Checker : MonoBehaviour
{
    private UISprite icon;
    private TweenScale scale;
    private TweenAlpha alpha;

    private bool isAwake;

	private void Awake()
    {
        icon = GetComponent<UISprite>();
        Evaluation.ASSERT(icon);
        scale = GetComponent<TweenScale>();
        Evaluation.ASSERT(scale);
        alpha = GetComponent<TweenAlpha>();
        Evaluation.ASSERT(alpha);

        icon.alpha = 0f;
        scale.enabled = false;
        alpha.enabled = false;

        isAwake = true;
    }

    public void Active(bool isActive, bool isTweenActive)
    {
        // Calls made before Awake has run are ignored.
        if (!isAwake)
        {
            return;
        }

        // With isTweenActive true the alpha is left for TweenAlpha to drive.
        if (isActive && !isTweenActive)
        {
            icon.alpha = 1f;
        }

        scale.enabled = isTweenActive;
        alpha.enabled = isTweenActive;
    }
}
}
