/*
 * Runs every UITweener under its object and calls onFinished once they have all ended. When
 * playDuration is at least 0.001, it also finishes once that many seconds pass. Start hooks each
 * tween's onFinished to a counter. Finish runs the callback, optionally destroys the tweens, and
 * destroys this component.
 */
using UnityEngine;

namespace RALNEZO {
	public class TweenPlayAll : MonoBehaviour {
		[System.NonSerialized]
		public System.Action onFinished;
		[System.NonSerialized]
		public bool resetToBegin;
		public bool destroyTween;
		public float playDuration;
		
		private UITweener[] tweens;
		private int playingCount;
		float elapsed = 0f;

		void Start() {
			tweens = gameObject.GetComponentsInChildren<UITweener>();
			foreach (var t in tweens) {
				// Clearing drops any handlers already set on the tweens, so only the counter is
				// notified.
				t.onFinished.Clear();
				t.onFinished.Add(new EventDelegate(OnTweenFinished));
			}

			Play();
		}

		void Play() {
			elapsed = 0f;
			// With no tweens it finishes at once.
			playingCount = tweens.Length;
			if (playingCount == 0) {
				Finish();
				return;
			}
			
			// Without resetToBegin the tweens are not restarted and are counted as they finish on
			// their own.
			if (resetToBegin) {
				foreach (var t in tweens) {
					t.ResetToBeginning();
					t.PlayForward();
				}
			}
		}

		void Update() {
			if (playDuration < 0.001f) {
				return;
			}
			elapsed += Time.deltaTime;
			if (playDuration <= elapsed) {
				if (destroyTween) {
					foreach (var t in tweens) {
						t.Sample(1f, true);
					}
				}
				// TweenForceEnd then jumps the tweens to the end and stops TweenNumbers in its own
				// Start.
				gameObject.AddComponent<TweenForceEnd>();
				Finish();
			}
		}
		
		/// <summary>
		/// Raises the tween finished event.
		/// </summary>
		public void OnTweenFinished() {
			// Example: three tweens finish at counts 2, 1 and 0, and only the last one calls
			// Finish.
			--playingCount;
			if (playingCount <= 0) {
				Finish();
			}
		}

		private void Finish() {
			if (null != onFinished) {
				onFinished();
			}
			
			if (destroyTween) {
				foreach (var t in tweens) {
					UnityEngine.Object.Destroy(t);
				}
			}
			UnityEngine.Object.Destroy(this);
		}
	}
}
