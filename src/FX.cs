/*
 * Drives one effect made of child AudioSources, ParticleSystems and IFL components as a single
 * unit. The first OnEnable collects those children, and Play, Pause and Stop then act on all of
 * them together. Audio is routed through SoundManager as the FX type, so volume scaling and
 * restoring happen there. The paused and stoped flags combine with live component queries to
 * answer IsAlive and IsPlaying, which FXFactory and FXAutoDestroy2 use to decide when an instance
 * goes back to the pool. When aliveOnlyInCamera is set, the effect stops as soon as it leaves
 * every camera's view.
 */
using UnityEngine;
using System;

namespace RALNEZO
{
    public class FX : MonoBehaviour
    {
        /// <summary>
        /// FXFactory.PrepareLoad skips a prefab whose exclusiveScene is not None and differs from
        /// the current scene, so None means the effect loads in every scene.
        /// </summary>
        public Define.Scene exclusiveScene = Define.Scene.None;
        /// <summary>
        /// FXFactory uses this string as the key for both templates and pooled instances, and
        /// Create looks it up by a Define.FxType name. Prefabs with an empty value or "None" are
        /// skipped at load.
        /// </summary>
        public string effectType = Define.FxType.None.ToString();
        protected AudioSource[] audios = null;
        protected ParticleSystem[] particles = null;
        protected IFL[] ifls = null;
        /// <summary>
        /// Set by Pause and cleared by Play; while it is set, Pause does nothing.
        /// </summary>
        protected bool paused = false;
        /// <summary>
        /// Set by Stop and cleared only by Play; while it is set, IsAlive and IsPlaying return
        /// false whatever the children are doing.
        /// </summary>
        protected bool stoped = false;
        /// <summary>
        /// The child arrays are gathered only once, so children added after the first enable are
        /// never driven.
        /// </summary>
        private bool initialized = false;
        public bool aliveOnlyInCamera = true;
        void OnEnable()
        {
            // Pooled instances are re-enabled on each reuse, and this return keeps them from
            // rescanning children or adding a second renderer.
            if (initialized)
                return;

            audios = this.gameObject.GetComponentsInChildren<AudioSource>();
            particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
            // Unlike the two scans above, this one includes inactive children, because Stop
            // deactivates IFL objects and Play must find them to reactivate them.
            ifls = this.gameObject.GetComponentsInChildren<IFL>(true);

            initialized = true;

            // NOTICE :
            // AliveOnlyInCamera 인 FX 중 Renderer가 없는 오브젝트는
            // 카메라에 맺히지 않기 때문에 OnBecameInvisible 함수가 호출이 되지 않는다
            // 이러한 FX 오브젝트에 대해서는 강제로 MeshRenderer을 붙여 문제를 해결한다
            if (null == this.renderer && aliveOnlyInCamera)
            {
                MeshRenderer meshRenderer = this.gameObject.AddComponent<MeshRenderer>();
                // The added renderer only exists to get visibility callbacks, so it is kept out of
                // shadowing.
                meshRenderer.receiveShadows = false;
                meshRenderer.castShadows = false;
            }
        }

        void OnBecameInvisible()
        {
            // Stopping sets stoped, so IsPlaying turns false and an attached FXAutoDestroy2 hands
            // the instance back to the pool on its next FixedUpdate.
            if (aliveOnlyInCamera)
                Stop();
        }

        public void Play()
        {
            // Activating first matters: on the very first activation this runs OnEnable
            // synchronously, which fills the arrays that the loops below read.
            this.gameObject.SetActive(true);

            if (null != audios)
            {
                foreach (AudioSource audio in audios)
                    SoundManager.Play(audio, SoundManager.Type.FX);
            }

            if (null != particles)
            {
                foreach (ParticleSystem _particle in particles)
                {
                    // Clear drops particles left over from an earlier use, so a pooled instance
                    // starts fresh instead of continuing the old emission.
                    _particle.Clear();
                    _particle.Play();
                }
            }

            if (null != ifls)
            {
                foreach (IFL ifl in ifls)
                {
                    ifl.gameObject.SetActive(true);
                    // Both the object and the component are turned back on, undoing what Stop does
                    // to each IFL.
                    ifl.enabled = true;
                }
            }

            paused = false;
            stoped = false;
        }

        public void Pause()
        {
            if (paused)
                return;

            if (null != audios)
            {
                foreach (AudioSource audio in audios)
                    SoundManager.Stop(audio, SoundManager.Type.FX);
            }

            if (null != particles)
            {
                foreach (ParticleSystem _particle in particles)
                    _particle.Pause();
            }

            if (null != ifls)
            {
                foreach (IFL ifl in ifls)
                    ifl.enabled = false;
            }

            paused = true;
        }

        public void Stop()
        {
            if (null != audios)
            {
                foreach (AudioSource audio in audios)
                    SoundManager.Stop(audio, SoundManager.Type.FX);
            }

            if (null != particles)
            {
                foreach (ParticleSystem _particle in particles)
                {
                    // A destroyed ParticleSystem compares equal to null in Unity, so it is skipped
                    // here instead of being stopped.
                    if (null == _particle)
                        continue;

                    _particle.Stop();
                }
            }

            if (null != ifls)
            {
                foreach (IFL ifl in ifls)
                {
                    ifl.gameObject.SetActive(false);
                    ifl.enabled = false;
                }
            }

            // paused is left as it was, but IsAlive checks stoped first, so a stopped effect
            // counts as dead even if it was paused.
            stoped = true;
        }

        public bool IsAlive()
        {
            // Example: after Pause, particles are paused, audio is stopped and IFLs are disabled,
            // so IsPlaying is false, yet this returns true because paused is set.
            if (stoped)
                return false;

            if (paused)
                return true;

            return IsPlaying();
        }

        public bool IsPlaying()
        {
            // Returns true as soon as any audio or particle system is playing, or any IFL is both
            // active in the hierarchy and enabled. It returns false when the arrays are empty.
            if (stoped)
                return false;

            if (null != audios)
            {
                foreach (AudioSource audio in audios)
                {
                    if (audio.isPlaying)
                        return true;
                }
            }

            if (null != particles)
            {
                foreach (ParticleSystem _particle in particles)
                {
                    if (_particle.isPlaying)
                        return true;
                }
            }

            if (null != ifls)
            {
                foreach (IFL ifl in ifls)
                {
                    if (ifl.gameObject.activeInHierarchy && ifl.enabled)
                        return true;
                }
            }

            return false;
        }

        public bool IsPaused()
        {
            if (paused)
                return true;

            if (null != audios)
            {
                foreach (AudioSource audio in audios)
                {
                    if (audio.isPlaying)
                        return true;
                }
            }

            if (null != particles)
            {
                foreach (ParticleSystem _particle in particles)
                {
                    if (_particle.isPlaying)
                        return true;
                }
            }

            if (null != ifls)
            {
                foreach (IFL ifl in ifls)
                {
                    if (ifl.gameObject.activeInHierarchy && !ifl.enabled)
                        return true;
                }
            }

            return false;
        }
    }
}
