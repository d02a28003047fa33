/*
 * An NGUI tween that moves and turns its object between two transforms in world space, leaving
 * scale untouched. Position is blended linearly and rotation with Slerp by the tween factor. With
 * no from, the start is the object's own position and rotation, captured on the first update that
 * has a target.
 */
using UnityEngine;

/// <summary>
/// Tween the object's position.
/// </summary>

[AddComponentMenu("NGUI/Tween/Tween Transform IgnoreScale")]
public class TweenTransformIgnoreScale : UITweener
{
    public Transform from;
    public Transform to;
    public bool parentWhenFinished;

    Transform mTrans;
    Vector3 mPos;
    Quaternion mRot;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to != null)
        {
            // The start pose is cached once and reused for every later run of this tween.
            if (mTrans == null)
            {
                mTrans = transform;
                mPos = mTrans.position;
                mRot = mTrans.rotation;
            }

            if (from != null)
            {
                // Example: factor 0.25 between x 0 and x 8 gives x 2.
                mTrans.position = from.position * (1f - factor) + to.position * factor;
                mTrans.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
            }
            else
            {
                mTrans.position = mPos * (1f - factor) + to.position * factor;
                mTrans.rotation = Quaternion.Slerp(mRot, to.rotation, factor);
            }

            // Parenting to the target happens only on the finishing sample.
            if (parentWhenFinished && isFinished)
                mTrans.parent = to;
        }
    }
    
    static public TweenTransformIgnoreScale Begin(GameObject go, float duration, Transform to)
    {
        // With no from, the tween starts from the object's current pose.
        return Begin(go, duration, null, to);
    }

    static public TweenTransformIgnoreScale Begin (GameObject go, float duration, Transform from, Transform to)
	{
        TweenTransformIgnoreScale comp = UITweener.Begin<TweenTransformIgnoreScale>(go, duration);
		comp.from = from;
		comp.to = to;

		// A zero or negative duration applies the end state at once and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
