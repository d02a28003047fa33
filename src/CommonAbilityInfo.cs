/*
 * Base class for panel views that gives null-tolerant setters for labels, sprites, textures,
 * active state and sliders. Each setter ignores a null target, so subclasses can leave optional
 * widgets unassigned, and each one is virtual so a panel can override it.
 */
using UnityEngine;
using System;
using RALNEZO;

namespace RALNEZO
{
[Serializable]
public class CommonAbilityInfo
{
    /// <summary>
    /// A null text leaves the label unchanged, while an empty string clears it.
    /// </summary>
    protected virtual void SetText(UILabel label, string text)
    {
        if (null == label || text == null)
        {
            return;
        }

        // Strips double quotes from both ends of the text, so a name stored with surrounding
        // quotes shows without them.
        text = text.Trim(new char[]{'\"'});

        // For single-line labels, CR and LF are removed by splitting on them and joining the
        // pieces with nothing between, so "A\r\nB" becomes "AB".
        if(label.maxLineCount == 1)
        {
            string[] substring = text.Split(new char[]{'\n', '\r'});

            string firstString = string.Empty;
            text = string.Empty;

            for (int i = 0; i < substring.Length; ++i)
            {
                text += substring[i];
            }
        }

        label.text = text;
    }

    protected virtual void SetText<T>(UILabel label, T value)
    {
        // value must be non-null, since ToString is called on it; the quotes are trimmed again
        // inside the string overload.
        string text = value.ToString();
        text = text.Trim(new char[]{'\"'});
        SetText(label, text);
    }

    protected virtual void SetImage(UISprite sprite, string spriteName)
    {
        if (null == sprite)
        {
            return;
        }

		// An empty name sets spriteName to null, clearing the sprite; MakePixelPerfect resizes
		// only when a name is set.
		if (spriteName == string.Empty || spriteName == "")
        {
            sprite.spriteName = null;
        }
        else
        {
            sprite.spriteName = spriteName;
            sprite.MakePixelPerfect();
        }
    }

    protected virtual void SetImage(UISprite sprite, GameObject prefab)
    {
        if (null == sprite)
        {
            return;
        }

        if (null == prefab)
        {
            sprite.spriteName = null;
        }
        else
        {
            // Copies both the atlas and the sprite name from the prefab's UISprite, so the sprite
            // may come from a different atlas.
            UISprite target = prefab.GetComponent<UISprite>();
            Evaluation.ASSERT(target);
            sprite.atlas = target.atlas;
            sprite.spriteName = target.spriteName;
            sprite.MakePixelPerfect();
        }
    }
    
    protected virtual void SetImage(UITexture target, Texture2D tex)
    {
        if (null == target)
        {
            return;
        }

        if (null == tex)
        {
            target.mainTexture = null;
        }
        else
        {
            target.mainTexture = tex;
        }
    }

    protected virtual void SetImage(UITexture target, GameObject prefab)
    {
        if (null == target)
        {
            return;
        }

        if (null == prefab)
        {
            target.mainTexture = null;
        }
        else
        {
            // Copies the prefab's texture and then resizes the target to that texture's pixel
            // size.
            UITexture uiTexture = prefab.GetComponent<UITexture>();

            Evaluation.ASSERT(uiTexture);
            target.mainTexture = uiTexture.mainTexture;
            target.MakePixelPerfect();
        }
    }

    protected virtual void SetVisible(UISprite sprite, bool isVisible)
    {
        if (null == sprite)
        {
            return;
        }

        sprite.enabled = isVisible;
    }

    protected virtual void SetActive(GameObject go, bool active)
    {
        if (null == go)
        {
            return;
        }

        go.SetActive(active);
    }

    // 주의) value / max 의 형태로 이용해야 가시적인 % 그래프가 나옴!
    // 주의) showLabel은 "DCSlider" 전용이다 "UISlider" 에선 지원하지 않는다
    protected virtual void SetValueTarget(MonoBehaviour target, int value, int max, bool showLabel)
    {
        if (null == target)
        {
            return;
        }

        if (target is UISlider)
        {
            UISlider slider = (target as UISlider);
            if(showLabel == true)
            {
                slider.max = max;
            }
            else
            {
                slider.max = 0;
            }
            // The fill is value over max, clamped to 0..1, whatever showLabel says: 30 of 120
            // gives 0.25.
            slider.value = Mathf.Clamp01((float)value / (float)max);
        }
        else if(target is DCSlider)
        {
            DCSlider slider = (target as DCSlider);
            slider.Set(value, max, showLabel);
        }
        else
        {
            // Any target that is neither slider type trips the assertion.
            Evaluation.ASSERT(false);
        }
    }
}
}
