using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;

namespace RALNEZO
{
	/// <summary>
	/// The game's static helpers: application, paths and records, track geometry, colours, UI text
	/// and icons, object hierarchies, scene readiness and the packet-schema data.
	/// </summary>
	public static class Utility
	{
		#region Application, paths, records

		public static void Quit()
		{
			Dev.Log.Normal("[DC] Quit.");
			Application.Quit();
		}

		/// <summary>
		/// A URL (anything with a scheme, such as http:// or file://) is returned as it is. A plain
		/// path is taken relative to Application.dataPath and returned as a file:// URL, e.g.
		/// "../Build/AssetBundle/" becomes "file:///.../Build/AssetBundle/".
		/// </summary>
		public static string EnsureFullpath(string path)
		{
			if (string.IsNullOrEmpty(path) || path.Contains("://"))
			{
				return path;
			}

			string full = Path.GetFullPath(Path.Combine(Application.dataPath, path)).Replace('\\', '/');
			return "file://" + (full.StartsWith("/") ? string.Empty : "/") + full;
		}

		/// <summary>
		/// Drops the extension of the last path part: "Prefab/UI/Panel.prefab" gives "Prefab/UI/Panel".
		/// </summary>
		public static string TrimFileExt(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return path;
			}

			int slash = path.LastIndexOfAny(new char[] { '/', '\\' });
			int dot = path.LastIndexOf('.');
			return (slash < dot) ? path.Substring(0, dot) : path;
		}

		static string StageRecordKey(Content.Flyweight.IStage stage, bool isScore)
		{
			return string.Format("StageRecord.{0}.{1}", stage.ID, isScore ? "Score" : "Distance");
		}

		/// <summary>
		/// The best score (isScore) or distance kept on this device for a stage; 0 when none.
		/// </summary>
		public static long LoadStageRecord(Content.Flyweight.IStage stage, bool isScore)
		{
			if (null == stage)
			{
				return 0L;
			}

			long record = 0L;
			long.TryParse(PlayerPrefs.GetString(StageRecordKey(stage, isScore), "0"), out record);
			return record;
		}

		/// <summary>
		/// Keeps the value when it beats the stored record and tells whether it did. The caller
		/// calls PlayerPrefs.Save.
		/// </summary>
		public static bool SaveStageRecord(Content.Flyweight.IStage stage, long value, bool isScore)
		{
			if (null == stage || value <= LoadStageRecord(stage, isScore))
			{
				return false;
			}

			PlayerPrefs.SetString(StageRecordKey(stage, isScore), value.ToString());
			return true;
		}

		/// <summary>
		/// The next value of the enum in declaration order; the last one wraps to the first.
		/// </summary>
		public static T AdvanceEnum<T>(T value) where T : struct, Enum
		{
			T[] values = (T[])Enum.GetValues(typeof(T));
			int index = Array.IndexOf(values, value);
			return values[(index + 1) % values.Length];
		}

		#endregion

		#region Geometry

		public static float KMH2MSec(float kmh)
		{
			return kmh / Consts.speedMeterToKM;
		}

		public static float MSec2KMH(float msec)
		{
			return msec * Consts.speedMeterToKM;
		}

		/// <summary>
		/// Wraps an angle into -180..180 degrees, e.g. 350 gives -10.
		/// </summary>
		public static float DegreeNormalize(float degree)
		{
			degree %= 360f;
			if (180f < degree)
			{
				degree -= 360f;
			}
			else if (degree <= -180f)
			{
				degree += 360f;
			}
			return degree;
		}

		/// <summary>
		/// The heading of a direction on the ground plane, in degrees: +z is 0, +x is 90, -x is -90.
		/// </summary>
		public static float DirToDegree(Vector3 dir)
		{
			return Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// The unit ground direction of a heading in degrees (the inverse of DirToDegree).
		/// </summary>
		public static Vector3 DirToVector(float degree)
		{
			float rad = degree * Mathf.Deg2Rad;
			return new Vector3(Mathf.Sin(rad), 0f, Mathf.Cos(rad));
		}

		/// <summary>
		/// An upright rotation facing the direction's heading.
		/// </summary>
		public static Quaternion DirToQuaternion(Vector3 dir)
		{
			return Quaternion.Euler(0f, DirToDegree(dir), 0f);
		}

		/// <summary>
		/// The point of the line through start along dir that is nearest to pos.
		/// </summary>
		public static Vector3 Nearest(Vector3 pos, Vector3 start, Vector3 dir)
		{
			Vector3 unit = dir.normalized;
			return start + unit * Vector3.Dot(pos - start, unit);
		}

		/// <summary>
		/// The point of the ground circle (center, radius) nearest to pos, and the direction of travel
		/// there: clockwise seen from above (a right turn) or counter-clockwise.
		/// </summary>
		public static Vector3 Nearest(Vector3 pos, Vector3 center, float radius, bool clockWise, out Vector3 dir)
		{
			Vector3 offset = pos - center;
			offset.y = 0f;
			if (offset.sqrMagnitude < 1e-8f)
			{
				offset = Vector3.forward;
			}
			offset.Normalize();

			dir = clockWise ? Vector3.Cross(Vector3.up, offset) : Vector3.Cross(offset, Vector3.up);
			return center + offset * radius;
		}

		/// <summary>
		/// The direction of travel on the circle at the point nearest to pos.
		/// </summary>
		public static Vector3 NearestDir(Vector3 pos, Vector3 center, float radius, bool clockWise)
		{
			Vector3 dir;
			Nearest(pos, center, radius, clockWise, out dir);
			return dir;
		}

		/// <summary>
		/// The centre of the arc of a line-then-arc track: the plain arc centre (arcCenter, level with
		/// enterPoint and beside it, on the right for a right turn) moved forward by the straight
		/// lead-in's depth.
		/// </summary>
		public static Vector3 GetLineArcCenter(Vector3 enterPoint, Vector3 arcCenter, float depth, bool isRight)
		{
			Vector3 side = arcCenter - enterPoint;
			side.y = 0f;
			Vector3 forward = isRight ? Vector3.Cross(side, Vector3.up) : Vector3.Cross(Vector3.up, side);
			return arcCenter + forward.normalized * depth;
		}

		/// <summary>
		/// A stand-in for the centrifugal force of the coming turn: speed times the angle, in degrees,
		/// between the current and the predicted direction.
		/// </summary>
		public static float CalcFakeCentrifugalForce(float speed, Vector3 curDir, Vector3 predicDir)
		{
			return Mathf.Abs(speed) * Vector3.Angle(curDir, predicDir);
		}

		/// <summary>
		/// The shift from the centre line of a lane's centre. Lanes run 0 .. 2 * laneCount - 1 from left
		/// to right; the left half (below laneCount) is the oncoming side.
		/// </summary>
		static float LaneCenterShift(int laneIndex, TrackPref.BuildTime buildTime)
		{
			return (laneIndex - buildTime.laneCount + 0.5f) * buildTime.laneWidth;
		}

		/// <summary>
		/// The centre of a random lane across the road at pos. pos is returned unchanged when there is
		/// no cell or pos is off it.
		/// </summary>
		public static Vector3 CalcRandomLaneCenter(Cell cell, Vector3 pos)
		{
			if (null == cell)
			{
				return pos;
			}

			Vector3 center, dir;
			if (false == cell.SnapToCenter(pos, out center, out dir))
			{
				return pos;
			}

			TrackPref.BuildTime buildTime = MonoSingletonUndying<Pref>.Inst.track.buildtime;
			int lane = UnityEngine.Random.Range(0, buildTime.laneCount * 2);
			Vector3 right = Vector3.Cross(Vector3.up, dir).normalized;

			Vector3 result = center + right * LaneCenterShift(lane, buildTime);
			result.y = pos.y;
			return result;
		}

		/// <summary>
		/// A world position on a random lane of the cell, distance along its track, facing the lane's
		/// way of travel (oncoming lanes face back), with the lane and its shift from the centre line.
		/// </summary>
		public static Vector3 CalcRandomVehicleTransform(Cell cell, float distance, out Quaternion rotation, out int laneIndex, out float shiftDist)
		{
			TrackPref.BuildTime buildTime = MonoSingletonUndying<Pref>.Inst.track.buildtime;
			laneIndex = UnityEngine.Random.Range(0, buildTime.laneCount * 2);
			shiftDist = LaneCenterShift(laneIndex, buildTime);

			Quaternion localRot;
			Vector3 local = cell.track.GetPosFromDistance(distance, 0f, out localRot);
			local += localRot * Vector3.right * shiftDist;

			rotation = cell.transform.rotation * localRot;
			if (laneIndex < buildTime.laneCount)
			{
				rotation = rotation * Quaternion.Euler(0f, 180f, 0f);
			}
			return cell.transform.TransformPoint(local);
		}

		/// <summary>
		/// A road-wide strip mesh from start, length along the track (backward when backward is
		/// true, as the drift zone lays its areas back from the corner) across as many cells as it
		/// takes, cut into rows rectHeight long (the last one shorter). Vertices are in startCell's
		/// local space, with the texture's v running once per rectHeight. endPos and endCell are
		/// where the strip ends.
		/// </summary>
		public static Mesh CreateMeshFromCell(Cell startCell, Vector3 start, float length, float rectHeight, bool backward, out Vector3 endPos, out Cell endCell)
		{
			float halfWidth = MonoSingletonUndying<Pref>.Inst.track.buildtime.trackHalfWidth;
			Transform space = startCell.transform;

			int rows = Mathf.Max(1, Mathf.CeilToInt(length / Mathf.Max(rectHeight, 0.01f)));
			List<Vector3> vertices = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<int> triangles = new List<int>();

			Vector3 cur = start;
			Cell cell = startCell;
			Vector3 dir = space.forward;
			float moved = 0f;

			for (int i = 0; i <= rows; ++i)
			{
				if (0 < i)
				{
					float step = Mathf.Min(rectHeight, length - moved);
					cur = backward ? cell.ParallelMoveInverse(cur, step, out cell) : cell.ParallelMove(cur, step, out cell);
					moved += step;
				}

				Vector3 center = cur, snap, trackDir;
				if (cell.SnapToCenter(cur, out snap, out trackDir))
				{
					center = snap;
					dir = trackDir;
				}
				// A little above the road, so the strip does not fight with it.
				center.y = cur.y + 0.02f;

				Vector3 side = Vector3.Cross(Vector3.up, dir).normalized * halfWidth;
				vertices.Add(space.InverseTransformPoint(center - side));
				vertices.Add(space.InverseTransformPoint(center + side));
				float v = moved / Mathf.Max(rectHeight, 0.01f);
				uvs.Add(new Vector2(0f, v));
				uvs.Add(new Vector2(1f, v));

				if (0 < i)
				{
					// Rows 0 and 1 of this quad: left/right before (l0, r0) and after (l1, r1). Front
					// faces wind clockwise seen from above, and a backward strip runs the other way.
					int l0 = (i - 1) * 2, r0 = l0 + 1, l1 = l0 + 2, r1 = l0 + 3;
					if (!backward)
					{
						triangles.AddRange(new int[] { l0, l1, r0, r0, l1, r1 });
					}
					else
					{
						triangles.AddRange(new int[] { l0, r0, l1, r0, r1, l1 });
					}
				}
			}

			Mesh mesh = new Mesh();
			mesh.name = "CellStrip";
			mesh.vertices = vertices.ToArray();
			mesh.uv = uvs.ToArray();
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();

			endPos = cur;
			endCell = cell;
			return mesh;
		}

		/// <summary>
		/// Builds an upper half-ellipsoid (radius across, height up) seen from inside into the filter's
		/// mesh; the texture repeats texRepeat times around.
		/// </summary>
		public static void CreateSkyDome(float radius, float height, int texRepeat, ref MeshFilter meshFilter)
		{
			if (null == meshFilter)
			{
				return;
			}

			const int segments = 32;
			const int rings = 8;
			Vector3[] vertices = new Vector3[(segments + 1) * (rings + 1)];
			Vector2[] uvs = new Vector2[vertices.Length];
			int[] triangles = new int[segments * rings * 6];

			for (int r = 0; r <= rings; ++r)
			{
				float pitch = Mathf.PI * 0.5f * r / rings;
				for (int s = 0; s <= segments; ++s)
				{
					float yaw = Mathf.PI * 2f * s / segments;
					int index = r * (segments + 1) + s;
					vertices[index] = new Vector3(Mathf.Sin(yaw) * Mathf.Cos(pitch) * radius, Mathf.Sin(pitch) * height, Mathf.Cos(yaw) * Mathf.Cos(pitch) * radius);
					uvs[index] = new Vector2((float)texRepeat * s / segments, (float)r / rings);
				}
			}

			int t = 0;
			for (int r = 0; r < rings; ++r)
			{
				for (int s = 0; s < segments; ++s)
				{
					int a = r * (segments + 1) + s, b = a + 1, c = a + segments + 1, d = c + 1;
					// Wound to face the centre.
					triangles[t++] = a; triangles[t++] = b; triangles[t++] = c;
					triangles[t++] = b; triangles[t++] = d; triangles[t++] = c;
				}
			}

			Mesh mesh = new Mesh();
			mesh.name = "SkyDome";
			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.triangles = triangles;
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			meshFilter.mesh = mesh;
		}

		/// <summary>
		/// The world box around every renderer under go, or an empty box at its position.
		/// </summary>
		public static Bounds GetObjectBounds(GameObject go)
		{
			Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
			if (0 == renderers.Length)
			{
				return new Bounds(go.transform.position, Vector3.zero);
			}

			Bounds bounds = renderers[0].bounds;
			for (int i = 1; i < renderers.Length; ++i)
			{
				bounds.Encapsulate(renderers[i].bounds);
			}
			return bounds;
		}

		/// <summary>
		/// Combines the meshes of the objects, in world space, into one new object per material (a
		/// material's meshes past 65000 vertices start another object). Returns the new objects.
		/// </summary>
		public static List<GameObject> Merge(GameObject[] objects)
		{
			const int maxVertices = 65000;
			Dictionary<Material, List<MeshFilter>> byMaterial = new Dictionary<Material, List<MeshFilter>>();
			List<Material> order = new List<Material>();

			foreach (GameObject go in objects)
			{
				MeshFilter filter = (null == go) ? null : go.GetComponent<MeshFilter>();
				Renderer renderer = (null == go) ? null : go.GetComponent<Renderer>();
				if (null == filter || null == filter.sharedMesh || null == renderer || null == renderer.sharedMaterial)
				{
					continue;
				}

				List<MeshFilter> list;
				if (false == byMaterial.TryGetValue(renderer.sharedMaterial, out list))
				{
					list = new List<MeshFilter>();
					byMaterial.Add(renderer.sharedMaterial, list);
					order.Add(renderer.sharedMaterial);
				}
				list.Add(filter);
			}

			List<GameObject> merged = new List<GameObject>();
			foreach (Material material in order)
			{
				List<Vector3> vertices = new List<Vector3>();
				List<Vector3> normals = new List<Vector3>();
				List<Vector2> uvs = new List<Vector2>();
				List<int> triangles = new List<int>();

				foreach (MeshFilter filter in byMaterial[material])
				{
					Mesh mesh = filter.sharedMesh;
					Vector3[] v = mesh.vertices;
					if (0 < vertices.Count && maxVertices < vertices.Count + v.Length)
					{
						merged.Add(CreateMerged(material, vertices, normals, uvs, triangles));
						vertices.Clear(); normals.Clear(); uvs.Clear(); triangles.Clear();
					}

					int offset = vertices.Count;
					Vector3[] n = mesh.normals;
					Vector2[] uv = mesh.uv;
					Transform tx = filter.transform;
					for (int i = 0; i < v.Length; ++i)
					{
						vertices.Add(tx.TransformPoint(v[i]));
						normals.Add(i < n.Length ? tx.TransformDirection(n[i]) : Vector3.up);
						uvs.Add(i < uv.Length ? uv[i] : Vector2.zero);
					}
					foreach (int index in mesh.triangles)
					{
						triangles.Add(offset + index);
					}
				}

				if (0 < vertices.Count)
				{
					merged.Add(CreateMerged(material, vertices, normals, uvs, triangles));
				}
			}
			return merged;
		}

		static GameObject CreateMerged(Material material, List<Vector3> vertices, List<Vector3> normals, List<Vector2> uvs, List<int> triangles)
		{
			GameObject go = new GameObject("Merged_" + material.name);
			Mesh mesh = new Mesh();
			mesh.name = go.name;
			mesh.vertices = vertices.ToArray();
			mesh.normals = normals.ToArray();
			mesh.uv = uvs.ToArray();
			mesh.triangles = triangles.ToArray();
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>().sharedMaterial = material;
			return go;
		}

		#endregion

		#region Colour

		/// <summary>
		/// h, s and v in 0..1 (h 0.5 is 180 degrees); alpha 1.
		/// </summary>
		public static Color HSVtoRGB(float h, float s, float v)
		{
			h = (h - Mathf.Floor(h)) * 6f;
			int sector = Mathf.FloorToInt(h) % 6;
			float f = h - Mathf.Floor(h);
			float p = v * (1f - s);
			float q = v * (1f - s * f);
			float t = v * (1f - s * (1f - f));

			switch (sector)
			{
				case 0: return new Color(v, t, p, 1f);
				case 1: return new Color(q, v, p, 1f);
				case 2: return new Color(p, v, t, 1f);
				case 3: return new Color(p, q, v, 1f);
				case 4: return new Color(t, p, v, 1f);
				default: return new Color(v, p, q, 1f);
			}
		}

		/// <summary>
		/// The colour as HSV in r, g and b (each 0..1; h 0.5 is 180 degrees), alpha kept.
		/// </summary>
		public static Color RGBtoHSV(Color rgb)
		{
			float max = Mathf.Max(rgb.r, Mathf.Max(rgb.g, rgb.b));
			float min = Mathf.Min(rgb.r, Mathf.Min(rgb.g, rgb.b));
			float delta = max - min;

			float h = 0f;
			if (0f < delta)
			{
				if (max == rgb.r)
				{
					h = (rgb.g - rgb.b) / delta;
				}
				else if (max == rgb.g)
				{
					h = (rgb.b - rgb.r) / delta + 2f;
				}
				else
				{
					h = (rgb.r - rgb.g) / delta + 4f;
				}
				h /= 6f;
				if (h < 0f)
				{
					h += 1f;
				}
			}

			float s = (0f < max) ? delta / max : 0f;
			return new Color(h, s, max, rgb.a);
		}

		/// <summary>
		/// A colour packed as decimal RRRGGGBBB (each 0..255), as shops send it in optionval: e.g.
		/// 255128000 is (255, 128, 0).
		/// </summary>
		public static Color StringColorToColor(int rgb)
		{
			int r = (rgb / 1000000) % 1000;
			int g = (rgb / 1000) % 1000;
			int b = rgb % 1000;
			return new Color(r / 255f, g / 255f, b / 255f, 1f);
		}

		#endregion

		#region Text, icons

		/// <summary>
		/// Shortens big numbers with K, M, B and T, truncating to one decimal: 12345 gives "12.3K".
		/// Below 1000 the number is written as it is.
		/// </summary>
		public static string FormatHugeNum(long num)
		{
			string[] units = { string.Empty, "K", "M", "B", "T" };
			double value = num;
			int unit = 0;
			while (1000.0 <= Math.Abs(value) && unit < units.Length - 1)
			{
				value /= 1000.0;
				++unit;
			}

			if (0 == unit)
			{
				return num.ToString();
			}
			value = Math.Truncate(value * 10.0) / 10.0;
			return value.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + units[unit];
		}

		/// <summary>
		/// The length in bytes of a double-byte code page: ASCII counts 1, any other character 2.
		/// </summary>
		public static int StringLength(string text)
		{
			if (null == text)
			{
				return 0;
			}

			int length = 0;
			foreach (char c in text)
			{
				length += (c < 0x80) ? 1 : 2;
			}
			return length;
		}

		/// <summary>
		/// True when the text holds anything other than letters (of any script) and digits: spaces,
		/// punctuation, symbols.
		/// </summary>
		public static bool HasSpecialChars(string text)
		{
			if (null == text)
			{
				return false;
			}

			foreach (char c in text)
			{
				if (false == char.IsLetterOrDigit(c))
				{
					return true;
				}
			}
			return false;
		}

		public static long Min(long a, long b)
		{
			return (a < b) ? a : b;
		}

		/// <summary>
		/// Ranks 1 to 3 get a medal sprite; any other rank gets none (an empty name hides the sprite).
		/// </summary>
		public static string GetRankMedalIconName(long rank)
		{
			if (rank < 1 || 3 < rank)
			{
				return string.Empty;
			}
			return "Icon_RankMedal" + rank;
		}

		/// <summary>
		/// A vehicle's grade goes up every 20 levels (1-20 is grade 1, 21-40 grade 2, ...). large picks
		/// the big mark of popups and gacha over the small icon of the ability panel.
		/// </summary>
		public static string GetVehicleGradeIconName(int level, bool large = true)
		{
			int grade = (Mathf.Max(level, 1) - 1) / 20 + 1;
			return (large ? "BigIcon_Grade" : "Icon_Grade") + grade;
		}

		/// <summary>
		/// The Facebook id of an account (the player's or another's); null for other content.
		/// </summary>
		public static string GetFacebookID(IContent content)
		{
			if (content is Content.Instance.OtherAccount)
			{
				return (content as Content.Instance.OtherAccount).stock.facebookID;
			}
			if (content is Content.Instance.MyAccount)
			{
				return (content as Content.Instance.MyAccount).stock.facebookID;
			}
			return null;
		}

		/// <summary>
		/// Loads a vehicle's icon (Raw/UITexture/VehiclesIcon/{id}.png, written by
		/// VehicleIconGenerator) into the texture, tinted with color, then calls onLoaded.
		/// </summary>
		public static void VehicleIconAssetLoadAsync(string vehicleID, UITexture texture, Color color, System.Action onLoaded)
		{
			string path = string.Format("Raw/UITexture/VehiclesIcon/{0}.png", vehicleID);
			LoadIcon(path, texture, color, onLoaded);
		}

		public static void VehicleIconAssetLoadAsync(string vehicleID, UITexture texture, Color color)
		{
			VehicleIconAssetLoadAsync(vehicleID, texture, color, null);
		}

		public static void VehicleIconAssetLoadAsync(string vehicleID, UITexture texture)
		{
			VehicleIconAssetLoadAsync(vehicleID, texture, Color.white, null);
		}

		/// <summary>
		/// Loads a decal's icon for a vehicle (Raw/UITexture/DecalIcon/{vehicleID}/{decalID}.png,
		/// written by VehicleDecalIconGenerator) into the texture, tinted with color.
		/// </summary>
		public static void DecalIconAssetLoadAsync(string vehicleID, string decalID, UITexture texture, Color color)
		{
			string path = string.Format("Raw/UITexture/DecalIcon/{0}/{1}.png", vehicleID, decalID);
			LoadIcon(path, texture, color, null);
		}

		static void LoadIcon(string path, UITexture texture, Color color, System.Action onLoaded)
		{
			if (null == texture)
			{
				return;
			}

			AssetRequest request = AssetRequest.Create();
			request.LoadAsync(ABType.Raw_UITexture, path, (ref AssetRequest loaded) =>
			{
				// The widget may be gone by the time the icon arrives.
				if (null == texture)
				{
					return;
				}

				Texture icon = loaded.Asset as Texture;
				if (null == icon)
				{
					Dev.Log.Warning("[DC] Cannot find icon : " + path);
				}
				else
				{
					texture.mainTexture = icon;
					texture.color = color;
				}

				if (null != onLoaded)
				{
					onLoaded();
				}
			});
		}

		#endregion

		#region Hierarchy

		/// <summary>
		/// Appends every T on go and under it, inactive ones included.
		/// </summary>
		public static void CollectComponent<T>(GameObject go, ref LinkedList<T> list) where T : Component
		{
			if (null == list)
			{
				list = new LinkedList<T>();
			}

			foreach (T component in go.GetComponentsInChildren<T>(true))
			{
				list.AddLast(component);
			}
		}

		public static void CollectPanel(GameObject go, ref LinkedList<UIPanel> list)
		{
			CollectComponent<UIPanel>(go, ref list);
		}

		public static void CollectRenderer(GameObject go, ref LinkedList<Renderer> list)
		{
			CollectComponent<Renderer>(go, ref list);
		}

		/// <summary>
		/// Sets the active state of go and of every object under it.
		/// </summary>
		public static void SetActiveRecursive(GameObject go, bool active)
		{
			foreach (Transform tx in go.GetComponentsInChildren<Transform>(true))
			{
				tx.gameObject.SetActive(active);
			}
		}

		/// <summary>
		/// Sets the layer of go and of every object under it.
		/// </summary>
		public static void SetLayerRecursive(GameObject go, int layer)
		{
			foreach (Transform tx in go.GetComponentsInChildren<Transform>(true))
			{
				tx.gameObject.layer = layer;
			}
		}

		/// <summary>
		/// Gives every trigger collider under geom an AccessToRoot pointing at root, so whatever hits
		/// a trigger of the body finds the car that owns it.
		/// </summary>
		public static void SetTriggerColliderRootAccessor(GameObject root, GameObject geom)
		{
			foreach (Collider collider in geom.GetComponentsInChildren<Collider>(true))
			{
				if (false == collider.isTrigger)
				{
					continue;
				}

				AccessToRoot accessor = collider.GetComponent<AccessToRoot>();
				if (null == accessor)
				{
					accessor = collider.gameObject.AddComponent<AccessToRoot>();
				}
				accessor.root = root;
			}
		}

		/// <summary>
		/// True when go's own renderer has a material with the named shader.
		/// </summary>
		public static bool HasShader(GameObject go, string shaderName)
		{
			Renderer renderer = (null == go) ? null : go.GetComponent<Renderer>();
			if (null == renderer)
			{
				return false;
			}

			foreach (Material material in renderer.sharedMaterials)
			{
				if (null != material && null != material.shader && material.shader.name == shaderName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Each of the four points is the larger of the two.
		/// </summary>
		public static Status MaximizeStat(Status a, Status b)
		{
			Status max = new Status();
			max.speedAbstract = Mathf.Max(a.speedAbstract, b.speedAbstract);
			max.accelAbstract = Mathf.Max(a.accelAbstract, b.accelAbstract);
			max.crashAbstract = Mathf.Max(a.crashAbstract, b.crashAbstract);
			max.boostAbstract = Mathf.Max(a.boostAbstract, b.boostAbstract);
			return max;
		}

		#endregion

		#region Scene readiness

		// The frame at which the lobby or the race was first seen ready; -1 while it is not.
		static int lobbyReadySince = -1;
		static int ingameReadySince = -1;

		/// <summary>
		/// A scene is ready once LoadingCon has loaded it: it is the current scene, its loading
		/// category has finished and the loading screen is down. Without a LoadingCon nothing loads,
		/// and a scene is ready at once.
		/// </summary>
		static bool IsReady(Define.Scene scene, Loading.Cat cat, ref int readySince)
		{
			bool ready = null == LoadingCon.Inst
				|| (LoadingCon.currentScene == scene
					&& false == LoadingCon.isBusy
					&& LoadingWorker.State.Finished == LoadingCon.Inst.GetState(cat));

			if (false == ready)
			{
				readySince = -1;
				return false;
			}
			if (readySince < 0)
			{
				readySince = Time.frameCount;
			}
			return true;
		}

		/// <summary>
		/// The lobby has loaded: DCLobbyMonoFast components start.
		/// </summary>
		public static bool IsLobbyReadyFast()
		{
			return IsReady(Define.Scene.Lobby, Loading.Cat.Lobby, ref lobbyReadySince);
		}

		/// <summary>
		/// A frame after the lobby became ready, so DCLobbyMonoLate components start after the fast
		/// ones have.
		/// </summary>
		public static bool IsLobbyReadyLate()
		{
			return IsLobbyReadyFast() && lobbyReadySince < Time.frameCount;
		}

		public static bool IsIngameReadyFast()
		{
			return IsReady(Define.Scene.Ingame, Loading.Cat.Ingame, ref ingameReadySince);
		}

		public static bool IsIngameReadyLate()
		{
			return IsIngameReadyFast() && ingameReadySince < Time.frameCount;
		}

		#endregion

		#region Packet schema

		/// <summary>
		/// The packet-schema data in Resources: a JSON array of { name, type, schema }, one per packet
		/// of the game-server protocol.
		/// </summary>
		public const string PacketSchemaPath = "PacketSchema";

		/// <summary>
		/// Reads the packet-schema data (from the Resources path given, or PacketSchemaPath when null)
		/// and calls back once per packet with its class name (in RALNEZO), type number and schema.
		/// </summary>
		public static void ParsePacketSchema(System.Action<string, int, JsonSchema> callback, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				path = PacketSchemaPath;
			}

			TextAsset asset = Resources.Load<TextAsset>(path);
			if (null == asset)
			{
				Dev.Log.Error("[DC] cannot find packet-schema data \"" + path + "\".");
				return;
			}

			foreach (JObject packet in JArray.Parse(asset.text))
			{
				JsonSchema schema = JsonSchema.Parse(packet["schema"].ToString());
				callback((string)packet["name"], (int)packet["type"], schema);
			}
		}

		#endregion
	}
}
