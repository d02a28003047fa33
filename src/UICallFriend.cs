/*
 * A button that calls the race buddy. On EngineStart it slides in if Pref.Inst.RaceBuddy is set,
 * and destroys itself otherwise. Clicking runs CallRaceBuddy, slides the button back out, and
 * plays a ring effect at its position that follows the player's FX holder. Visibility is driven
 * only by playing the transform tween forward or in reverse.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Instance;

namespace RALNEZO
{
    public class UICallFriend : MonoBehaviour, EventManager.IHandler
    {
        UISprite sprite;
        long buddyID;
        OtherAccount buddyAccount;
        TweenTransform tweenTransform;

        void Awake()
        {
            // Registered in Awake so that EngineStart is caught for the object's whole lifetime.
            // OnDestroy unregisters, including when OnHasNoBuddy destroys the object.
            EngineStart.Register(this);

            sprite = gameObject.GetComponent<UISprite>();
            Evaluation.ASSERT(null != sprite);

            tweenTransform = gameObject.GetComponent<TweenTransform>();
            Evaluation.ASSERT(tweenTransform);

            Hide();
        }

        void OnDestroy()
        {
            EngineStart.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is EngineStart)
            {
                Open();
            }
        }

        public void OnClick()
        {
            CallRaceBuddy.EXECUTE();

            Hide();

            var effect = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.CALLSIGN_RING);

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

        void Open()
        {
            // Zero means no buddy is set.
            if (Pref.Inst.RaceBuddy != 0L)
                Show();
            else
                OnHasNoBuddy();
        }

        void Hide()
        {
            tweenTransform.PlayReverse();
        }

        void Show()
        {
            tweenTransform.PlayForward();
        }

        void OnHasNoBuddy()
        {
            Destroy(gameObject);
        }
    }
}
