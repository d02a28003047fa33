/*
 * Destroys its own GameObject at the first physics step in which no AudioSource or ParticleSystem
 * found on it in Awake is playing.
 */
using UnityEngine;


namespace RALNEZO
{
    public class FXAutoDestroy : MonoBehaviour
    {
        protected AudioSource[]    audios;
        protected ParticleSystem[] particles;


        protected virtual void Awake()
        {
            audios = gameObject.GetComponents<AudioSource>();
            particles = gameObject.GetComponents<ParticleSystem>();
        }

        /// <summary>
        /// An object with neither component, or whose components have not started, is destroyed on
        /// its first FixedUpdate.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            if (false == IsPlaying())
                Destroy(gameObject);
        }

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
    }
}
