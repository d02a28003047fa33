/*
 * Loads effect prefabs for the current scene and hands out pooled Effect instances. Awake filters
 * the FX prefab list by each Effect's exclusiveScene. It then registers Load with the Loading
 * screen, which makes one inactive copy per prefab under the Prefab holder, indexed by info.type.
 * Create reuses a cached instance or clones one of those copies under the Instance holder. Release
 * deactivates an instance, moves it under the Cache holder and queues it for reuse. Drift, fever
 * and combo events arrive through OnEvent, and each spawns an effect that follows the player.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
    public class FXManager : MonoSingleton<FXManager>, EventManager.IHandler
    {
        /// <summary>
        /// Inactive holder copies of each prefab, keyed by effect type; Create clones from these.
        /// </summary>
        private Dictionary<Define.EffectType, GameObject>         prefabs;
        /// <summary>
        /// Deactivated spare instances per type. Create adds the entry the first time it sees a
        /// type, and Release relies on that entry existing.
        /// </summary>
        private Dictionary<Define.EffectType, LinkedList<Effect>> caches;


        private Transform   cacheHolder;
        private Transform   prefapHolder;
        private Transform   instanceHolder;


        /// <summary>
        /// Keeps the drift effect between StartDrift and EndDrift so it can be stopped.
        /// </summary>
        private Effect      driftSound;

        /// <summary>
        /// Prefabs still waiting to be copied; Load takes one per call from the front.
        /// </summary>
        private List<GameObject> rawPrefabs;




        private void Awake()
        {
            // Expects a child named FX with children Prefab, Instance and Cache.
            var holder = transform.FindChild("FX");
            prefapHolder    = holder.FindChild("Prefab");
            instanceHolder  = holder.FindChild("Instance");
            cacheHolder     = holder.FindChild("Cache");

            PrepareLoad();

            var loading = Loading.Instance();
            {
                // The loading category follows the current scene. count tells the loader how many
                // Load steps to expect, one per filtered prefab.
                loading.cat = (LoadingCon.currentScene == Define.Scene.Ingame ? Loading.Cat.LOAD_INGAME_EFFECT : Loading.Cat.LOAD_OUTGAME_EFFECT);
                loading.step = Loading.Step.Regist;
                loading.count = rawPrefabs.Count;
                loading.loader = this.Load;
                loading.Execute();
            }

            caches = new Dictionary<Define.EffectType, LinkedList<Effect>>();
        }

        private void OnEnable()
        {
            // Subscribes to the four events only while enabled; OnDisable removes the same four.
            StartDrift.Register(this);
            EndDrift.Register(this);

            ComboOnDangerousDrive.Register(this);   // combo fever
            ComboSuccess.Register(this);            // souls
        }
        private void Start() { }
        private void OnDisable()
        {
            StartDrift.Unregister(this);
            EndDrift.Unregister(this);

            ComboOnDangerousDrive.Unregister(this);
            ComboSuccess.Unregister(this);
        }

        private void OnDestroy()
        {
            // Stops a running drift effect so its sounds end before the pools are dropped.
            if (null != driftSound)
                driftSound.Stop();
            driftSound = null;


            if (caches != null)
            {
                foreach (var cache in caches)
                    cache.Value.Clear();

                caches.Clear();
                caches = null;
            }

            if (prefabs != null)
            {
                prefabs.Clear();
                prefabs = null;
            }

            cacheHolder = null;
            prefapHolder = null;
            instanceHolder = null;
        }




        //------------------------------------------------------------------------
        // MESSAGE INTERFACE
        public void OnEvent(IEvent iEvent)
        {
            // Dispatch compares the exact runtime type, so a subclass of one of these events falls
            // into the assert branch.
            var type = iEvent.GetType();
            if (type == typeof(StartDrift))
            {
                OnStartDrift();
            }
            else if (type == typeof(EndDrift))
            {
                OnEndDrift();
            }
            else if (type == typeof(ComboOnDangerousDrive)) // fever
            {
                OnDangerousDrive();
            }
            else if (type == typeof(ComboSuccess)) // soul
            {
                OnCombo();
            }
            else
            {
                Evaluation.ASSERT(false);
            }
        }

        //------------------------------------------------------------------------
        // FX
        #region event 

        public void OnStartDrift()
        {
            // Kept in driftSound so OnEndDrift can stop and release it; Play schedules automatic
            // release only when none of the effect's sources loop.
            driftSound = Create(Define.EffectType.DRIFT);
            EffectInput input = new EffectInput();
            input.Init();
            input.owner.Target = Player.Inst.transform;
            input.location = Define.Attachement.Root;
            input.managed = false;
            input.followOwner = true;
            driftSound.Open(input);
            driftSound.Play();
        }

        public void OnEndDrift()
        {
            if (null != driftSound)
            {
                driftSound.Stop();
                Release(driftSound);
                driftSound = null;
            }
        }

        public void OnDangerousDrive()
        {
            // Not stored anywhere; if the prefab does not loop, this unmanaged effect releases
            // itself through Effect's lifetime check once it finishes.
            Effect sound = Create(Define.EffectType.WINDFLOW);
            EffectInput input = new EffectInput();
            input.Init();
            input.owner.Target = Player.Inst.transform;
            input.location = Define.Attachement.Root;
            input.managed = false;
            input.followOwner = true;
            sound.Open(input);
            sound.Play();
        }


        public void OnCombo()
        {
            // Follows the same path as OnDangerousDrive, with the COMBO prefab.
            Effect sound = Create(Define.EffectType.COMBO);
            EffectInput input = new EffectInput();
            input.Init();
            input.owner.Target = Player.Inst.transform;
            input.location = Define.Attachement.Root;
            input.managed = false;
            input.followOwner = true;
            sound.Open(input);
            sound.Play();
        }

        #endregion



        //------------------------------------------------------------------------
        // CREATE / RELEASE
        private void LoadPrefabs()
        {
            prefabs = new Dictionary<Define.EffectType, GameObject>();

            AssetRequest req = AssetRequest.Create();
            req.LoadAllAsync(ABType.Prefab_FX, "Prefab/FX", this.OnLoadEachPrefab);
        }

        private void OnLoadEachPrefab(ref AssetRequest request)
        {
            GameObject go = request.Asset as GameObject;
            if ( null == go )
                return;

            Effect comp = go.GetComponent<Effect>();
            if ( null == comp )
                return;

            // create prefab Holder
            GameObject newInst = Instantiate(go) as GameObject;
            newInst.name = go.name;
            newInst.transform.parent = prefapHolder;
            newInst.SetActive( false );

            // cache prefab reference
            Effect newComp = newInst.GetComponent<Effect>();
            prefabs.Add( newComp.info.type, newInst );
        }

        /// <summary>
        /// Drops null entries and prefabs whose Effect is limited to another scene. Objects without
        /// an Effect are kept here and skipped later by Load. The prefabs dictionary is created
        /// here, so this must run only once.
        /// </summary>
        private void PrepareLoad()
        {
            // Load Prefab from resources folder
            GameObject[] resources = MonoSingletonUndying<Loader>.Inst.ResourceAll<GameObject>(ABType.Prefab_FX, "Prefab/FX");
            Evaluation.ASSERT(resources);

            rawPrefabs = new List<GameObject>(32);
            foreach (var obj in resources)
            {
                if (null == obj)
                    continue;

                Effect effect = obj.GetComponent<Effect>();
                if (null != effect && effect.exclusiveScene != Define.Scene.No && effect.exclusiveScene != LoadingCon.currentScene)
                    continue;

                rawPrefabs.Add(obj);
            }
            resources = null;


            Evaluation.ASSERT(null == prefabs);
            prefabs = new Dictionary<Define.EffectType, GameObject>();
        }

        /// <summary>
        /// Handles one step for the loading screen. It returns 1 after each prefab, even one
        /// without an Effect that is just consumed. It returns 0 once the list is empty and then
        /// drops rawPrefabs. Two prefabs with the same info.type make Dictionary.Add throw.
        /// </summary>
        private int Load()
        {
            if (rawPrefabs.Count == 0)
            {
                rawPrefabs = null; // resource request have to be discard for the resource releasing
                return 0;
            }


            // create prefab Holder
            var prefab = rawPrefabs[0];
            rawPrefabs.RemoveAt(0);
            {
                Effect comp = prefab.GetComponent<Effect>();
                if ( null == comp )
                    return 1;

                // The copy is deactivated and parked under the Prefab holder. Clones made from it
                // start inactive, so Create's SetActive(true) is what runs their Awake and
                // OnEnable.
                GameObject newInst = Instantiate(prefab) as GameObject;
                newInst.name = prefab.name;
                newInst.transform.parent = prefapHolder;
                newInst.SetActive( false );

                // cache prefab reference
                Effect newComp = newInst.GetComponent<Effect>();
                prefabs.Add( newComp.info.type, newInst );
            }

            return 1;
        }





        /// <summary>
        /// Returns the most recently released instance of the type when one is cached, last in
        /// first out, and otherwise a new clone of the holder copy. Returns null when no prefab of
        /// that type was loaded, e.g. one excluded for this scene. Any returned instance is active
        /// and parented under the Instance holder.
        /// </summary>
        public Effect Create(Define.EffectType fxType) 
        {
            LinkedList<Effect> list;
            if (caches.TryGetValue(fxType, out list))
            {
                if (list.Last != null)
                {
                    var result = list.Last.Value;
                    list.RemoveLast();

                    result.gameObject.SetActive(true);
                    result.transform.parent = instanceHolder;
                    return result;
                }
            }
            else
            {
                // This empty list is what lets Release later add instances of the type.
                list = new LinkedList<Effect>();
                caches.Add(fxType, list);
            }


            GameObject prefab = null;
            if (!prefabs.TryGetValue(fxType, out prefab))
                return null;

            GameObject newEffect = Instantiate(prefab) as GameObject;
            {
                newEffect.transform.parent = instanceHolder;
                newEffect.SetActive(true);
            }

            return newEffect.GetComponent<Effect>();
        }

        /// <summary>
        /// Needs the type to have gone through Create first, otherwise caches[...] throws
        /// KeyNotFoundException. Deactivating the object also stops its coroutines.
        /// </summary>
        public void Release(Effect fx)
        {
            fx.gameObject.SetActive(false);
            fx.transform.parent = cacheHolder;

            caches[fx.info.type].AddLast(fx);
        }
    }
}
