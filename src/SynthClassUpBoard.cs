/*
 * Promotion board, hidden at start, that plays an upgrade effect and its tweens when a successful
 * upgrade response leaves the vehicle at a level where level % 20 is 1, then hides itself when the
 * tweens finish.
 */
using UnityEngine;

namespace RALNEZO
{
    public class SynthClassUpBoard : MonoBehaviour, EventManager.IHandler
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

                if (upgradePacket.success == 0)
                {
                    // fail
                    return;
                }

                // The upgraded vehicle is looked up in the bag by the response's GID.
                Content.Instance.Vehicle veh = Content.Instance.Bag.Vehicle.Inst.Get(upgradePacket.gid);

                // A promotion from 20 lands on 21, and 21 % 20 == 1 marks it; SynthLevelUpBoard
                // takes every other success.
                bool isClassUp = (1 == veh.stock.level % 20); 

                if (isClassUp)
                {
                    // success
                    Play();
                }
            }
        }

        private void Play()
        {
            PlaySynthSound();

            gameObject.SetActive(true);
            TweenPlayAll tween = gameObject.AddComponent<TweenPlayAll>();
            tween.onFinished = OnAllTweenFinished;
            tween.resetToBegin = true;
        }

        private void PlaySynthSound()
        {
            Effect effect = FXManager.Inst.Create(Define.EffectType.SYNTH_UPGRADE_SUCCESS);
            var input = new EffectInput();
            input.Init();
            // No owner and no following: the effect plays at the root and is not managed.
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
        }
    }
}
