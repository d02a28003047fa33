/*
 * Counts a UILabel toward a target number. Play sets the target and a per-second rate. Update adds
 * rate times real frame time until the value reaches the target. Stop snaps to the target, runs
 * the callback, rewrites the text and stops the passive looping sounds. Init sets the shown value
 * and its formatting, and Set jumps to a value without counting. The component stays disabled
 * while idle, so Update runs only during a run.
 */
using UnityEngine;

namespace RALNEZO {
    public class TweenNumber : MonoBehaviour {
        public bool initialized = false;

        string prefix = string.Empty;
        string suffix = string.Empty;
        /// <summary>
        /// to is the target and the value Stop snaps to; current is the running fractional value,
        /// shown truncated to long.
        /// </summary>
        long to;
        double current;
        bool hugeNumber;

        double speed;
        UILabel label;
        TweenScale scaleTween;

        public System.Action callback;

        void Awake() {
            label = GetComponent<UILabel>();
            Evaluation.ASSERT(null != label);

            // Stop here leaves the component disabled until Play or Set enables it, and writes the
            // starting value to the label.
            Stop();
        }

        void Update() {
            // RealTime.deltaTime is used instead of Time.deltaTime, so counting does not follow
            // the game's time scale.
            current += speed * RealTime.deltaTime;
            // Reaching or overshooting the target ends the run, so a target below the current value
            // is never reached by counting and the label shows the lower value at once.
            if (to <= current) {
                // Clamping hides any overshoot; e.g. at 95 with speed 100 and a 0.1 s frame, 105
                // becomes the target 100.
                current = to;
                OnFinished();
            }

            Upload();
        }

        public void Init(long value) {
            Init(value, string.Empty, string.Empty, false, true);
        }

        public void Init(long value, string _prefix, string _suffix) {
            Init(value, _prefix, _suffix, false, true);
        }

        public void Init(long value, string _prefix, string _suffix, bool _hugeNumber, bool scaleAnimation) {
            // Only the shown value is set, not to, so a later Play to the old target still returns
            // early.
            current = value;
            prefix = _prefix;
            suffix = _suffix;
            hugeNumber = _hugeNumber;
            // Without scale animation, Play and Set skip the pulse; with it, the TweenScale on
            // this object is looked up and may be null.
            if (false == scaleAnimation) {
                scaleTween = null;
            }
            else {
                scaleTween = GetComponent<TweenScale>();
            }
            Upload();
            initialized = true;
        }

        public void Play(long newTo, float durationSec) {
            // Replaying the current target does nothing, so the sound and scale pulse are not
            // restarted.
            if (to == newTo) {
                return;
            }

            PlaySound();

            to = newTo;
            var diff = to - current;
            
            if (durationSec < 0.001f) {
                // Durations under a millisecond give a huge speed, so the first Update reaches the
                // target and stops.
                speed = double.MaxValue;
            }
            else {
                // Example: going from 0 to 1000 over 2 s gives 500 per second.
                speed = diff / durationSec;
            }
            enabled = true;

            if (null != scaleTween) {
                scaleTween.ResetToBeginning();
                scaleTween.PlayForward();
            }
        }

        public void Set(long newValue) {
            if (to == newValue) {
                return;
            }

            // Set jumps to the value, but the component is still enabled, so the next Update finds
            // to <= current and calls Stop, which runs the callback.
            to = newValue;
            current = to;

            enabled = true;

            if (null != scaleTween) {
                scaleTween.ResetToBeginning();
                scaleTween.PlayForward();
            }
        }

        public void AddAndPlay(int add, float durationSec) {
            // Adds to the target, not to the shown value; e.g. target 500 plus 200 plays toward
            // 700 from wherever current is.
            long newTo = to + add;
            Play(newTo, durationSec);
        }

        /// <summary>
        /// The callback runs here, once, whether the run finished or was stopped.
        /// </summary>
        public void Stop() {
            // Snapping here makes a stopped run show its final value.
            current = to;
            enabled = false;
            if (null != callback) {
                callback();
            }
            Upload();

            StopSound();
        }

        public void Upload() {
            string strNum = string.Empty;
            if (hugeNumber == false) {
                // The value is truncated before formatting, so 999.9 shows as 999.
                strNum = ((long)current).Thousand();
            }
            else {
                strNum = Utility.FormatHugeNum((long)current);
            }
            label.text = string.Format("{0}{1}{2}", prefix, strNum, suffix);
        }

        void OnFinished() {
            Stop();
        }
        
        void PlaySound() {
            var sounds = gameObject.GetComponents<UIPlaySound>();
            foreach (var sound in sounds) {
                // Only Passive-trigger sounds are looped here and stopped in StopSound; sounds
                // with other triggers are left alone.
                if (sound.trigger == UIPlaySound.Trigger.Passive) {
                    sound.PlayLoop();
                }
            }
        }

        void StopSound() {
            var sounds = gameObject.GetComponents<UIPlaySound>();
            foreach (var sound in sounds) {
                if (sound.trigger == UIPlaySound.Trigger.Passive) {
                    sound.Stop();
                }
            }
        }
    }
}
