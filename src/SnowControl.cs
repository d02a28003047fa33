/*
 * Speeds up snow particles in step with the player's speed. Start gathers one ParticleSystem per
 * object through CollectParticleSystems. Set attaches a weather stock and shows or hides the
 * object. FixedUpdate scales playback speed only while a stock is set.
 */
using UnityEngine;
using RALNEZO;
using System.Collections.Generic;

namespace RALNEZO
{
    public class SnowControl : MonoBehaviour
    {
        #region - field -
        WeatherSnow.Stock stock;
        PlayerStock playerStock;
        ParticleSystem[] particles;
        List<ParticleSystem> listTmp = new List<ParticleSystem>();
        #endregion

        #region +u Unity event
        void Start()
        {
            Evaluation.ASSERT(null != transform.parent.GetComponent<Camera>(), "[DC] please attach to camera");

            gameObject.Recursive(this.CollectParticleSystems);

            particles = listTmp.ToArray();
            // Once the list has been copied it is dropped, so CollectParticleSystems works only
            // while Start runs.
            listTmp = null;
        }

        void FixedUpdate()
        {
            if (null == stock)
                return;

            // Example: SpeedFactor 0.5 and maxSpeedAmp 2 give a factor of 1, so the particles play
            // at speed 2; a factor of 0 keeps normal speed.
            float factor = playerStock.SpeedFactor * stock.maxSpeedAmp;

            for (int i = 0; i < particles.Length; ++i)
            {
                ParticleSystem p = particles[i];
                p.playbackSpeed = 1.0f + factor;
            }
        }
        #endregion

        public void Set(WeatherSnow.Stock newStock)
        {
            stock = newStock;
            playerStock = PlayerStock.Inst;
            if (null == stock)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(stock.enable);
            }
        }

        public void CollectParticleSystems(GameObject go)
        {
            ParticleSystem[] results = go.GetComponents<ParticleSystem>();

            // The break keeps only the first ParticleSystem on each object; an object with none
            // adds nothing.
            foreach(var p in results)
            {
                listTmp.Add(p);
                break;
            }
        }
    }

}
