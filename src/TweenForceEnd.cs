/*
 * In Start, jumps every UITweener under its object to the end, stops every TweenNumber there, then
 * removes itself.
 */
using UnityEngine;

namespace RALNEZO {
	public class TweenForceEnd : MonoBehaviour {
		void Start() {
			var tweens = gameObject.GetComponentsInChildren<UITweener>();
			foreach (var t in tweens) {
				t.tweenFactor = 1f;
			}

			var numbers = gameObject.GetComponentsInChildren<TweenNumber>();
			foreach (var n in numbers) {
				n.Stop();
			}

			// Removing itself makes this a one-shot action each time it is added.
			UnityEngine.Object.Destroy(this);
		}
	}
}
