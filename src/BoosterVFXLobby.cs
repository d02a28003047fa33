/*
 * In the lobby, builds booster effects from an assigned prefab whenever a car model is completed,
 * shows them while the decoration shop is open, and tints them for the chosen muffler. The
 * activate flag remembers whether the latest shop action opened decoration, so a rebuilt model
 * resumes playing. The last tint is kept in setBoost and reapplied after every rebuild. Old
 * effects are stopped and destroyed before each rebuild and on destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RALNEZO;
using AttributeEx = RALNEZO.Content.Flyweight.Item.AttributeEx;
using RALNEZO.Content.Flyweight.ItemAttrib;

namespace RALNEZO
{
    public class BoosterVFXLobby : MonoBehaviour, EventManager.IHandler
    {
        List<FX> boosters = new List<FX>();

        public GameObject boosterPrefab;

        Define.BoosterType boosterType;

        /// <summary>
        /// True while the latest shop action was OpenDecoration; lets a newly built model resume
        /// playing.
        /// </summary>
        bool activate;

        /// <summary>
        /// Last non-null tint passed to SetBoost, reapplied after each rebuild.
        /// </summary>
        AttributeEx setBoost;

        void Awake()
        {
            CarModelCompleted.Register(this);
            SetDecorationEvent.Register(this);
            BoostEnd.Register(this);
            ShopButtonEvent.Register(this);

            // Init instantiates this prefab for every matching child, so it must be assigned in
            // the inspector.
            Evaluation.ASSERT(boosterPrefab);
        }

        void OnDestroy()
        {
            CarModelCompleted.Unregister(this);
            SetDecorationEvent.Unregister(this);
            BoostEnd.Unregister(this);
            ShopButtonEvent.Unregister(this);
            ClearBoosters();
            boosters = null;
        }

        public void OnEvent(IEvent iEvent)
        {
            // CarModelCompleted and ShopButtonEvent are matched with is, so subclasses are handled
            // too, while BoostEnd and SetDecorationEvent need the exact type.
            if (iEvent is CarModelCompleted)
            {
                CarModelCompleted evt = iEvent as CarModelCompleted;
                OnGeomChanged(evt.go);

                if (activate)
                {
                    this.Play(true);
                }
            }
            else if (iEvent.GetType() == typeof(BoostEnd))
            {
                this.Play(false);
            }
            else if (iEvent.GetType() == typeof(SetDecorationEvent))
            {
                SetDecorationEvent evt = iEvent as SetDecorationEvent;

                if (evt.action == Define.SetDecorationAction.CarMuffler)
                {
                    SetBoost(evt.attribBoost);
                }
            }
            else if(iEvent is ShopButtonEvent)
            {
                ShopButtonEvent evt = iEvent as ShopButtonEvent;
                
                // Any shop action other than OpenDecoration hides the effects.
                if (evt.action == Define.ShopAction.OpenDecoration)
                {
                    this.activate = true;
                    Play(true);
                }
                else
                {
                    this.activate = false;
                    Play(false);
                }
            }
        }

        void OnGeomChanged(GameObject go)
        {
            // Old effects are destroyed first, so a null model leaves no effects behind.
            ClearBoosters();

            if( null == go)
            {
                return;
            }

            GameObjectEx.Recursive(go, new Action<GameObject>(Init));

            // A tint set before the model existed is applied now. SetBoost keeps it, so a later
            // rebuild applies it again.
            if ( null != this.setBoost)
            {
                this.SetBoost(this.setBoost);
            }

            Play(false);
        }

        void SetBoost(AttributeEx attriEx)
        {
            Booster booster = attriEx as Booster;

            // Used when SetBoost is called with null; a null argument does not clear the stored
            // tint.
            Color CLR_DEFAULT = new Color(1f, 0f, 0f, 0.3137255f);
            Color clr = CLR_DEFAULT;

            if (null != attriEx)
            {
                this.setBoost = booster;
                clr = booster.color;
            }

            foreach (FX fx in this.boosters)
            {
                if (null == fx)
                {
                    continue;
                }

                BoosterTint tint = fx.gameObject.GetComponent<BoosterTint>();
                if (null == tint)
                {
                    Evaluation.ASSERT(false);
                    continue;
                }
                foreach (GameObject go in tint.targets)
                {
                    ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>(true);
                    if(0 == pss.Length )
                    {
                        Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
                        foreach (Renderer rnd in renderers)
                        {
                            // Renderers get the full color including its alpha, while particle
                            // systems below keep their own alpha.
                            rnd.material.color = clr;
                            rnd.gameObject.AddComponent<DestroyMaterial>();
                        }
                    }
                    else
                    {
                        foreach (ParticleSystem ps in pss)
                        {
                            float alpha = ps.startColor.a;
                            ps.startColor = new Color(clr.r, clr.g, clr.b, alpha);
                        }
                    }
                }
            }
        }

        void Init(GameObject go)
        {
            if (!go.name.Contains("boost"))
            {
                return;
            }

            GameObject fxObj = UnityEngine.Object.Instantiate(boosterPrefab) as GameObject;
            // If the prefab has no FX component a null entry is added, which is why Play, SetBoost
            // and ClearBoosters check for null.
            FX fx = fxObj.GetComponent<FX>();

            fxObj.transform.position = go.transform.position;
            fxObj.transform.rotation = go.transform.rotation;
            GameObjectEx.SetParent(fxObj, go );

            // The whole effect hierarchy is moved to the player layer.
            Utility.SetLayerRecursive( fxObj, MonoSingletonUndying<Layers>.Inst.playerLayer);

            boosters.Add(fx);
        }

        void Play(bool play)
        {
            if (!play)
            {
                foreach (FX fx in this.boosters)
                {
                    // Destroyed Unity objects also compare equal to null, so effects removed
                    // elsewhere are skipped.
                    if( null != fx)
                    {
                        fx.Stop();
                    }
                }
                return;
            }

            foreach (FX fx in this.boosters)
            {
                if( null != fx)
                {
                    fx.Play();
                }
            }
        }

        void ClearBoosters()
        {
            foreach (FX fx in boosters)
            {
                if ( null != fx )
                {
                    GameObject go = fx.gameObject;
                    if (null != go )
                    {
                        fx.Stop();
                        // Destroy takes effect at the end of the frame; the list is emptied right
                        // away so nothing reuses these entries.
                        UnityEngine.Object.Destroy(go);
                    }
                }
            }
            boosters.Clear();
        }
    }
}
