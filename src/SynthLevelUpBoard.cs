/*
 * Level-up result board, hidden at start, that reacts to upgrade responses for vehicles: a failure
 * plays only the fail effect, and a success that does not land on a promotion level plays the
 * success effect and tweens. When the tweens end it hides and broadcasts EndSynthesis, which pairs
 * with the StartSynthesis sent by CarSynthesis.Execute.
 */
using UnityEngine;

namespace RALNEZO
{
    public class SynthLevelUpBoard : MonoBehaviour, EventManager.IHandler
    {
        public void Awake()
        {
            ContentChanged.Register(this);
            gameObject.SetActive(false);
        }

        public void OnDestroy()
        {
            ContentChanged.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is ContentChanged)
            {
                ContentChanged evt = iEvent as ContentChanged;
                if (evt.contents != Define.Contents.Vehicle &&
                    evt.contents != Define.Contents.VehicleList)
                {
                    return;
                }

                UpgradeCarRes upgradePacket = evt.triggerPacket as UpgradeCarRes;

                if (null == upgradePacket)
                {
                    return;
                }

                // Failures show no board, only the fail effect.
                if (upgradePacket.success == 0)
                {
                    // fail
                    PlaySynthSound(false);
                    return;
                }

                Content.Instance.Vehicle veh = Content.Instance.Bag.Vehicle.Inst.Get(upgradePacket.gid);

                // E.g. 33 to 34 is a plain level-up since 34 % 20 is 14; 20 to 21 belongs to
                // SynthClassUpBoard.
                bool isClassUp = (1 == veh.stock.level % 20); 

                if (!isClassUp)
                {
                    // success
                    Play();
                }
            }
        }

        private void Play()
        {
            PlaySynthSound(true);

            gameObject.SetActive(true);
            TweenPlayAll tween = gameObject.AddComponent<TweenPlayAll>();
            tween.onFinished = OnAllTweenFinished;
            tween.resetToBegin = true;
        }

        private void PlaySynthSound(bool isSuccess)
        {
            // Success and failure differ only in the effect type.
            Define.EffectType effectType = isSuccess ? 
                Define.EffectType.SYNTH_BASE_SUCCESS : 
                Define.EffectType.SYNTH_BASE_FALL;

            Effect effect = FXManager.Inst.Create(effectType);
            var input = new EffectInput();
            input.Init();
            input.owner.Target = null;
            input.location = Define.Attachement.Root;
            input.managed = false;
            input.followOwner = false;
            effect.Open(input);
            effect.Play();

        }

        private void OnAllTweenFinished()
        {
            gameObject.SetActive(false);

            SynthesisState state = SynthesisState.Instance();
            state.action = Define.GarageAction.EndSynthesis;
            state.Execute();
        }
    }
}
