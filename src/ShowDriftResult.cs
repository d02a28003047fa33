/*
 * Pops up a rating for each drift attempt, chosen from DriftInput's input as bad, good or perfect,
 * with a matching sound effect. Awake registers for DriftInput and hides everything. Show clears
 * all three markers, enables one, then replays the scale tween from the start. OnFinished hides
 * the whole object again.
 */
using UnityEngine;
using RALNEZO;
namespace RALNEZO
{
    public class ShowDriftResult : MonoBehaviour, EventManager.IHandler
    {
        public GameObject badGo;
        public GameObject goodGo;
        public GameObject perfectGo;
        
        TweenScale tween;        

        void Awake()
        {
            tween = GetComponent<TweenScale>();
            Evaluation.ASSERT(tween);
            Evaluation.ASSERT(badGo);
            Evaluation.ASSERT(goodGo);
            Evaluation.ASSERT(perfectGo);

            // Registered in Awake rather than OnEnable because Hide deactivates this object.
            // Registration lasts until OnDestroy.
            DriftInput.Register(this);
            Hide();
        }

        void OnDestroy()
        {
            DriftInput.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent.GetType() != typeof(DriftInput))
                return;

            var evt = iEvent as DriftInput;
            Show(evt.input);
        }

        void Hide()
        {
            gameObject.SetActive(false);
            badGo.SetActive(false);
            goodGo.SetActive(false);
            perfectGo.SetActive(false);
        }

        void Show(Define.UserInput input)
        {
            Hide();

            // The autoDrift debug setting overrides the input and always shows perfect.
            if ( Pref.Inst.debug.autoDrift )
            {
                perfectGo.SetActive(true);
                PlaySound(Define.EffectType.DRIFT_PERFECT);
            }
            else if (input == Define.UserInput.BadDrift)
            {
                badGo.SetActive(true);
                PlaySound(Define.EffectType.DRIFT_FAIL);
            }
            else if (input == Define.UserInput.NormalDrift)
            {
                goodGo.SetActive(true);
                PlaySound(Define.EffectType.DRIFT_GOOD);
            }
            else if (input == Define.UserInput.PerfectDrift)
            {
                perfectGo.SetActive(true);
                PlaySound(Define.EffectType.DRIFT_PERFECT);
            }

            // Any other input value still shows the object and plays the tween, but with no marker
            // and no sound.
            gameObject.SetActive(true);
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        public void OnFinished()
        {
            Hide();
        }

        void PlaySound(Define.EffectType type)
        {
            // The effect is placed at this widget's world position, facing up. It follows the
            // player's FX holder and is not managed.
            var effect = MonoSingleton<FXManager>.Inst.Create(type);

            var input = new EffectInput();
            input.Init();
            input.owner.Target = PlayerGeometryFXHolder.Inst.transform;
            input.location = Define.Attachement.Coordinate;
            input.managed = false;
            input.followOwner = true;
            input.pos = gameObject.transform.position;
            input.rot = Quaternion.LookRotation(Vector3.up);

            effect.Open(input);
            effect.Play();
        }
    }
}
