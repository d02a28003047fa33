// Stand-in for the Unity engine: UnityEngine.Camera and GeometryUtility (keeps its settings, real projection math, draws nothing).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float aspectSet = -1f;
		float[] cullDistances = new float[32];

		// The set aspect, else the target's, else the screen's.
		public float aspect
		{
			get
			{
				if (aspectSet > 0f)
					return aspectSet;
				if (targetTexture != null && targetTexture.height > 0)
					return (float)targetTexture.width / targetTexture.height;
				return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
			}
			set { aspectSet = value; }
		}

		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public bool orthographic { get; set; }
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public RenderTexture targetTexture { get; set; }
		public bool layerCullSpherical { get; set; }

		public float[] layerCullDistances
		{
			get { return (float[])cullDistances.Clone(); }
			set { cullDistances = (float[])value.Clone(); }
		}

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c == null || !c.isActiveAndEnabled)
						continue;
					if (c.CompareTag("MainCamera"))
						return c;
					if (first == null)
						first = c;
				}
				return first;
			}
		}

		// Nothing is drawn; a target texture is created on first use, as Unity does.
		public void Render()
		{
			if (targetTexture != null && !targetTexture.IsCreated())
				targetTexture.Create();
		}

		// Half width and half height of the view at distance z in front of the camera.
		internal Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			Vector2 half = HalfSize(local.z);
			return new Vector3(local.x / (2f * half.x) + 0.5f, local.y / (2f * half.y) + 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfSize(position.z);
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public static class GeometryUtility
	{
		// Six planes (left, right, bottom, top, near, far) whose normals point into the view.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
			Plane[] planes = new Plane[6];
			if (camera.orthographic)
			{
				Vector2 half = camera.HalfSize(1f);
				planes[0] = new Plane(r, p - r * half.x);
				planes[1] = new Plane(-r, p + r * half.x);
				planes[2] = new Plane(u, p - u * half.y);
				planes[3] = new Plane(-u, p + u * half.y);
			}
			else
			{
				Vector2 tan = camera.HalfSize(1f);
				planes[0] = new Plane(r + f * tan.x, p);
				planes[1] = new Plane(-r + f * tan.x, p);
				planes[2] = new Plane(u + f * tan.y, p);
				planes[3] = new Plane(-u + f * tan.y, p);
			}
			planes[4] = new Plane(f, p + f * camera.nearClipPlane);
			planes[5] = new Plane(-f, p + f * camera.farClipPlane);
			return planes;
		}

		// False when the box lies wholly behind any one plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal;
				float reach = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
				if (plane.GetDistanceToPoint(c) + reach < 0f)
					return false;
			}
			return true;
		}
	}
}
