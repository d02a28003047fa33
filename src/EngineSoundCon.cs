/*
 * Plays a looping engine sound whose pitch and volume follow the player's speed and accelerator
 * pedal, treating speed as topGear bands that act as gears. DcStart adds and plays the
 * AudioSource, registers for GameOver, and starts gear-up and gear-down effects that follow the
 * player's FX holder. Each fixed step maps speed to a gear and a fraction within that gear. When
 * the gear changes, it raises GearChanged and runs a half-second GearShift coroutine that sweeps
 * the pitch while the changingGear flag pauses the normal mapping. GameOver destroys the
 * component, and OnDestroy then stops and releases both effects and unregisters.
 */
using System;
using System.Collections;
using UnityEngine;
using RALNEZO.Content;

namespace RALNEZO
{
    public class EngineSoundCon : DCIngameMonoFast, EventManager.IHandler
    {
        public AudioClip clip;

        [Range(0f, 1f)]
        public float volume = 1f;

        /// <summary>
        /// Number of bands that the 0–1 speed factor is divided into. Lerp clamps its input, so the
        /// computed gear runs from 0 to 7, and 7 is reached only at full speed.
        /// </summary>
        private int topGear = 7;

        [Range(0f, 3f)]
        public float idlePitch = 0.7f;

        [Range(0f, 3f)]
        public float startPitch = 0.85f;

        [Range(0f, 3f)]
        public float lowPitch = 1.17f;

        [Range(0f, 3f)]
        public float medPitch = 1.25f;

        [Range(0f, 3f)]
        public float highPitchFirst = 1.65f;

        [Range(0f, 3f)]
        public float highPitchSecond = 1.76f;

        [Range(0f, 3f)]
        public float highPitchThird = 1.8f;

        [Range(0f, 3f)]
        public float highPitchFourth = 1.86f;

        [Range(0f, 3f)]
        public float shiftPitch = 1.44f;

        [Range(0f, 1f)]
        public float volume2 = 1f;

        [Range(0f, 3f)]
        public float pitch2 = 1f;

        private PlayerStock stock;
        private bool changingGear;
        private int gear;
        /// <summary>
        /// Blended in-gear fraction from the last normal step, used as the starting point of an
        /// upshift sweep.
        /// </summary>
        private float prevPitchFactor;

        private Effect gearUpSound;
        private Effect gearDownSound;
    
        void OnDestroy()
        {
            clip = null;

            // The FXManager instance is checked below, so release happens only while that manager
            // still exists.
            CancelInvoke();
            GameOver.Unregister(this);

            if (null != gearUpSound)
            {
                gearUpSound.Stop();

                if (null != MonoSingleton<FXManager>.Inst)
                {
                    MonoSingleton<FXManager>.Inst.Release(gearUpSound);
                }

                gearUpSound = null;
            }

            if (null != gearDownSound)
            {
                gearDownSound.Stop();

                if (null != MonoSingleton<FXManager>.Inst)
                {
                    MonoSingleton<FXManager>.Inst.Release(gearDownSound);
                }

                gearDownSound = null;
            }
        }

        protected override void DcStart()
        {
            stock = PlayerStock.Inst;
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.loop = true;
            audioSource.clip = clip;
            audioSource.volume = volume;
            RALNEZO.SoundManager.Play(audioSource, SoundManager.Type.FX);

            GameOver.Register(this);

            EffectInput input = new EffectInput();
            input.Init();
            input.owner.Target = PlayerGeometryFXHolder.Inst.transform;
            input.location = Define.Attachement.Coordinate;
            input.managed = true;
            input.followOwner = true;
            input.pos = transform.position;
            input.rot = Quaternion.LookRotation(Vector3.up);

            // Both effects are started here. GearShift then stops one and plays the other on each
            // shift.
            gearUpSound = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.GEAR_UP);
            gearUpSound.Open(input);
            gearUpSound.Play();

            gearDownSound = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.GEAR_DOWN);
            gearDownSound.Open(input);
            gearDownSound.Play();
        }

        
        void FixedUpdate()
        {
            fixedUpdate();
        }

        protected override void DcFixedUpdate()
        {
            // While a shift is animating, gear and prevPitchFactor stay frozen so the coroutine
            // alone drives pitch and volume.
            if (changingGear)
            {
                return;
            }

            //
            // Speed Factor : 0.0~1.0
            // speedFactor 는 속도가 0 에서 최대까지 속도에 따른 Factor (0.0~1.0)
            // 단 running differential 이 1보다 클때는 값이 실제 speedFactor 보다 커진다.
            // 
            float speedFactor = Mathf.Lerp( 0, topGear, stock.SpeedFactor);
            // For example, a SpeedFactor of 0.5 gives 3.5, which means gear 3 with an in-gear
            // fraction of 0.5.
            int speedInt = Mathf.FloorToInt(speedFactor);
            speedFactor -= speedInt;

            float toFastFactor = speedFactor;

            // Only 30% of the fraction applies regardless of throttle. The other 70% scales with
            // the pedal and is fully applied at a pedal value of 0.5 or more. For example, a
            // fraction of 0.5 with a pedal of 0.25 gives 0.15 + 0.175 = 0.325.
            speedFactor *= 0.3f;
            speedFactor += toFastFactor * 0.7f * Mathf.Clamp01(stock.accelPedal * 2f);



            // A jump of several bands in one step is treated as a single shift. The coroutine
            // receives the gear from before the change.
            if (speedInt != gear)
            {
                if (speedInt > gear)
                {
                    StartCoroutine(GearShift(prevPitchFactor, speedFactor, gear, true));
                }
                else
                {
                    StartCoroutine(GearShift(prevPitchFactor, speedFactor, gear, false));
                }

                // 변경이벤트
                GearChanged changed = GearChanged.Instance();
                changed.from = gear;
                changed.to = speedInt;
                changed.Execute();

                // The gear field is updated after the event, so the event's from value is still
                // the old gear.
                gear = speedInt;
            }
            else 
            {
                float currentPitch = 0f;

                // Each gear sweeps from its own base pitch to its own top pitch, and every gear of
                // 3 and above shares the medPitch to highPitchFourth range.
                if (gear == 0)
                {
                    currentPitch = Mathf.Lerp(idlePitch, highPitchFirst, speedFactor);
                }
                else if (gear == 1)
                {
                    currentPitch = Mathf.Lerp(startPitch, highPitchSecond, speedFactor);
                }
                else if (gear == 2)
                {
                    currentPitch = Mathf.Lerp(lowPitch, highPitchThird, speedFactor);
                }
                else
                {
                    currentPitch = Mathf.Lerp(medPitch, highPitchFourth, speedFactor);
                }

                SetPitch(currentPitch);
                SetVolume(currentPitch);
            }

            prevPitchFactor = speedFactor;
        }

        void SetPitch(float pitch)
        {
            audio.pitch = pitch;
        }

        void SetVolume(float pitch)
        {
            // Lerp clamps the ratio, so pitches at or below startPitch give 70% of volume and
            // pitches at or above highPitchSecond give full volume. With the defaults, a pitch of
            // 1.305 gives a ratio of 0.5 and therefore 0.85 × volume.
            float factor = Mathf.Lerp(0f, 1f, (pitch - startPitch) / (highPitchSecond - startPitch));
            float modifiedVolume = Mathf.Lerp(volume * 0.7f, volume, factor);
            // 70% of the volume is always heard and 30% follows the pedal, and the result is then
            // scaled by the global FX volume.
            audio.volume = modifiedVolume * 0.7f + modifiedVolume * 0.3f * Mathf.Clamp01(stock.accelPedal);
            audio.volume *= MonoSingletonUndyingPassive<SoundManager>.INST.FXVolume;
        }

        //
        // Gear shifting animation
        //
        IEnumerator GearShift(float oldPitchFactor, float newPitchFactor, int gear, bool shiftUp = true)
        {
            changingGear = true;

            const float shiftTime = 0.5f;
            float timer = 0.0f;
            float pitchFactor = 0f;
            float newPitch = 0f;

            if (shiftUp)
            {
                gearDownSound.Stop();
                gearUpSound.Play();

                // The timer advances by frame time because the coroutine yields once per frame, so
                // the sweep lasts about 0.5 seconds regardless of the physics rate.
                while (timer < shiftTime)
                {
                    // On an upshift, the fraction falls from its last value to 0, which slides the
                    // pitch down toward lowPitch. A shift out of gear 0 uses the highPitchFirst
                    // ceiling, and any other gear uses highPitchSecond.
                    pitchFactor = Mathf.Lerp(oldPitchFactor, 0f, timer / shiftTime);

                    if (gear == 0)
                    {
                        newPitch = Mathf.Lerp(lowPitch, highPitchFirst, pitchFactor);
                    }
                    else
                    {
                        newPitch = Mathf.Lerp(lowPitch, highPitchSecond, pitchFactor);
                    }
                    
                    SetPitch(newPitch);
                    SetVolume(newPitch);
                    timer += Time.deltaTime;

                    yield return null;
                }
                            
            }
            else
            {

                gearUpSound.Stop();
                gearDownSound.Play();

                while (timer < shiftTime)
                {
                    // On a downshift, the pitch rises linearly from lowPitch to shiftPitch.
                    pitchFactor = Mathf.Lerp(0f, 1f, timer / shiftTime);
                    newPitch = Mathf.Lerp(lowPitch, shiftPitch, pitchFactor);

                    SetPitch(newPitch);
                    SetVolume(newPitch);
                    timer += Time.deltaTime;

                    yield return null;
                }
            }

            // Clearing the flag lets the next fixed step resume the normal speed-to-pitch mapping.
            changingGear = false;
        }

        //! @see EventManager.IHandler
        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is GameOver)
            {
                OnGameOver();
            }
        }

        private void OnGameOver()
        {
            // Destroy(this) removes only this component, and its OnDestroy then stops and releases
            // the effects and unregisters.
            Destroy(this);
        }
    }
}
