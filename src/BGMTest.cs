using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// The background music (the BGM prefab): it plays its audio source as music from start and
	/// stays across scenes, so the lobby and the race load it only once.
	/// </summary>
	public class BGMTest : MonoBehaviour
	{
		public static BGMTest Inst = null;

		void Awake()
		{
			if (null != Inst)
			{
				Destroy(gameObject);
				return;
			}
			Inst = this;
			DontDestroyOnLoad(gameObject);
		}

		void Start()
		{
			if (null != audio)
			{
				audio.loop = true;
				SoundManager.Play(audio, SoundManager.Type.BGM);
			}
		}

		void OnDestroy()
		{
			if (this != Inst)
			{
				return;
			}
			if (null != audio && null != SoundManager.INST)
			{
				SoundManager.Stop(audio, SoundManager.Type.BGM);
			}
			Inst = null;
		}
	}
}
