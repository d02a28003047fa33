// Stand-in for NGUI: RealTime, NGUITools and NGUIText (helpers on the engine's object tree; sounds kept on the audio source, nothing heard; no text rendering).
using System.Text;
using UnityEngine;

// Time that ignores Time.timeScale: the engine's unscaled frame time.
public class RealTime : MonoBehaviour
{
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public static class NGUITools
{
	static float mVolume = 1f;

	// The volume of the interface sounds.
	public static float soundVolume
	{
		get { return mVolume; }
		set { mVolume = value; }
	}

	// A clip at volume x soundVolume (above 0.01) goes as a one-shot to the audio source of the listener (one is
	// added to a camera when the scene has none); the source, or null when nothing is played.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= mVolume;
		if (clip == null || volume <= 0.01f)
			return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		Camera camera = Object.FindObjectOfType<Camera>();
		if (listener == null && camera != null)
			listener = camera.gameObject.AddComponent<AudioListener>();
		if (listener == null)
			return null;
		AudioSource source = listener.GetComponent<AudioSource>();
		if (source == null)
			source = listener.gameObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}

	// Instantiates the prefab as a child of parent, reset to the parent's origin and layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// The nearest component of type T on go or on one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
			t.GetChild(i).gameObject.SetActive(state);
	}
}

public static class NGUIText
{
	// Removes NGUI's markup: colour tags [rrggbb] / [rrggbbaa], [-], and the style tags [b] [i] [u] [s] [sub] [sup] [c] [url=..]
	// with their closing forms.
	public static string StripSymbols(string text)
	{
		if (text == null)
			return null;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			int len = text[i] == '[' ? SymbolLength(text, i) : 0;
			if (len > 0)
			{
				i += len;
				continue;
			}
			sb.Append(text[i]);
			++i;
		}
		return sb.ToString();
	}

	static readonly string[] Tags = { "[-]", "[b]", "[/b]", "[i]", "[/i]", "[u]", "[/u]", "[s]", "[/s]", "[c]", "[/c]", "[sub]", "[/sub]", "[sup]", "[/sup]", "[/url]" };

	static int SymbolLength(string text, int i)
	{
		foreach (string tag in Tags)
			if (string.CompareOrdinal(text, i, tag, 0, tag.Length) == 0)
				return tag.Length;
		if (string.CompareOrdinal(text, i, "[url=", 0, 5) == 0)
		{
			int close = text.IndexOf(']', i);
			return close < 0 ? 0 : close - i + 1;
		}
		foreach (int digits in new[] { 6, 8 })
		{
			if (i + digits + 1 >= text.Length || text[i + digits + 1] != ']')
				continue;
			bool hex = true;
			for (int k = i + 1; k <= i + digits && hex; ++k)
				hex = System.Uri.IsHexDigit(text[k]);
			if (hex)
				return digits + 2;
		}
		return 0;
	}
}
