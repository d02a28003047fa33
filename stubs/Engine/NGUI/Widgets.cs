// Stand-in for NGUI: UIRect, UIWidget and its kinds (UIBasicSprite, UISprite, UITexture, UILabel), UIAtlas, UIPanel, UIRoot, UIDrawCall. They keep the values set on them; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// One side's anchor: the values are kept; no layout follows them.
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(gameObject); } }

	public abstract float alpha { get; set; }

	// The four corners in world space: bottom-left, top-left, top-right, bottom-right.
	public abstract Vector3[] worldCorners { get; }

	public void ResetAnchors() { }

	public void UpdateAnchors() { }

	protected Vector3[] Corners(float x0, float y0, float x1, float y1)
	{
		Transform t = transform;
		return new Vector3[]
		{
			t.TransformPoint(x0, y0, 0f),
			t.TransformPoint(x0, y1, 0f),
			t.TransformPoint(x1, y1, 0f),
			t.TransformPoint(x1, y0, 0f),
		};
	}
}

public class UIWidget : UIRect
{
	protected Color mColor = Color.white;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth;

	// Never set: nothing is drawn, so no widget has a draw call.
	[System.NonSerialized] public UIDrawCall drawCall;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}

	// Centred on the widget's transform (the default pivot).
	public override Vector3[] worldCorners
	{
		get { return Corners(-mWidth * 0.5f, -mHeight * 0.5f, mWidth * 0.5f, mHeight * 0.5f); }
	}

	public virtual Texture mainTexture
	{
		get { return null; }
		set { }
	}

	public virtual Material material
	{
		get { return null; }
		set { }
	}

	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	protected float mFillAmount = 1f;
	public FillDirection fillDirection = FillDirection.Radial360;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

// An atlas asset; sprites only keep its reference.
public class UIAtlas : MonoBehaviour
{
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Material mMaterial;
	Shader mShader;

	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public override Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public Shader shader
	{
		get { return mShader; }
		set { mShader = value; }
	}

	// The size of the texture, when there is one.
	public override void MakePixelPerfect()
	{
		if (mTexture == null)
			return;
		width = mTexture.width;
		height = mTexture.height;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	// Interface units per screen pixel: the root keeps manualHeight units over the screen's height.
	public float GetPixelSizeAdjustment(int height)
	{
		return height > 0 ? (float)manualHeight / height : 1f;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		TextureMask = 1,
		SoftClip = 3,
		ConstrainButDontClip = 4,
	}

	public Material dynamicMaterial;
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public int depth;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
	public Vector2 clipOffset;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	// The visible area in local units: the clip region, or the whole screen when the panel does not clip.
	Vector2 viewSize
	{
		get
		{
			if (clipping != UIDrawCall.Clipping.None)
				return new Vector2(baseClipRegion.z, baseClipRegion.w);
			UIRoot rt = root;
			float adjust = rt != null ? rt.GetPixelSizeAdjustment(Screen.height) : 1f;
			return new Vector2(Screen.width * adjust, Screen.height * adjust);
		}
	}

	public float width { get { return viewSize.x; } }
	public float height { get { return viewSize.y; } }

	public override Vector3[] worldCorners
	{
		get
		{
			Vector2 size = viewSize;
			float cx = 0f, cy = 0f;
			if (clipping != UIDrawCall.Clipping.None)
			{
				cx = baseClipRegion.x + clipOffset.x;
				cy = baseClipRegion.y + clipOffset.y;
			}
			return Corners(cx - size.x * 0.5f, cy - size.y * 0.5f, cx + size.x * 0.5f, cy + size.y * 0.5f);
		}
	}
}
