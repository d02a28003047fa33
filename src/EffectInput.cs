/*
 * Holds the value-type settings an Effect is opened with: owner anchor, fallback pose, attachment
 * point, flags, and fade and crop values. Init resets all of them but keeps an existing owner
 * WeakReference, so struct copies that share it also share its Target.
 */
using UnityEngine;
using System;

namespace RALNEZO
{
    public struct EffectInput
    {
        public WeakReference    owner;      // UnityEngine.Transform
        public Vector3          pos;
        public Quaternion       rot;
        public bool             managed;
        public bool             followOwner;
        public Define.Attachement location;
        public float            fadeInSec;
        public float            fadeOutSec;
        public float            cropBeginFrame;
        public float            cropEndFrame;

        public void Init()
        {
            if(owner == null)
                owner = new WeakReference(null);
            
            managed = false;
            followOwner = false;
            location = Define.Attachement.Root;
            pos = Vector3.zero;
            rot = Quaternion.identity;
            fadeInSec = 0f;
            fadeOutSec = 0f;
            cropBeginFrame = 0f;
            cropEndFrame = 1f;
        }

        public void Clear()
        {
            owner = null;
        }
    };
}
