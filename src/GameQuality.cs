/*
 * Two-button selector for the low or high graphics quality setting. A click stores the choice in
 * GameStartingInfo and PlayerPrefs, then refreshes which mark is shown.
 */
using UnityEngine;

namespace RALNEZO
{
public class GameQuality : MonoBehaviour
{
	public GameObject lowBtn;
	public GameObject highBtn;
	public GameObject lowMark;
	public GameObject highMark;

	void Awake()
	{
		Evaluation.ASSERT(lowBtn);
		Evaluation.ASSERT(highBtn);
		Evaluation.ASSERT(lowMark);
		Evaluation.ASSERT(highMark);

		UIEventListener.Get(lowBtn).onClick += OnClick;
		UIEventListener.Get(highBtn).onClick += OnClick;
	}

	/// <summary>
	/// Marks are refreshed on every enable, so they reflect a quality changed elsewhere.
	/// </summary>
	void OnEnable()
	{
		UpdateUI();
	}

	void OnDestroy()
	{
		if(null != lowBtn)
			UIEventListener.Get(lowBtn).onClick -= OnClick;
		if(null != highBtn)
			UIEventListener.Get(highBtn).onClick -= OnClick;
	}

	public void OnClick(GameObject go)
	{
		// Instance IDs are compared. Any click that is not from lowBtn selects High.
		if(go.GetInstanceID() == lowBtn.GetInstanceID())
		{
			GameStartingInfo.quality = Define.Quality.Low;
			// The choice is saved as the string LOW or HIGH under the key GameQuality.
			PlayerPrefs.SetString("GameQuality", "LOW");
		}
		else
		{
			GameStartingInfo.quality = Define.Quality.High;
			PlayerPrefs.SetString("GameQuality", "HIGH");
		}

		UpdateUI();
	}

	public void UpdateUI()
	{
		// Each mark is shown only when its quality is the active one.
		highMark.SetActive(Define.Quality.High == GameStartingInfo.quality);
		lowMark.SetActive(Define.Quality.Low == GameStartingInfo.quality);
	}
}
}
