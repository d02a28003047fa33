/*
 * Runs a pooled sound and particle effect. Awake gathers the AudioSource and ParticleSystem
 * components on the GameObject, and FXManager drives each instance through Create, Open, Play and
 * later Stop plus Release. Open copies an EffectInput and places the object on the owner's
 * transform or one of its children, or at a fixed pose when there is no owner. FixedUpdate keeps
 * the object on that node while followOwner is set. Play starts every component; for non-looping,
 * unmanaged effects it also runs a coroutine that hands the object back to FXManager once nothing
 * is playing. Subclasses override these hooks to draw meshes instead.
 */
using UnityEngine;
using System.Collections;


namespace RALNEZO
{
    public class Effect : MonoBehaviour
    {
        [System.Serializable]
        public class EffectInfo
        {
            /// <summary>
            /// Key FXManager uses to index the loaded prefab and its list of spare instances.
            /// </summary>
            public Define.EffectType    type;
        };

        /// <summary>
        /// FXManager skips this prefab while loading in any other scene, unless the value is
        /// Define.Scene.No.
        /// </summary>
        public Define.Scene     exclusiveScene;
        public EffectInfo       info;


        protected EffectInput   input;
        protected AudioSource[]    audios;
        protected ParticleSystem[] particles;
        /// <summary>
        /// InitPosition sets this to the Transform the effect sits on and follows; it is cleared on
        /// enable and on disable.
        /// </summary>
        protected System.WeakReference targetNode = new System.WeakReference(null);


        protected virtual void Awake()
        {
            audios = gameObject.GetComponents<AudioSource>();
            particles = gameObject.GetComponents<ParticleSystem>();
        }

        /// <summary>
        /// FXManager.Create activates the object before Open, so this Init wipes the previous use's
        /// settings and Open then writes the new ones.
        /// </summary>
        protected virtual void OnEnable()
        {
            targetNode.Target = null;
            input.Init();
        }

        protected virtual void OnDisable()
        {
            targetNode.Target = null;
        }

        protected virtual void OnDestroy()
        {
            info = null;
            audios = null;
            particles = null;
            input.Clear();
            targetNode = null;
        }

        protected virtual void FixedUpdate()
        {
            FollowOwner();
        }

        /// <summary>
        /// Stores a copy of the struct, but the owner WeakReference object stays shared with the
        /// caller's copy.
        /// </summary>
        public virtual void Open(EffectInput newInput)
        {
            input = newInput;
            InitPosition();
        }

        /// <summary>
        /// Looping and managed effects never end on their own, so their owner must Stop and Release
        /// them. Stopping the coroutine by name before starting it keeps a replayed effect to a
        /// single lifetime check.
        /// </summary>
        public virtual void Play()
        {
            PlayAll();

            if (IsLoop())
                return;

            if (input.managed)
                return;

            StopCoroutine("LifetimeCheck");
            StartCoroutine("LifetimeCheck");
        }

        public virtual void Stop()
        {
            StopAll();
            StopCoroutine("LifetimeCheck");
        }


        /// <summary>
        /// Returns false when the object has neither kind of component.
        /// </summary>
        public virtual bool IsPlaying()
        {
            if (audios != null)
            {
                foreach (var audio in audios)
                {
                    if (audio.isPlaying)
                        return true;
                }
            }

            if (particles != null)
            {
                foreach (var particle in particles)
                {
                    if (particle.isPlaying)
                        return true;
                }
            }

            return false;
        }

        public virtual void SetPitch(float pitch)
        {
            if (audios == null)
                return;

            foreach (var audio in audios)
                audio.pitch = pitch;
        }

        public virtual void SetVolume(float vol)
        {
            if (audios == null)
                return;

            foreach (var au in audios)
                au.volume = vol;
        }
        


        /// <summary>
        /// Audio is started through SoundManager as the FX type instead of AudioSource.Play.
        /// </summary>
        protected virtual void PlayAll()
        {
            if (audios != null)
            {
                foreach (var audio in audios)
                    SoundManager.Play(audio, SoundManager.Type.FX);
            }

            if (particles != null)
            {
                foreach (var particle in particles)
                    particle.Play();
            }
        }

        protected virtual void StopAll()
        {
            if (audios != null)
            {
                foreach (var audio in audios)
                    SoundManager.Stop(audio, SoundManager.Type.FX);
            }

            if (particles != null)
            {
                foreach (var particle in particles)
                    particle.Stop();
            }
        }

        /// <summary>
        /// Returns true at the first looping audio source; particle systems are checked only when
        /// no audio loops.
        /// </summary>
        protected virtual bool IsLoop()
        {
            bool loop = false;

            if (audios != null)
            {
                foreach (var audio in audios)
                {
                    if (false == audio.loop)
                        continue;

                    loop = true;
                    break;
                }
            }

            if (particles != null && loop == false)
            {
                foreach (var particle in particles)
                {
                    if (false == particle.loop)
                        continue;

                    loop = true;
                    break;
                }
            }

            return loop;
        }

        /// <summary>
        /// For Root the anchor is the owner itself. Otherwise it is the owner's child named after
        /// the location enum value, falling back to the owner when no such child exists. With no
        /// live owner, the effect takes input.pos and input.rot and follows nothing.
        /// </summary>
        protected virtual void InitPosition()
        {
            var owner = input.owner.Target as Transform;
            Transform node = null;
            if (owner != null)
            {
                if (input.location == Define.Attachement.Root)
                {
                    node = owner;
                }
                else
                {
                    var child = owner.FindChild(input.location.ToString());
                    if (child == null)
                    {
                        node = owner;
                    }
                    else
                    {
                        node = child;
                    }
                }
            }

            targetNode.Target = node;
            if (node != null)
            {
                this.transform.position = node.position;
                this.transform.rotation = node.rotation;
            }
            else
            {
                this.transform.position = input.pos;
                this.transform.rotation = input.rot;
            }
        }

        /// <summary>
        /// Runs every physics step, but only moves the effect when followOwner is set and the
        /// anchor still exists.
        /// </summary>
        protected virtual void FollowOwner()
        {
            if (input.followOwner == false)
                return;

            var owerRot = targetNode.Target as Transform;
            if (null == owerRot)
                return;

            this.transform.rotation = owerRot.rotation;
            this.transform.position = owerRot.position;
        }

        /// <summary>
        /// Polls every half second. Once nothing plays, it stops the effect and hands it to
        /// FXManager.Release, which deactivates it and queues it for reuse.
        /// </summary>
        protected virtual IEnumerator LifetimeCheck()
        {
            Evaluation.ASSERT(input.managed == false);

            while (IsPlaying())
                yield return new WaitForSeconds(0.5f);

            Stop();
            FXManager.Inst.Release(this);
        }
    }
}
