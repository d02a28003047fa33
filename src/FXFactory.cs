/*
 * Pools FX instances by their effect type string. Start filters the effect prefabs for the current
 * scene into a queue. Each Load call then takes one prefab from that queue, keeps an inactive
 * template of it under the Prefab holder and puts one pre-made instance in the cache. Create hands
 * out the most recently cached instance or clones the template, may play it and attach
 * FXAutoDestroy2, and records it in insts. Release undoes those steps and parks the instance under
 * the Cache holder. The static CREATE and RELEASE forward to Inst and do nothing while no factory
 * exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RALNEZO
{
	public class FXFactory : MonoBehaviour, EventManager.IHandler
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; Awake asserts that no other factory is already
        /// registered.
        /// </summary>
        public static FXFactory Inst = null;

        /// <summary>
        /// Free lists per type. Release appends to the end and Create takes from the end, so the
        /// most recently released instance is reused first.
        /// </summary>
        Dictionary<string, LinkedList<FX>> caches = new Dictionary<string, LinkedList<FX>>(); // KEY : fx.Type
        /// <summary>
        /// Instances currently handed out by Create. Release removes them from here, and
        /// OnGamePause walks this list.
        /// </summary>
        LinkedList<FX> insts = new LinkedList<FX>();
        /// <summary>
        /// Inactive templates, keyed by FX.effectType; Create clones these only when the cache for
        /// a type is empty.
        /// </summary>
        Dictionary<string, GameObject> prefabs = null; // KEY : gameObject.name

        Transform cacheHolder = null;
        Transform prefapHolder = null;

        /// <summary>
        /// Held between OnStartDrift and OnEndDrift; it has no FXAutoDestroy2, so only OnEndDrift
        /// releases it.
        /// </summary>
        FX        driftSound = null;

        /// <summary>
        /// Queue of filtered prefabs for Load to consume from the front; it is set to null once it
        /// runs empty.
        /// </summary>
        List<GameObject> rawPrefabs = null;


        public static FX CREATE(Define.FxType fxType, bool autoPlay, bool autoDestroy)
        {
            if (null == Inst)
                return null;

            return Inst.Create(fxType, autoPlay, autoDestroy);
        }

        public static void RELEASE(ref FX fx)
        {
            if (null == Inst)
                return;

            if (null == fx)
                return;

            Inst.Release(fx);
            // Nulling the caller's reference through ref keeps the caller from touching an
            // instance that now sits in the pool and may be handed to someone else.
            fx = null;
        }
        protected void Awake()
        {
            Evaluation.ASSERT(null == Inst);
            Inst = this;
        }
        protected void Start()
        {
            // This expects an "FX" child that holds "Prefab" and "Cache" children. If the "FX"
            // child is absent, FindChild yields null and the next line throws.
            Transform _holder = this.transform.FindChild("FX");
            prefapHolder  = _holder.FindChild("Prefab");
			cacheHolder   = _holder.FindChild("Cache");

            // This must run first, because loading.count below reads the size of the filtered list
            // that PrepareLoad builds.
            PrepareLoad();

            Loading loading = Loading.Instance();
            loading.cat = LoadingCon.currentScene == Define.Scene.Ingame ? Loading.Cat.FX_INGAME : Loading.Cat.FX_UI_MIDDLE;
            loading.step = Loading.Step.Regist;
            loading.count = rawPrefabs.Count;
            // Load consumes one queued prefab per call and returns 1, and returns 0 once the queue
            // is empty.
            loading.loader = Load;
            loading.Execute();
		}
		protected void OnEnable()
		{
		}
		protected void OnDisable()
		{
		}
		protected void OnDestroy()
		{
			// Clearing Inst here turns later static CREATE and RELEASE calls into no-ops instead
			// of calls on a destroyed factory.
			driftSound = null;

			if (null != caches)
			{
				foreach(KeyValuePair<string, LinkedList<FX>> cache in caches)
					cache.Value.Clear();

				caches.Clear();
				caches = null;
			}

            if (null != prefabs)
            {
                prefabs.Clear();
                prefabs = null;
            }

			if (null != insts)
			{
				insts.Clear();
				insts = null;
			}
            cacheHolder = null;
            prefapHolder = null;
			Inst = null;
		}

		public void OnEvent(IEvent iEvent)
		{
        }

        public void OnStartDrift()
        {
            // autoPlay without autoDestroy, so the skid sound keeps its instance until OnEndDrift
            // releases it.
            driftSound = Create(Define.FxType.PlayerSkidSound, true, false);
        }
        public void OnEndDrift()
        {
            Release(driftSound);
        }

        private void OnGamePause(bool pause)
        {
            foreach (FX inst in insts)
            {
                if (pause && !inst.IsPlaying())
                    inst.Pause();
            }
        }

        public void OnDangerousDrive()
        {
            // The one-shot effects below pass autoDestroy, so each returns to the pool by itself
            // once it stops playing.
            Create(Define.FxType.WindFlow, true, true);
        }

        public void OnPerfectDrift()
        {
            Create(Define.FxType.DriftPerfect, true, true);
        }

        public void OnCombo()
        {
            Create(Define.FxType.Combo, true, true);
        }

        private void LoadPrefabs()
        {
            prefabs = new Dictionary<string, GameObject>();

            AssetRequest request = AssetRequest.Create();
            request.LoadAllAsync(ABType.Prefab_FX2, "Prefab/FX2", OnLoadEachPrefab);
        }
        /// <summary>
        /// Per-asset callback for LoadAllAsync that applies the same filtering, template and
        /// pre-pooling steps as Load.
        /// </summary>
        private void OnLoadEachPrefab(ref AssetRequest request)
        {
            GameObject _prefab = request.Asset as GameObject;
            if (null == _prefab)
                return;

            FX _fx = _prefab.GetComponent<FX>();
            if (null == _fx)
                return;

            if (string.Empty == _fx.effectType)
                return;

            if (Define.FxType.None.ToString() == _fx.effectType)
                return;

            GameObject _obj = GameObject.Instantiate(_prefab) as GameObject;
            _obj.name = _prefab.name;
            _obj.transform.parent = this.prefapHolder;
            _obj.SetActive(false);
            _obj.GetComponent<FX>().Stop();
            // Dictionary.Add throws on a duplicate key, so two prefabs with the same effectType
            // cannot both be registered.
            prefabs.Add(_fx.effectType, _obj);

            // 미리 풀에 넣어 놔서 로딩 시점에 스파이크를 줄인다
            // GPU가 소모되는 게 고민점
            _obj = GameObject.Instantiate(_prefab) as GameObject;
            _fx = _obj.GetComponent<FX>();
            _fx.Stop();
            // This second clone goes straight into the cache; it was never in insts, so the search
            // in Release simply finds nothing.
            Release(_fx);
        }

        private void PrepareLoad()
        {
            GameObject[] rawPrefabs = Loader.Inst.ResourceAll<GameObject>(ABType.Prefab_FX2, "Prefab/FX2/Effect");
            Evaluation.ASSERT(!(0 == rawPrefabs.Length));

            this.rawPrefabs = new List<GameObject>(32);
            foreach (GameObject rawPrefab in rawPrefabs)
            {
                if (null == rawPrefab)
                    continue;

                FX _fx = rawPrefab.GetComponent<FX>();
                // Example: a prefab with exclusiveScene None is kept in any scene, while one
                // marked Ingame is dropped when the current scene is anything else.
                if (null == _fx || (Define.Scene.None != _fx.exclusiveScene && _fx.exclusiveScene != LoadingCon.currentScene))
                    continue;

                this.rawPrefabs.Add(rawPrefab);
            }

            // This nulls the local array, which shadows the field; the field keeps the filtered
            // list built above.
            rawPrefabs = null;
            // prefabs must not exist yet, and it is created here so that Load has a dictionary to
            // add templates to.
            Evaluation.ASSERT(null == prefabs);
            prefabs = new Dictionary<string, GameObject>();
        }

        private int Load()
        {
            if (this.rawPrefabs.Count == 0)
            {
                this.rawPrefabs = null;
                return 0;
            }

            GameObject _prefab = this.rawPrefabs[0];
            // Each call handles exactly one prefab from the front and returns 1 even when that
            // prefab is skipped, so every queued entry counts as one step.
            this.rawPrefabs.RemoveAt(0);

            FX _fx = _prefab.GetComponent<FX>();
            if (null == _fx)
                return 1;

            if (string.Empty == _fx.effectType)
                return 1;

            if (Define.FxType.None.ToString() == _fx.effectType)
                return 1;

            GameObject _obj = GameObject.Instantiate(_prefab) as GameObject;
            _obj.name = _prefab.name;
            _obj.transform.parent = this.prefapHolder;
            // The template is kept inactive and stopped so it neither renders nor plays; it serves
            // only as the source for clones.
            _obj.SetActive(false);
            _obj.GetComponent<FX>().Stop();
            prefabs.Add(_fx.effectType, _obj);

            // 미리 풀에 넣어 놔서 로딩 시점에 스파이크를 줄인다
            // GPU가 소모되는 게 고민점
            _obj = GameObject.Instantiate(_prefab) as GameObject;
            // Instantiate copies the source's active state, so this clone of the prefab starts
            // active until Release deactivates it.
            _fx = _obj.GetComponent<FX>();
            _fx.Stop();
            Release(_fx);

            return 1;
        }

        FX Create(Define.FxType fxType, bool autoPlay, bool autoDestroy)
        {
            // Until at least one template is registered, every request fails with null.
            if (null == prefabs || 0 == prefabs.Count)
            {
                Dev.Log.Error("[RALNEZO] fx list is not loaded yet");
                return null;
            }

            // 캐쉬에 넣어두고 쓰지 않는 FX 오브젝트가 있나 확인
            FX fx = null;
            LinkedList<FX> caches = null;
            if (this.caches.TryGetValue(fxType.ToString(), out caches))
            {
                if (null != caches.Last)
                {
                    // The instance was deactivated and reparented in Release. Play reactivates it,
                    // while without autoPlay it is handed out still inactive.
                    fx = caches.Last.Value;
                    caches.RemoveLast();

                    if (autoPlay)
                        fx.Play();

                    if (autoDestroy)
                        fx.gameObject.AddComponent<FXAutoDestroy2>();

                    insts.AddLast(fx);
                    return fx;
                }
            }
            else
            {
                // The empty list is made now so that a later Release of this type already finds
                // it.
                caches = new LinkedList<FX>();
                this.caches.Add(fxType.ToString(), caches);
            }

            // 캐쉬된 FX 오브젝트가 없을 경우에는 Prefab로부터 새롭게 FX 오브젝트를 생성한다
            GameObject prefab = null;
            // An unknown type returns null, and the empty cache list added above stays in place.
            if (false == prefabs.TryGetValue(fxType.ToString(), out prefab))
                return null;

            // Clones of an inactive template start inactive, so Play activates this one, and Stop
            // leaves it stopped and hidden.
            GameObject _obj = GameObject.Instantiate(prefab) as GameObject;
            fx = _obj.GetComponent<FX>();

            if (autoPlay)
                fx.Play();
            else
                fx.Stop();

            if (autoDestroy)
                fx.gameObject.AddComponent<FXAutoDestroy2>();

            insts.AddLast(fx);
            return fx;
        }

        void Release(FX fx)
        {
            // The break is needed because removing a node from a LinkedList during foreach
            // invalidates the enumerator.
            foreach (FX inst in insts)
            {
                if (inst.GetInstanceID() == fx.GetInstanceID())
                {
                    insts.Remove(inst);
                    break;
                }
            }

            FXAutoDestroy2 auto = fx.gameObject.GetComponent<FXAutoDestroy2>();
            // Dropping FXAutoDestroy2 keeps a pooled instance from polling and releasing itself
            // again while it sits in the cache.
            if (null != auto)
                Destroy(auto);

            fx.gameObject.SetActive(false);
            fx.transform.parent = cacheHolder;

            LinkedList<FX> caches = null;
            // Calling ToString on the string effectType returns the same text, so pooled instances
            // are keyed just like the templates.
            if (false == this.caches.TryGetValue(fx.effectType.ToString(), out caches))
            {
                caches = new LinkedList<FX>();
                this.caches.Add(fx.effectType.ToString(), caches);
            }

            caches.AddLast(fx);
        }
	}
}
