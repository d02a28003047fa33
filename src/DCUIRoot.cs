/*
 * Base for scene roots that queue UI panel prefabs and load them through the shared Loading
 * process. A subclass queues panels with AppendSimplePanel and then calls DoLoad. DoLoad creates
 * the singletons and data tables, hands DoLoading to Loading as its loader with the queue length
 * as the count, and registers OnLoadComplete. Each DoLoading call loads and dequeues one panel. On
 * completion the scene type and step are broadcast through SceneLoadCompleted.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEZO.Content;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Flyweight;
using ItemAttrib = RALNEZO.Content.Flyweight.ItemAttrib;
using Random = UnityEngine.Random;

namespace RALNEZO {
	public class DCUIRoot : MonoBehaviour
    {
        /// <summary>
        /// One queued panel: the asset bundle type, the prefab path, the GameObject name, and
        /// whether the panel is created at scene root instead of under this object.
        /// </summary>
        protected struct Scene
        {
            public ABType abType;
            public string path;
            public string name;
            public bool  onRoot;
		}

        /// <summary>
        /// Queue of panels still to load. It is created by the first AppendSimplePanel call and
        /// cleared on disable, so DoLoad needs at least one queued panel to read its Count.
        /// </summary>
        protected List<Scene> list;

		public Define.Scene sceneType;
		public Loading.Step loadingStep;

		protected virtual void _Awake () {}
		private void Awake ()
		{
			_Awake();
		}

		private void OnDisable () {
			this.list = null;
		}

		protected void AppendSimplePanel(ABType abType, string path, string name, bool onRoot = false) {
			Scene scene;
			scene.abType = abType;
			scene.path = path;
			// The suffix goes on the name, not the path: AppendSimplePanel(t, "UI/Shop", "Shop")
			// later looks up "UI/Shop.prefab" and names the object "Shop.prefab".
			scene.name = name + ".prefab";
			scene.onRoot = onRoot;
            
			if(null == this.list) this.list = new List<Scene>();
			this.list.Add(scene);
		}

		protected void LoadSimplePanel (ABType abType, string path, string name, bool onRoot) {
			Dev.Log.Normal("[RALNEZO] Panel loading - " + path + " [" + name + "]");

			GameObject go = null;
			// Only retrieves an asset Loader already holds; a missing one is logged and that panel
			// is skipped.
			go = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(abType, path + ".prefab");

			if (null == go) {
                Dev.Log.Error( "[RALNEZO] UI Load failed : [" + path + "]");
				return;
			}

            // onRoot panels are cloned at scene root; the others are added as children of this
            // root through NGUITools.
            if(onRoot) go = Instantiate(go) as GameObject;
            else go = NGUITools.AddChild(this.gameObject, go);
            go.name = name;
		}

		/// <summary>
		/// Singletons and tables are created before Loading starts, ahead of any panel load.
		/// </summary>
		protected void DoLoad(Loading.Cat cat)
        {
			if(BinaryProperty.useInGameLog) MonoSingletonUndyingPassive<InGameLog>.CREATE();
			MonoSingletonUndyingPassive<Timer>.CREATE();
			MonoSingletonUndying<Loader>.INST();
			MonoSingletonUndying<Pref>.INST();
			Chatting.INST();
			MonoSingletonUndyingPassive<SoundManager>.CREATE();
			
			TableLoaderSingle<MainMissionPool>		.CREATE();
			TableLoaderSingle<DailyMissionPool>		.CREATE();
			TableLoaderSingle<PacketErrorPool> 	 	.CREATE();
		    TableLoaderSingle<CharacterUpgradePool> .CREATE();
		    TableLoaderSingle<CharacterPool> 	 	.CREATE();
		    TableLoaderSingle<LevelCapPool> 	 	.CREATE();
		    TableLoaderSingle<HUVPool> 	 			.CREATE();
		    TableLoaderSingle<ItemPool> 			.CREATE();
			TableLoaderSingle<ItemSetPool>			.CREATE();
		    TableLoaderSingle<Making>					.CREATE();
		    TableLoaderSingle<OptionPool>   		.CREATE();
		    TableLoaderSingle<QuestPool>    		.CREATE();
		    TableLoaderSingle<RandomBoxPool>		.CREATE();
		    TableLoaderSingle<NormalStagePool> 	 	.CREATE();
		    TableLoaderSingle<EventStagePool> 	 	.CREATE();
		    TableLoaderSingle<LoadingTipPool>    	.CREATE();
			TableLoaderSingle<ShopPool>				.CREATE();
			TableLoaderSingle<TrackPool> 			.CREATE();
		    TableLoaderSingle<TrafficPool> 	 		.CREATE();
		    TableLoaderSingle<VehicleUpgradePool>	.CREATE();
		    TableLoaderSingle<VehiclePool> 	 		.CREATE();
		    TableLoaderSingle<EventNationPool> 	 	.CREATE();
		    TableLoaderSingle<NormalNationPool> 	.CREATE();
		    TableLoaderSingle<BuildingGroupPool> 	.CREATE();
		    TableLoaderSingle<HUVGroupPool> 		.CREATE();
		    TableLoaderSingle<AchievePool> 			.CREATE();
			TableLoaderSingle<OpeningPool>			.CREATE();
			TableLoaderSingle<TutorialPool>			.CREATE();
		    TableLoaderSingle<ScenarioPool>    		.CREATE();

			TableLoaderSingle<ItemAttrib.BoosterPool>	.CREATE();
		    TableLoaderSingle<ItemAttrib.LightPool>		.CREATE();
		    TableLoaderSingle<ItemAttrib.DecalPool>		.CREATE();
		    TableLoaderSingle<ItemAttrib.PaintPool>		.CREATE();

			TableLoaderSingle<SlangFilterPool>		.CREATE();
			TableLoaderSingle<NickFilterPool>		.CREATE();
			TableLoaderSingle<LocalizePool>			.CREATE();
			
			TableLoaderSingle<DecalCarIDHelperPool>	.CREATE();
			TableLoaderSingle<DecalIDHelperPool>	.CREATE();
			TableLoaderSingle<DecalInfoPool>		.CREATE();
			
			if(MyAccount.Inst == null) new MyAccount();
			
			EventManager.INST();
			TutorialProcess.INST();

			Loading loading = Loading.Instance();
			loading.cat = cat;
			loading.step = Loading.Step.DoStart;
			// One loader step per queued panel.
			loading.count = this.list.Count;
			loading.loader = DoLoading;
			loading.onComplete = OnLoadComplete;
			loading.progressBar = true;
			loading.Execute();
		}
		
		/// <summary>
		/// Loads the head of the queue and removes it, and returns 1 on every call, including once
		/// the queue is empty.
		/// </summary>
		protected int DoLoading () {
			if (0 != this.list.Count)
			{
				Scene scene = this.list [0];
                LoadSimplePanel(scene.abType, scene.path, scene.name, scene.onRoot);

				this.list.RemoveAt (0);
			}

			return 1;
		}

		public void OnLoadComplete (Loading.Step step) {

			// sceneType must be set on the component before loading completes.
			Evaluation.ASSERT (sceneType != Define.Scene.None);

			this.loadingStep = step;

			SceneLoadCompleted sceneLoadCompleted = SceneLoadCompleted.Instance();
			sceneLoadCompleted.scene = this.sceneType;
			sceneLoadCompleted.step = step;
			sceneLoadCompleted.Execute();
		}
    }
}
