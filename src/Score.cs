/*
 * Animates the HUD score toward GameRecord's score on each IngameScoreAdded event, and pulses its
 * scale when a single addition is large. Both tweens come from the same object, and the number
 * starts at zero.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class Score : MonoBehaviour, EventManager.IHandler
    {
        TweenNumber tweenNumber;
        TweenScale tweenScale;

        void Start()
        {
            tweenScale = GetComponent<TweenScale>();
            tweenNumber = GetComponent<TweenNumber>();

            Evaluation.ASSERT(tweenScale);
            Evaluation.ASSERT(tweenNumber);

            tweenNumber.Init(0);
        }

        void OnEnable()
        {
            PerfectDrift.Register(this);
            IngameScoreAdded.Register(this);
        }

        void OnDisable()
        {
            IngameScoreAdded.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is IngameScoreAdded)
            {
                var evt = iEvent as IngameScoreAdded;

                Refresh();

                // The check is strictly greater than 5, so an addition of 5 refreshes without a
                // shake, while 6 also shakes.
                if (5 < evt.add)
                    Shake();
            }
        }

        void Refresh()
        {
            tweenNumber.Play(Singleton<GameRecord>.Inst.score, 1);
        }

        void Shake()
        {
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }
    }
}
