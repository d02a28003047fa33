/*
 * Attaches booster effects to a car's geometry, plays and stops them on boost events, and tints
 * them for the equipped muffler. When a ChangeCarBody event names this object as its root, the
 * list is rebuilt by walking the geometry and creating a PlayerBooster effect under each child
 * whose name contains "boost". BoostWarmUp records the booster type and plays every effect. After
 * a delay read from the first effect's tint targets, it raises BoostStart with that type. BoostEnd
 * stops the effects, and a muffler SetDecorationEvent recolors the ones that exist.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RALNEZO;
using AttributeEx = RALNEZO.Content.Flyweight.Item.AttributeEx;
using RALNEZO.Content.Flyweight.ItemAttrib;

namespace RALNEZO
{
    public class BoosterVFX : MonoBehaviour, EventManager.IHandler
    {
        /// <summary>
        /// Effects created for the current geometry; Play, SetBoost and the BoostStart delay all
        /// work from this list, and the delay reads only its first entry.
        /// </summary>
        List<FX> boosters = new List<FX>();
        /// <summary>
        /// Set by BoostWarmUp and copied into BoostStart when the delayed StartBoost runs.
        /// </summary>
        Define.BoosterType boosterType;

        void Awake()
        {
            SetDecorationEvent.Register(this);
            ChangeCarBody.Register(this);
            BoostWarmUp.Register(this);
            BoostEnd.Register(this);
        }

        void OnDestroy()
        {
            // Handlers are removed before the list is nulled, so no later event reaches Play or
            // SetBoost with a null list.
            ChangeCarBody.Unregister(this);
            BoostWarmUp.Unregister(this);
            BoostEnd.Unregister(this);
            SetDecorationEvent.Unregister(this);
            boosters.Clear();
            boosters = null;
        }

        public void OnEvent(IEvent iEvent)
        {
            // Types are compared exactly, so an event of a type derived from one of these is
            // ignored.
            if (iEvent.GetType() == typeof(ChangeCarBody))
            {
                ChangeCarBody evt = iEvent as ChangeCarBody;
                OnGeomChanged(evt.gameObjRef.Target as GameObject, evt.geomTxRef.Target as Transform);
            }
            else if (iEvent.GetType() == typeof(BoostWarmUp))
            {
                BoostWarmUp evt = iEvent as BoostWarmUp;
                this.boosterType = evt.type;
                Play(true);
            }
            else if (iEvent.GetType() == typeof(BoostEnd))
            {
                Play(false);
            }
            else if (iEvent.GetType() == typeof(SetDecorationEvent))
            {
                SetDecorationEvent evt = iEvent as SetDecorationEvent;

                if( evt.action == Define.SetDecorationAction.CarMuffler )
                {
                    SetBoost( evt.attribBoost);
                }
            }
        }

        void OnGeomChanged(GameObject root, Transform geomHolder)
        {
            Evaluation.ASSERT(null != root );
            Evaluation.ASSERT(null != geomHolder);

            // ChangeCarBody reaches every registered handler; only the event whose root is this
            // component's own object rebuilds the effects.
            if ( this.gameObject.GetInstanceID() != root.GetInstanceID())
            {
                return;
            }

            // Only the list is emptied; effects created for the previous geometry are not stopped
            // or destroyed here.
            boosters.Clear();

            GameObjectEx.Recursive(geomHolder.gameObject, new Action<GameObject>(Init));
            // New effects start stopped until a BoostWarmUp arrives.
            Play(false);
        }

        void SetBoost( AttributeEx attriEx)
        {
            Booster booster = attriEx as Booster;

            // Only effects already in the list are recolored; the color is not stored for effects
            // created later.
            foreach( FX fx in this.boosters )
            {
                BoosterTint tint = fx.gameObject.GetComponent<BoosterTint>();
                if (null == tint )
                {
                    Evaluation.ASSERT(false);
                    continue;
                }
                foreach( GameObject go in tint.targets )
                {
                    ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);
                    // Targets without particle systems are tinted through their renderers'
                    // materials instead.
                    if (0 == pss.Length )
                    {
                        Renderer[] rnds = go.GetComponentsInChildren<Renderer>(true);
                        foreach (Renderer rnd in rnds)
                        {
                            Color clr = booster.color;
                            // Only RGB comes from the booster; each target keeps its own alpha, on
                            // materials here and on particle start colors below.
                            float alpha = rnd.material.color.a;
                            rnd.material.color = new Color(clr.r, clr.g, clr.b, alpha);
                            // A DestroyMaterial component is added on every call, so repeated
                            // tinting adds more of them to the same object.
                            rnd.gameObject.AddComponent<DestroyMaterial>();
                        }
                    }
                    else
                    {
                        foreach (ParticleSystem ps in pss)
                        {
                            Color clr = booster.color;
                            float alpha = ps.startColor.a;
                            ps.startColor = new Color(clr.r, clr.g, clr.b, alpha);
                        }
                    }
                }
            }
        }

        void Init(GameObject go)
        {
            // The test is a case-sensitive substring match: a child named boost_L gets an effect,
            // Boost_L does not.
            if (!go.name.Contains("boost"))
            {
                return;
            }

            FX fx = FXFactory.CREATE(Define.FxType.PlayerBooster, false, false);
            Evaluation.ASSERT(null != fx);

            if (null == fx)
            {
                return;
            }

            GameObject obj = fx.gameObject;

            // The effect takes the child's world pose before parenting, so it sits on the child
            // and then moves with it.
            obj.transform.position = go.transform.position;
            obj.transform.rotation = go.transform.rotation;
            GameObjectEx.SetParent(obj, go );

            boosters.Add(fx);
        }

        void Play(bool play)
        {
            if (!play)
            {
                foreach (FX fx in this.boosters)
                {
                    fx.Stop();
                }
                return;
            }

            foreach (FX fx in this.boosters)
            {
                fx.Play();
            }

            // Every target overwrites the delay, so the last target with a particle system or an
            // IFL decides it; with no effects, no tint or no matching targets it stays 0. Example:
            // target A (particles, startDelay 0.5) then B (IFL, delay 1.2) gives 1.2.
            float delay = 0;
            if (boosters.Count > 0)
            {
                BoosterTint tint = boosters[0].gameObject.GetComponent<BoosterTint>();
                if (null != tint)
                {
                    foreach (GameObject go in tint.targets)
                    {
                        ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);
                        if (pss.Length > 0)     // ParticleSystem으로 이루어진 BoosterVortex.
                        {
                            foreach (ParticleSystem p in pss)
                            {
                                // Only the first particle system under a target is read.
                                delay = p.startDelay;
                                break;
                            }
                        }
                        else                    // IFL로 이루어진 BoosterVortex.
                        {
                            IFL i = go.GetComponent<IFL>();
                            if (null != i)
                            {
                                delay = i.delay;
                            }
                        }
                    }
                }
            }

            // StartBoost is called by name after the delay, so renaming it stops BoostStart from
            // being raised.
            Invoke("StartBoost", delay);
        }

        void StartBoost()
        {
            BoostStart evt = BoostStart.Instance();
            evt.type = this.boosterType;
            evt.Execute();
        }
    }
}
