/*
 * Drives the loading screen and scene switches. A single object that survives scene loads receives
 * loading, stage, lobby and network events, and queues loader registrations into one LoadingWorker
 * per category. When a start request arrives, it runs the workers in key order as a coroutine
 * while a progress label and five step lights track the summed counts. Stage entry either sends a
 * start request and continues on the response event, or loads the in-game scene directly.
 * PopupPrefabLoader loads one popup prefab at a time under the instant shield and passes stored
 * arguments to the opened popup.
 */
using RALNEZO.Content;
using RALNEZO.Content.Helper;
using RALNEZO.Content.Instance;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
    /// <summary>
    /// Handles the six event types registered in Awake; OnEvent dispatches them by type.
    /// </summary>
    public class LoadingCon : MonoBehaviour, EventManager.IHandler
    {
        /// <summary>
        /// Pairs a category with its LoadingWorker. OnEvent clears the waiting flag on DoStart, and
        /// any worker still flagged holds the start back.
        /// </summary>
        public class Worker
        {
            public Loading.Cat category;
            public LoadingWorker worker = new LoadingWorker();
            public bool waiting = false;
            public Worker(Loading.Cat cat)
            {
                this.category = cat;
            }
        }

        /// <summary>
        /// Inst is set in Awake. isBusy is raised with a shield by QueryEnterStage, Show, DoStart
        /// and InstantShield(true), and lowered by Init, a failed StartStageRes and
        /// InstantShield(false). currentScene records the target of the latest scene load, and
        /// PerformLoad reads it.
        /// </summary>
        public static LoadingCon Inst = null;
        public static bool isBusy;
        public static Define.Scene currentScene;

        private UIPanel panel;
        /// <summary>
        /// Sorted by Loading.Cat, so PerformLoad runs workers in the enum's value order, whatever
        /// order Awake inserts them in.
        /// </summary>
        public System.Collections.Generic.SortedDictionary<Loading.Cat, Worker> workers = new SortedDictionary<Loading.Cat, Worker>();
        public GameObject shield;
        public GameObject instantShield;
        public GameObject myCamara;
        public GameObject net;
        public GameObject local;
        public Transform gear;
        public GameObject loadingScreen;
        public GameObject loadingTipRoot;
        public UILabel lBTip;
        public UILabel lblProgress;
        public GameObject light20;
        public GameObject light40;
        public GameObject light60;
        public GameObject light80;
        public GameObject light100;
        /// <summary>
        /// Sum of the counts registered since the last Init; curCount is progress toward it and is
        /// clamped to it. Awake's Init sets it to 0, so the starting value of 1 is replaced before
        /// any event is handled.
        /// </summary>
        private int maxCount = 1;
        private int curCount = 0;
        /// <summary>
        /// Cleared only after a load whose target scene was Lobby; until then ReadyNewScene hides
        /// the loading tips.
        /// </summary>
        private bool isFirstLoad = true;
        private RALNEZO.Content.Instance.IStage iSuspendedStage;

        /// <summary>
        /// raceBuddy and usableItems keep QueryEnterStage's arguments so that the later
        /// ContentChanged event can start LoadIngame with them.
        /// </summary>
        private long raceBuddy;
        private List<string> usableItems = new List<string>();

        /// <summary>
        /// Instantiates the loading prefab only when no instance exists; Inst is assigned by Awake
        /// rather than here.
        /// </summary>
        public static void CREATE()
        {
            if (null == Inst)
            {
                GameObject prefab = Resources.Load("UI/00Loading/01Main_Loading") as GameObject;
                GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                go.name = "LoadingUI";
                // pulling to Awake
            }
        }

        /// <summary>
        /// Keys are the six categories Awake adds; any other category throws KeyNotFoundException
        /// from the dictionary indexer.
        /// </summary>
        public RALNEZO.LoadingWorker.State GetState(Loading.Cat cat)
        {
            return this.workers[cat].worker.state;
        }

        private void OnApplicationQuit()
        {
            DestroyImmediate(gameObject);
        }

        /// <summary>
        /// Sets Inst and keeps this object across scene loads, so Application.LoadLevel calls leave
        /// it and its coroutines in place. Asserts the inspector references, subscribes to six
        /// event types, opens one worker per category, then hides all loading UI.
        /// </summary>
        private void Awake()
        {
            LoadingCon.Inst = this;
            DontDestroyOnLoad(this);

            this.panel = GetComponent<UIPanel>();

            Evaluation.ASSERT(panel);
            Evaluation.ASSERT(this.shield);
            Evaluation.ASSERT(this.instantShield);
            Evaluation.ASSERT(this.gear);
            Evaluation.ASSERT(this.net);
            Evaluation.ASSERT(this.loadingScreen);
            Evaluation.ASSERT(this.loadingTipRoot);
            Evaluation.ASSERT(this.lblProgress);
            Evaluation.ASSERT(this.lBTip);
            Evaluation.ASSERT(this.light20);
            Evaluation.ASSERT(this.light40);
            Evaluation.ASSERT(this.light60);
            Evaluation.ASSERT(this.light80);
            Evaluation.ASSERT(this.light100);

            // Each Register here is paired with an Unregister in OnDestroy.
            Loading        .Register(this);
            StageSelected  .Register(this);
            GoToLobby      .Register(this);
            WaitNetwork    .Register(this);
            ContentChanged .Register(this);
            StartStageRes  .Register(this);

            this.workers[Loading.Cat.Table     ] = new Worker(Loading.Cat.Table);
            this.workers[Loading.Cat.Login     ] = new Worker(Loading.Cat.Login);
            this.workers[Loading.Cat.Ingame    ] = new Worker(Loading.Cat.Ingame);
            this.workers[Loading.Cat.Lobby     ] = new Worker(Loading.Cat.Lobby);
            this.workers[Loading.Cat.StageList ] = new Worker(Loading.Cat.StageList);
            this.workers[Loading.Cat.Common    ] = new Worker(Loading.Cat.Common);

            // Open must run before any Register, because a new LoadingWorker has no node list
            // until Open creates it.
            foreach (var pair in this.workers)
            {
                var it = pair.Value;
                it.worker.Open(it.category);
                it.waiting = false;
            }

            this.SetNetworkWaitingUI(false);
            // Init zeroes maxCount and curCount and hides the camera, shield and local UI before
            // any event is handled.
            this.Init(false);
            this.instantShield.SetActive(false);
            LoadingCon.isBusy = false;
        }

        /// <summary>
        /// Unsubscribes, stops coroutines and closes every worker. workers is then set to null, so
        /// GetState and OnEvent's worker lookups cannot run after destruction.
        /// </summary>
        private void OnDestroy()
        {
            Dev.Log.Normal("Destroying " + gameObject.name);
            Loading        .Unregister(this);
            StageSelected  .Unregister(this);
            GoToLobby      .Unregister(this);
            WaitNetwork    .Unregister(this);
            ContentChanged .Unregister(this);
            StartStageRes  .Unregister(this);

            base.StopAllCoroutines();

            if (null != this.workers)
            {
                foreach (var pair in this.workers)
                {
                    var it = pair.Value;
                    it.worker.Close();
                    it.waiting = false;
                }
                this.workers.Clear();
                this.workers = null;
            }

            panel = null;
            gear = null;
            net = null;
        }

        /// <summary>
        /// StageSelected, GoToLobby, WaitNetwork and Loading are matched by exact type, while
        /// ContentChanged and StartStageRes use is, which also accepts derived types.
        /// </summary>
        public void OnEvent(IEvent iEvent)
        {
            var type = iEvent.GetType();

            if (typeof(StageSelected) == type)
            {
                StageSelected ev = iEvent as StageSelected;
                this.QueryEnterStage
                (
                      iStageInst: ev.iStageInst
                    , buddyNo: ev.raceBuddyNo
                    , items: ev.items
                );
            }
            else if (iEvent is ContentChanged)
            {
                ContentChanged ev = iEvent as ContentChanged;
                // Only a Stage or StageList change triggered by a StartStageRes continues the
                // online stage entry begun in QueryEnterStage, reusing the raceBuddy and
                // usableItems stored there.
                if (ev.contents == RALNEZO.Define.Contents.Stage || ev.contents == RALNEZO.Define.Contents.StageList)
                {
                    if (ev.triggerPacket is StartStageRes)
                    {
                        StartStageRes res = ev.triggerPacket as StartStageRes;
                        StartStageReq req = res.trigger as StartStageReq;
                        Evaluation.ASSERT(req);
                        // Looks the stage up with false first, and retries with true only when
                        // that returns null.
                        IStage stage = StageHelper.Find(req.id, false);
                        if (stage == null)
                            stage = StageHelper.Find(req.id, true);
                        base.StartCoroutine(this.LoadIngame(stage, "dev", raceBuddy, usableItems));
                    }
                }
            }
            else if (iEvent is StartStageRes)
            {
                StartStageRes ev = iEvent as StartStageRes;
                // A nonzero error code ends the attempt: the shield raised by QueryEnterStage is
                // dropped and isBusy cleared, with no scene load.
                if (ev.errorcode != 0)
                {
                    this.shield.SetActive(false);
                    LoadingCon.isBusy = false;
                }
            }
            else if (typeof(GoToLobby) == type)
            {
                this.LoadLobby();
            }
            else if (typeof(RALNEZO.WaitNetwork) == type)
            {
                RALNEZO.WaitNetwork ev = iEvent as RALNEZO.WaitNetwork;
                this.SetNetworkWaitingUI(ev.waiting);
            }
            else if (typeof(Loading) == type)
            {
                Loading ev = iEvent as Loading;
                // Regist only queues the loader and adds its count to maxCount. DoStart queues its
                // loader the same way and then tries to start the whole load.
                if (ev.step == Loading.Step.DoStart || ev.step == Loading.Step.Regist)
                {
                    this.workers[ev.cat].worker.Register(ev);
                    this.maxCount += ev.count;

                    if (ev.step == Loading.Step.DoStart)
                    {
                        this.shield.SetActive(true);
                        LoadingCon.isBusy = true;
                        this.workers[ev.cat].waiting = false;
                        // Becomes true if any worker is still flagged waiting, which holds the
                        // start back; the sender's own flag was cleared just above.
                        bool everybodyReady = false;
                        foreach (var pair in this.workers)
                        {
                            everybodyReady |= pair.Value.waiting;
                        }
                        if (!everybodyReady)
                        {
                            // Every flag is cleared before StartLoad, so a flag left from this
                            // round cannot hold back the next DoStart.
                            foreach (var pair in this.workers)
                            {
                                pair.Value.waiting = false;
                            }
                            this.StartLoad(ev.progressBar);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blocks input with instantShield and the platform activity indicator. Init does not touch
        /// this shield, so a true call must be matched by a false one, as Memento does in open and
        /// close. It also sets isBusy, so InstantShield(false) clears isBusy even while the main
        /// shield is up.
        /// </summary>
        public void InstantShield(bool block)
        {
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
            Dev.Log.Warning("InstantShield : " + block);

            if (block)
            {
                Handheld.StartActivityIndicator();
            }
            else
            {
                Handheld.StopActivityIndicator();
            }

            this.instantShield.SetActive(block);
            LoadingCon.isBusy = block;
        }

        /// <summary>
        /// The camera is turned off only when the loading UI (local) is inactive, so a network wait
        /// that ends mid-load leaves the loading view showing.
        /// </summary>
        private void SetNetworkWaitingUI(bool waiting)
        {
            if (waiting)
            {
                this.myCamara.SetActive(true);
            }
            else
            {
                if (!local.activeInHierarchy)
                    this.myCamara.SetActive(false);
            }
            this.net.SetActive(waiting);
        }

        /// <summary>
        /// Raises the shield, stores the buddy and items, and puts the stage in Pref. Online, with
        /// the tutorial shut down, it sends StartStageReq and returns; loading then continues from
        /// ContentChanged or stops on a StartStageRes error. Otherwise LoadIngame starts at once.
        /// </summary>
        private void QueryEnterStage(IStage iStageInst, long buddyNo, List<string> items)
        {
            this.shield.SetActive(true);
            LoadingCon.isBusy = true;

            this.raceBuddy = buddyNo;
            usableItems.Clear();
            // Entries are copied into the field's own list, which the next call clears.
            foreach (var item in items)
                usableItems.Add(item);

            Pref.Inst.IStageInst = iStageInst;

            if (GameStartingInfo.onlineMode && TutorialManager.Inst.ShutdownTutorial)
            {
                StartStageReq req = RALNEZO.StartStageReq.Instance();
                req.friendhelp = buddyNo;
                req.id = StageHelper.ID(iStageInst);
                req.item = items;
                RALNEZO.Network.Proxy.Send(req);
                return;
            }

            base.StartCoroutine(this.LoadIngame(iStageInst, "dev", raceBuddy, usableItems));
        }

        /// <summary>
        /// Replaces the current scene with the Patch scene directly, without the ReadyNewScene step
        /// that the other loaders use.
        /// </summary>
        public void LoadAB()
        {
            currentScene = Define.Scene.Patch;
            Application.LoadLevel(currentScene.ToString());
        }

        /// <summary>
        /// GameRecord is initialised before the intermediate scene. The Pref values are set after
        /// ReadyNewScene finishes and before the Ingame scene is added.
        /// </summary>
        private IEnumerator LoadIngame(IStage iStageInst, string car, long raceBuddy, List<string> usableItems)
        {
            currentScene = Define.Scene.Ingame;
            GameRecord.Inst.Init(iStageInst);

            yield return base.StartCoroutine(this.ReadyNewScene());

            Pref.Inst.IStageInst = iStageInst;
            Pref.Inst.RaceBuddy = raceBuddy;
            Pref.Inst.PlayerCarName = car;
            Pref.Inst.UsableItems = usableItems;

            Application.LoadLevelAdditive(currentScene.ToString());
        }

        /// <summary>
        /// currentScene is set before the coroutine starts; PerformLoad compares it with Lobby to
        /// decide whether to clear isFirstLoad.
        /// </summary>
        public void LoadLobby()
        {
            currentScene = Define.Scene.Lobby;
            base.StartCoroutine(this.loadLobby());
        }

        private IEnumerator loadLobby()
        {
            yield return base.StartCoroutine(this.ReadyNewScene());
            Application.LoadLevelAdditive("Lobby");
        }

        public void LoadLogin()
        {
            currentScene = Define.Scene.Login;
            base.StartCoroutine(this.loadLogin());
        }

        private IEnumerator loadLogin()
        {
            yield return base.StartCoroutine(this.ReadyNewScene());
            Application.LoadLevelAdditive("Login");
        }

        /// <summary>
        /// Common first step of the lobby, login and in-game loads. Except on the first load, it
        /// shows a tip from LoadingTip.POOL and clears the background sprite name. It then shows
        /// the progress-bar UI and loads the ABDestroyer scene non-additively, so the current scene
        /// is replaced while this object survives. After three frames it waits, when ABManager
        /// exists, until that manager reports everything loaded, then one more frame before the
        /// caller adds its scene.
        /// </summary>
        private IEnumerator ReadyNewScene()
        {
            if (this.isFirstLoad)
            {
                this.loadingTipRoot.SetActive(false);
            }
            else
            {
                this.loadingTipRoot.SetActive(true);
                UISprite sprite = this.loadingScreen.GetComponent<UISprite>();
                if (null != sprite)
                {
                    sprite.spriteName = string.Empty;
                }
                this.lBTip.text = Content.Flyweight.LoadingTip.POOL.Get();
            }

            this.Show(true);
            this.myCamara.SetActive(true);
            this.Load("ABDestroyer");

            yield return null;
            yield return null;
            yield return null;

            if (null != ABManager.INST)
            {
                while (!ABManager.INST.isAllLoaded)
                {
                    yield return null;
                }
            }

            yield return null;
        }

        private void Load(string scene)
        {
            Application.LoadLevel(scene);
        }

        /// <summary>
        /// Calls Ready on every worker, which broadcasts a Starting event for each non-empty worker
        /// and marks empty ones Finished, then runs PerformLoad.
        /// </summary>
        private void StartLoad(bool progressBar)
        {
            StackViewer.Trace();
            this.Show(progressBar);
            foreach (var pair in this.workers)
            {
                LoadingWorker worker = pair.Value.worker;
                worker.Ready();
            }

            base.StartCoroutine(this.PerformLoad());
        }

        /// <summary>
        /// Resets the UI for a new load: label "  0%" and all five lights off. With a progress bar,
        /// the loading screen is shown, audio is muted and the gear hidden. Without one, only the
        /// gear shows and the volume stays at SoundManager's master volume.
        /// </summary>
        private void Show(bool progressBar)
        {
            this.lblProgress.text = "  0%";
            this.local.SetActive(true);
            this.loadingScreen.SetActive(progressBar);
            if (null != SoundManager.INST)
            {
                AudioListener.volume = (progressBar) ? 0.0f : SoundManager.INST.masterVolume;
            }
            this.shield.SetActive(true);
            LoadingCon.isBusy = true;
            this.light20.SetActive(false);
            this.light40.SetActive(false);
            this.light60.SetActive(false);
            this.light80.SetActive(false);
            this.light100.SetActive(false);
            this.gear.gameObject.SetActive(!progressBar);
        }

        /// <summary>
        /// Turns curCount/maxCount into a zero-padded percentage and lights at most one step per
        /// call, checking the highest threshold first. Example: curCount 3 and maxCount 8 give
        /// 0.375, rounded to 38, label "038%"; light20 is lit if off, and the method returns. A
        /// jump straight to 100 lights only light100 in that call. With maxCount 0, the label is
        /// emptied.
        /// </summary>
        private void UpdateProgressUI()
        {
            if (0 == this.maxCount)
            {
                this.lblProgress.text = string.Empty;
                return;
            }

            int percent = Mathf.RoundToInt(Mathf.Clamp((float)this.curCount / (float)this.maxCount, 0.0f, 1.0f) * 100.0f);
            this.lblProgress.text = string.Format("{0:D3}%", percent);

            if (100 <= percent && !this.light100.activeInHierarchy)
            {
                this.light100.SetActive(true);
                return;
            }
            if (80 <= percent && !this.light80.activeInHierarchy)
            {
                this.light80.SetActive(true);
                return;
            }
            if (60 <= percent && !this.light60.activeInHierarchy)
            {
                this.light60.SetActive(true);
                return;
            }
            if (40 <= percent && !this.light40.activeInHierarchy)
            {
                this.light40.SetActive(true);
                return;
            }
            if (20 <= percent && !this.light20.activeInHierarchy)
            {
                this.light20.SetActive(true);
                return;
            }
        }

        /// <summary>
        /// Runs the workers one after another in dictionary order. Positive counts advance
        /// curCount, clamped to maxCount, and refresh the UI; a 0 ends that worker's iteration;
        /// negative values only pass a frame. Every result, whatever its type, is followed by a
        /// one-frame yield, and the object itself is not handed to Unity. After all workers, it
        /// waits 0.1 s and calls Init.
        /// </summary>
        private IEnumerator PerformLoad()
        {
            this.myCamara.SetActive(true);
            foreach (var pair in workers)
            {
                LoadingWorker worker = pair.Value.worker;

                foreach (object result in worker.Load())
                {
                    if (result is Int32)
                    {
                        int count = Convert.ToInt32(result);

                        if (0 < count)
                        {
                            this.curCount = Mathf.Min(this.curCount + count, this.maxCount);
                            this.UpdateProgressUI();
                        }
                        else if (0 == count)
                        {
                            break;
                        }
                    }
                    yield return 0;
                }
            }

            yield return new WaitForSeconds(0.1f);

            // isFirstLoad turns false only here, so tips appear from the first scene switch after
            // a finished Lobby load.
            if (currentScene == Define.Scene.Lobby)
            {
                this.isFirstLoad = false;
            }
            
            this.Init(true);
        }

        /// <summary>
        /// Resets progress to 0/0, hides the loading UI, camera and shield, clears isBusy and
        /// restores the master volume that Show may have muted. Its StopAllCoroutines also ends
        /// PerformLoad, which calls this as its last step.
        /// </summary>
        private void Init(bool resetAB)
        {
            this.maxCount = 0;
            this.curCount = 0;
            base.StopAllCoroutines();
            this.UpdateProgressUI();
            this.local.SetActive(false);
            this.myCamara.SetActive(false);
            this.shield.SetActive(false);
            LoadingCon.isBusy = false;
            if (null != SoundManager.INST)
            {
                AudioListener.volume = SoundManager.INST.masterVolume;
            }
        }
    }

    /// <summary>
    /// Opens a popup by loading its prefab asynchronously; only one load runs at a time, held in
    /// memento.
    /// </summary>
    public class PopupPrefabLoader : MonoSingletonUndyingPassive<PopupPrefabLoader>
    {
        /// <summary>
        /// One popup load. It is created on a "PopupLoader" object under the singleton and raises
        /// InstantShield in open. It then starts LoadAsync with OnLoadCompleted as the callback and
        /// instantiates the asset when it arrives. Two frames later it calls Notify, drops the
        /// shield and destroys its own object. Subclasses store the popup's arguments and pass them
        /// on in Notify.
        /// </summary>
        private class Memento : MonoBehaviour
        {
            public GameObject parent = null;
            /// <summary>
            /// Set from creation until close or Dispose clears it; PopupPrefabLoader treats a
            /// non-null request as a load in progress.
            /// </summary>
            public AssetRequest assetRequest = AssetRequest.Create();

            /// <summary>
            /// Closes a pending request. It is called from PopupPrefabLoader.OnDestroy and before
            /// an old memento is replaced.
            /// </summary>
            public void Dispose()
            {
                this.parent = null;
                if (this.assetRequest != null)
                {
                    this.assetRequest.Close();
                }
                this.assetRequest = null;
            }

            protected static GameObject create()
            {
                return new GameObject("PopupLoader")
                {
                    transform = { parent = MonoSingletonUndyingPassive<PopupPrefabLoader>.INST.transform },
                };
            }

            protected void open(GameObject _parent)
            {
                LoadingCon.Inst.InstantShield(true);
                this.parent = _parent;
            }

            /// <summary>
            /// Notify runs two frames after the popup is instantiated. Clearing assetRequest first
            /// marks the load as done for PopupPrefabLoader's guard.
            /// </summary>
            protected IEnumerator close()
            {
                yield return null;
                yield return null;
                this.assetRequest = null;
                this.parent = null;
                Notify();
                LoadingCon.Inst.InstantShield(false);
                Destroy(this.gameObject);
            }

            /// <summary>
            /// With no parent, the asset is instantiated at the scene root; otherwise
            /// NGUITools.AddChild puts it under parent. Every Open* call passes LobbyUIRoot's
            /// object as the parent.
            /// </summary>
            protected void OnLoadCompleted(ref AssetRequest request)
            {
                GameObject go = null;
                if (null == this.parent)
                {
                    go = UnityEngine.Object.Instantiate(request.Asset) as GameObject;
                }
                else
                {
                    go = NGUITools.AddChild(this.parent, request.Asset as GameObject);
                }
                base.StartCoroutine(close());
            }

            /// <summary>
            /// Hook for subclasses; the base does nothing.
            /// </summary>
            protected virtual void Notify()
            {

            }
        }

        private class UserInfoViewerMem : Memento
        {
            private long userGid = 0L;

            /// <summary>
            /// Creates the loader object, adds this component and starts the load in one step.
            /// userGid is passed to UserInfoViewer.Inst.Open once the prefab is in place.
            /// </summary>
            public static Memento Create(long _userGID, string path, GameObject _parent)
            {
                GameObject go = Memento.create();
                UserInfoViewerMem it = go.AddComponent<UserInfoViewerMem>();
                it.Open(_userGID, path, _parent);
                return it;
            }

            public void Open(long _userGID, string path, GameObject _parent)
            {
                open(_parent);
                this.userGid = _userGID;
                this.assetRequest.LoadAsync(ABType.Prefab_UI, path, OnLoadCompleted);
            }

            protected override void Notify()
            {
                if (null != UserInfoViewer.Inst)
                {
                    UserInfoViewer.Inst.Open(this.userGid);
                }
            }
        }

        private class FullScreenViewerMem : Memento
        {
            private IContent iContent = null;

            /// <summary>
            /// Same pattern as UserInfoViewerMem, holding iContent for FullScreenViewer.Inst.Open.
            /// </summary>
            public static Memento Create(IContent iContent, string path, GameObject _parent)
            {
                GameObject go = Memento.create();
                FullScreenViewerMem it = go.AddComponent<FullScreenViewerMem>();
                it.Open(iContent, path, _parent);
                return it;
            }

            public void Open(IContent _iContent, string path, GameObject _parent)
            {
                open(_parent);
                this.iContent = _iContent;
                this.assetRequest.LoadAsync(ABType.Prefab_UI, path, OnLoadCompleted);
            }

            protected override void Notify()
            {
                if (null != FullScreenViewer.Inst)
                {
                    FullScreenViewer.Inst.Open(this.iContent);
                }
            }
        }

        private class DCPopupMem : Memento
        {
            Define.Contents con;
            DCModalDialog.YesHandle yes;
            DCModalDialog.NoHandle no;
            DCPopup.Optionable options;

            /// <summary>
            /// Holds the content id, handlers and options until Notify passes them to
            /// DCPopup.Inst.Open.
            /// </summary>
            public static Memento Create(Define.Contents con, DCModalDialog.YesHandle yes, DCModalDialog.NoHandle no, DCPopup.Optionable options, string path, GameObject _parent)
            {
                GameObject go = Memento.create();
                DCPopupMem it = go.AddComponent<DCPopupMem>();
                it.Open(con, yes, no, options, path, _parent);
                return it;
            }

            public void Open(Define.Contents _con, DCModalDialog.YesHandle _yes, DCModalDialog.NoHandle _no, DCPopup.Optionable _options, string path, GameObject _parent)
            {
                open(_parent);
                this.con = _con;
                this.yes = _yes;
                this.no = _no;
                this.options = _options;
                this.assetRequest.LoadAsync(ABType.Prefab_UI, path, OnLoadCompleted);
            }

            protected override void Notify()
            {
                if (null != DCPopup.Inst)
                {
                    DCPopup.Inst.Open(con, yes, no, options);
                }
            }
        }

        private Memento memento = null;

        private void Awake()
        {
        }

        /// <summary>
        /// Closes any pending request when the singleton is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (null != memento)
            {
                memento.Dispose();
                memento = null;
            }
        }

        /// <summary>
        /// A memento whose assetRequest is still set means a load is running, and the call is
        /// ignored. Once close destroys a finished loader, Unity's overloaded null comparison
        /// treats memento as null, so the next call goes straight to Create.
        /// </summary>
        public void OpenUserInfoViewer(long _userGID)
        {
            if (null != memento && null != memento.assetRequest)
                return;
            if (null != memento)
            {
                memento.Dispose();
                memento = null;
            }

            memento = UserInfoViewerMem.Create(_userGID, "Prefab/UI/99PopUp/UserInfoPanel.prefab", LobbyUIRoot.Inst.gameObject);
        }

        /// <summary>
        /// Same guard as OpenUserInfoViewer; iContent is handed to the viewer once its prefab is
        /// loaded.
        /// </summary>
        public void OpenFullScreenViewer(IContent iContent)
        {
            if (null != memento && null != memento.assetRequest)
                return;
            if (null != memento)
            {
                memento.Dispose();
                memento = null;
            }

            memento = FullScreenViewerMem.Create(iContent, "Prefab/UI/99PopUp/FullScreen/FullScreenViewer.prefab", LobbyUIRoot.Inst.gameObject);
        }

        /// <summary>
        /// Same guard; con, the handlers and options are held until the DCPopup prefab is loaded.
        /// </summary>
        public void OpenDCPopup(Define.Contents con, DCModalDialog.YesHandle yes, DCModalDialog.NoHandle no, DCPopup.Optionable options)
        {
            if (null != memento && null != memento.assetRequest)
                return;
            if (null != memento)
            {
                memento.Dispose();
                memento = null;
            }

            memento = DCPopupMem.Create(con, yes, no, options, "Prefab/UI/99PopUp/PopUpPanel.prefab", LobbyUIRoot.Inst.gameObject);
        }
    }
}
