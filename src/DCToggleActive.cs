/*
 * Keeps the first child of each UIToggle under normalStateRoot visible only while that toggle is
 * off. Awake applies this to the startsActive state and hooks Refresh to every toggle's click, and
 * OnDestroy unhooks it. InitStart returns the group to the starter toggle.
 */
using UnityEngine;

namespace RALNEZO
{
	public class DCToggleActive : MonoBehaviour {

		//public
		public Transform normalStateRoot;

		//m_Private : define member variables 
		private UIToggle[] toggles;
		/// <summary>
		/// Last toggle found with startsActive during Awake.
		/// </summary>
		private UIToggle starter;

		#region unity
		private void Awake () {
			Evaluation.ASSERT (normalStateRoot);
			
			toggles = normalStateRoot.GetComponentsInChildren<UIToggle>();
			Evaluation.ASSERT (toggles);

			foreach(UIToggle toggle in toggles) {
				if (toggle.startsActive) {
					starter = toggle;
					SetActive(toggle.transform, false);
				} else {
					SetActive(toggle.transform, true);
				}
				UIEventListener.Get(toggle.gameObject).onClick += Refresh;
			}
		}

		private void OnDestroy () {
			foreach(UIToggle toggle in toggles) {
				UIEventListener.Get(toggle.gameObject).onClick -= Refresh;
			}
			toggles = null;
		}
		#endregion unity

		public void InitStart () {

			// The group is already on the starter, so there is nothing to reset.
			if(starter.value) return;

			foreach(UIToggle toggle in toggles) {
				SetActive(toggle.transform, true);
				toggle.value = false;
			}

			SetActive(starter.transform, false);
			starter.value = true;
		}

		/// <summary>
		/// Reads each toggle's value after the click and sets its child's visibility to match;
		/// reassigning the same value leaves the toggle unchanged.
		/// </summary>
		private void Refresh (GameObject go) {
			foreach(UIToggle toggle in toggles) {
				if(toggle.value) {
					SetActive(toggle.transform, false);
					toggle.value = true;
				} else {
					SetActive(toggle.transform, true);
					toggle.value = false;
				}
			}
		}

		private void SetActive(Transform trans, bool active) {
			if(0 < trans.childCount) {
				GameObject go = trans.GetChild (0).gameObject;
				go.SetActive (active);
			}
		}
	}
}
