/*
 * Manages downloadable asset bundles through one persistent component published as INST. Its Start
 * coroutine builds the bundle table, reads the server's version file, and checks Unity's cache. If
 * any usable bundle is missing, it raises a NeedDownload event and waits for a Start event, then
 * loads every usable bundle from the cache or the server. Loader pulls assets out through
 * LoadAsset, LoadAssetAll and the async coroutines, and AssetRequest keeps per-bundle reference
 * counts with Lock and Unlock. Every five seconds UnloadRepeating unloads the bundles once none is
 * busy and a load has happened since the last pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace RALNEZO
{
	public partial class ABManager : MonoBehaviour, EventManager.IHandler
	{
		/// <summary>
		/// Actions carried by AssetBundleDownloadState: NeedDownload and Downloading are sent from
		/// here, and a received Start lets the Start coroutine continue.
		/// </summary>
		public enum State
		{
			None,
			NeedDownload,
			Start,
			Downloading,
		}

		public bool clearCache = false;
		/// <summary>
		/// Set in OnInitialStart and cleared in OnDestroy; Loader and AssetRequest test it for null
		/// before routing or locking.
		/// </summary>
		public static ABManager INST = null;

		/// <summary>
		/// One entry per ABType, indexed by the enum value; built by AssetBundleInfo.Init and given
		/// versions by ParseVersions. Entries rejected by IsUsable are never loaded here.
		/// </summary>
		private AssetBundleInfo[] assetBundles;
		/// <summary>
		/// Gate for Start: false while waiting for the download-start event, set true by OnEvent or
		/// directly when nothing needs downloading.
		/// </summary>
		private bool canProceed = false;

		/// <summary>
		/// Runs every five seconds through InvokeRepeating, but only when a load has set isDirty
		/// since the last pass, no unload is already running and LoadingCon is idle.
		/// </summary>
		private void UnloadRepeating()
		{
			if (unloadingUnusedAssets || assetBundles == null || LoadingCon.isBusy || !isDirty)
			return;

			// One busy usable bundle (locked, downloading or loading) postpones the whole pass to
			// the next tick.
			bool isBusy = false;
			foreach (AssetBundleInfo abi in assetBundles)
			{
				if (abi == null && null == abi.assetBundle)
				continue;

				if (IsUsable(abi.type) == false)
				continue;

				if (abi.isBusy)
				{
					isBusy = true;
					break;
				}
			}

			if (isBusy)
			return;

			foreach (AssetBundleInfo abi in assetBundles)
			{
				if (null == abi.assetBundle)
				continue;

				if (IsUsable(abi.type) == false)
				continue;

				// Unload(false) keeps objects already loaded from the bundle alive, so assets
				// handed out earlier stay valid.
				abi.assetBundle.Unload(false);
				Dev.Log.Normal("assetBundle Unloaded : " + abi.type);
			}

			UnloadUnusedAssets();

			// Cleared only after a full pass, so the next pass waits for another load.
			isDirty = false;
		}

		/// <summary>
		/// True when every usable bundle has been obtained by this manager; reports false for the
		/// whole reload while destroying is set.
		/// </summary>
		public bool isAllCached {
						get {
								if (destroying)
										return false;

								foreach (AssetBundleInfo abi in assetBundles) {
										if (IsUsable (abi.type) == false)
												continue;

										if (null == abi || abi.cached == false) {
												return false;
										}
								}
								return true;
						}
				}
				
				/// <summary>
				/// Checks the bundle reference itself, so it turns false after DestroyAllBundles
				/// until prepareBundles loads the bundles again.
				/// </summary>
				public bool isAllLoaded {
						get {
								if (destroying)
										return false;
								foreach (AssetBundleInfo abi in assetBundles) {
										if (IsUsable (abi.type) == false)
												continue;

										if (null == abi || null == abi.assetBundle) {
												return false;
										}
								}
								return true;
						}
				}
				
				/// <summary>
				/// Only bundles currently held are considered.
				/// </summary>
				public bool isBusy {
						get {
								bool busy = false;
								foreach (AssetBundleInfo abi in assetBundles) {
										if (IsUsable (abi.type) == false)
												continue;

										if (null == abi.assetBundle)
												continue;

										if (abi.isBusy) {
												busy = true;
										}
								}
								return busy;
						}
				}
				
				/// <summary>
				/// Concatenates the reason text of each held usable bundle; empty when none is
				/// busy.
				/// </summary>
				public string whyBusy {
						get {
								string busyReason = string.Empty;
								bool busy = false;
								foreach (AssetBundleInfo abi in assetBundles) {
										if (IsUsable (abi.type) == false)
												continue;

										if (null == abi.assetBundle)
												continue;

										busyReason += abi.whyBusy;
								}
								return busyReason;
						}
				}
				
				/// <summary>
				/// Does nothing when the DontCleanupAB debug var exists. destroying is set before
				/// the coroutine starts so the status properties report false at once.
				/// </summary>
				public void DestroyAllAssetsAndReload() {
						if (BinaryProperty.debugVars.ContainsKey ("DontCleanupAB"))
								return;

						destroying = true;
						StartCoroutine (destroyAllAssetsAndReload ());
				}

				public bool destroying = false;

				/// <summary>
				/// The first prepareBundles ensures every usable bundle is present.
				/// DestroyAllBundles then unloads them together with their objects and unused
				/// memory is released. The second prepareBundles fetches them again.
				/// </summary>
				private IEnumerator destroyAllAssetsAndReload() {
						yield return StartCoroutine (prepareBundles ());
						DestroyAllBundles ();
						yield return StartCoroutine (unloadUnusedAssets ());
						yield return StartCoroutine (prepareBundles ());
						
						destroying = false;
				}
				
				public bool TEST = false;
				
				/// <summary>
				/// True from UnloadUnusedAssets until its coroutine ends; UnloadRepeating skips
				/// while it is set.
				/// </summary>
				private bool unloadingUnusedAssets = false;
				/// <summary>
				/// Managed heap size in KB taken before the last unload, shown in the finish log.
				/// </summary>
				private long prevMem;
				
				/// <summary>
				/// Order matters: the table must exist before ParseVersions writes versions into
				/// it, and versions must be set before CheckNeedDownload and prepareBundles query
				/// the cache by URL and version.
				/// </summary>
				private IEnumerator Start() {
						TraceFontTexture ();

						string platform = GetPlatformString ();

						if (string.IsNullOrEmpty (platform)) {
								Dev.Log.Error ("[DC] ABManager. failed to parse platform name");
								yield break;
						}
						TraceFontTexture ();

						if (OnInitialStart (platform) == false) {
								yield break;
						}
						TraceFontTexture ();

						TraceFontTexture ();

						yield return StartCoroutine (ParseVersions (platform));

						TraceFontTexture ();

						// Registered only for the wait below, so OnEvent can receive the Start
						// action.
						AssetBundleDownloadState.Register (this);
						if (CheckNeedDownload ()) {
								canProceed = false;

								AssetBundleDownloadState evt = AssetBundleDownloadState.Instance ();
								evt.action = ABManager.State.NeedDownload;
								evt.Execute ();
						} else {
								canProceed = true;
						}
						TraceFontTexture ();

						// Polls once per frame until OnEvent sees State.Start.
						while (canProceed == false) {
								yield return null;
						}
						AssetBundleDownloadState.Unregister (this);
						TraceFontTexture ();

						yield return StartCoroutine (prepareBundles ());

						TraceFontTexture ();

						Trace ();

						TraceFontTexture ();
						TEST = true;
						TraceFontTexture ();
						// With the DontUnloadAB debug var the periodic unload is never scheduled,
						// so bundles stay loaded.
						if (BinaryProperty.debugVars.ContainsKey ("DontUnloadAB"))
								yield break;

						InvokeRepeating ("UnloadRepeating", 5.0f, 5.0f);
				}
				
				/// <summary>
				/// DestroyImmediate runs OnDestroy at once, clearing INST while the application
				/// shuts down.
				/// </summary>
				private void OnApplicationQuit() {
						DestroyImmediate (gameObject);
				}
				
				/// <summary>
				/// With INST null, Loader no longer routes to this manager and AssetRequest stops
				/// locking.
				/// </summary>
				private void OnDestroy() {
						INST = null;
						tmp = string.Empty;
				}
				
				private void Update() {
						TraceFontTexture ();
				}

				static string tmp = string.Empty;

				private void UnloadUnusedAssets() {
						if (unloadingUnusedAssets) {
								Dev.Log.Warning ("[DC] already unloading unused assets..");
						}
						TraceFontTexture ();

						// GetTotalMemory(true) forces a collection before measuring, and bytes are
						// divided by 1024: 2,097,152 bytes is stored as 2048.
						prevMem = (long)(System.GC.GetTotalMemory (true) / 1024f);
						unloadingUnusedAssets = true;
						StartCoroutine (unloadUnusedAssets ());
						TraceFontTexture ();
				}
				
				/// <summary>
				/// Waits a frame, then polls Resources.UnloadUnusedAssets until it is done, clears
				/// the flag and logs the heap size before and after.
				/// </summary>
				private IEnumerator unloadUnusedAssets() {
						Dev.Log.Normal ("UnloadUnusedAssets Start");

						yield return null;
						
						AsyncOperation request = Resources.UnloadUnusedAssets ();
						while (!request.isDone) {
								yield return null;
						}

			unloadingUnusedAssets = false;
			string mem = longEx.Thousand((System.Int64)(System.GC.GetTotalMemory(true) / 1024f));
			Dev.Log.Normal (string.Format ("UnloadUnusedAssets Finished : {0}kb -> {1}kb", longEx.Thousand (prevMem), mem));
		}

		/// <summary>
		/// Unload(true) also destroys every object loaded from the bundle. The reference count,
		/// loading state and loading list are reset so the entry looks never loaded.
		/// </summary>
		private void DestroyAllBundles() {
				if (assetBundles == null)
						return;
				Dev.Log.Normal ("AssetBundle Clean up");
				foreach (AssetBundleInfo abi in assetBundles) {
						if (null != abi && null != abi.assetBundle) {
								if (IsUsable (abi.type) == false)
										continue;

								Dev.Log.Normal ("[DC] Clean up [" + abi.type + "]");
								abi.assetBundle.Unload (true);
								abi.assetBundle = null;
								abi.referenceCnt = 0;
								abi.isLoading = false;
								abi.loadingList.Clear ();
						}
				}
		}

		/// <summary>
		/// Loads each usable bundle that is not held, one after another, after Unity's Caching
		/// system is ready. LoadFromCacheOrDownload uses the cached copy when URL and version match
		/// and downloads otherwise.
		/// </summary>
		private IEnumerator prepareBundles() {
						while (Caching.ready == false) {
								yield return null;
						}

						foreach (AssetBundleInfo abi in assetBundles) {
								if (null != abi.assetBundle)
										continue;

								if (IsUsable (abi.type) == false)
										continue;

								// Stall detection: the timer resets whenever progress grows and
								// adds frame time otherwise. At 30 frames per second with no
								// progress, about 600 frames pass before the 20-second limit ends
								// the coroutine with an error box.
								float prevProgress = 0.0f;
								float stuckedSec = 0.0f;
								using (WWW www = WWW.LoadFromCacheOrDownload (abi.remoteUrl, abi.version)) {
										while (www.isDone == false) {
												if (prevProgress < www.progress) {
														stuckedSec = 0.0f;
														prevProgress = www.progress;
												} else {
														stuckedSec += Time.deltaTime;
												}

												if (20.0f < stuckedSec) {
														MessageBox.Open ("SYS_ERR",
						       "Disconnected. Try again later.",
						       "Quit",
						       Utility.Quit,
						       MessageBox.Type.Message);
														Dev.Log.Error ("[DC] asset download stucked.");
														yield break;
												}

												ShowProgress (abi.type, www.progress);
												yield return null;
										}

										// A failed download stops the loop, so later bundles stay
										// unloaded.
										if (www.error != null) {
												MessageBox.Open ("SYS_ERR",
					       "Cannot download asset bundles",
					       "Quit",
					       Utility.Quit,
					       MessageBox.Type.Message);
												Dev.Log.Error ("[DC] asset download failed : " + www.error);
												break;
										}

										Evaluation.ASSERT (null == abi.assetBundle);

										abi.assetBundle = www.assetBundle;
										// isAllCached reads this flag.
										abi.cached = true;
										yield return null;
								}
						}
				}
				
				/// <summary>
				/// Loads one asset of a usable bundle for Loader. A bundle that is not held is
				/// fetched again, and isDownloading makes other callers wait for that fetch. A
				/// failed fetch still ends in OnLoadFinished(null), so the request's counters and
				/// lock stay balanced.
				/// </summary>
				public IEnumerator LoadAssetAsync(AssetRequest request) {
						while (Caching.ready == false) {
								yield return null;
						}

						AssetBundleInfo ab = assetBundles [(int)request.Type];
						while (ab.isDownloading) {
								yield return null;
						}

						if (null == ab.assetBundle) {
								Dev.Log.Normal ("down again : " + ab.type);
								ab.isDownloading = true;

								TraceFontTexture ();
								using (WWW www = WWW.LoadFromCacheOrDownload (ab.remoteUrl, ab.version)) {
										TraceFontTexture ();
										yield return www;
										if (www.error != null) {
												Dev.Log.Error ("[DC] asset bundle download failed : " + www.error);
										} else {
												ab.assetBundle = www.assetBundle;
												ab.cached = true;
										}
								}
								ab.isDownloading = false;
						}

						if (null == ab.assetBundle) {
								request.OnLoadFinished (null);
								yield break;
						}

						ab.isLoading = true;
						string path = request.Path;
						// Cuts the extension: Textures/Icon.png becomes Textures/Icon. The path
						// must contain a dot, or Remove receives -1 and throws.
						path = path.Remove (path.LastIndexOf ('.'));
						ab.loadingList.Add (path);

						TraceFontTexture ();
						Dev.Log.Normal ("assetBundle.LoadAsync start.. " + path);
						// Load is synchronous; the following yield delays the callback by one
						// frame.
						UnityEngine.Object asset = ab.assetBundle.Load (path, typeof(UnityEngine.Object));
						yield return null;
						// An exception from the callback is only logged, so the busy state below
						// is still cleared.
						try {
								TraceFontTexture ();
								request.OnLoadFinished (asset);
						} catch (System.Exception e) {
								Dev.Log.Error ("[DC] " + path);
								Dev.Log.Error (e.ToString ());
						}
						TraceFontTexture ();

						ab.isLoading = false;
						ab.loadingList.Remove (path);
						// Records that a load happened, enabling the next UnloadRepeating pass.
						isDirty = true;
						Dev.Log.Normal ("assetBundle.LoadAsync finished.. " + path);
				}
				
				/// <summary>
				/// Loads every asset of the request's bundle and delivers them in one
				/// OnLoadAllFinished call. Unlike LoadAssetAsync, it also waits while another load
				/// runs on the bundle. A bundle that cannot be fetched yields an empty array, which
				/// completes the request without running its callback.
				/// </summary>
				public IEnumerator LoadAllAsync(AssetRequest request) {
						while (Caching.ready == false) {
								yield return null;
						}

						TraceFontTexture ();
						AssetBundleInfo ab = assetBundles [(int)request.Type];
						while (ab.isDownloading || ab.isLoading) {
								yield return null;
						}

						if (null == ab.assetBundle) {
								ab.isDownloading = true;

								using (WWW www = WWW.LoadFromCacheOrDownload (ab.remoteUrl, ab.version)) {
										TraceFontTexture ();
										yield return www;
										TraceFontTexture ();
										if (www.error != null) {
												Dev.Log.Error ("[DC] asset bundle download failed : " + www.error);
										} else {
												ab.assetBundle = www.assetBundle;
												ab.cached = true;
										}
								}
								ab.isDownloading = false;
						}
						TraceFontTexture ();

						if (null == ab.assetBundle) {
								request.OnLoadAllFinished (new UnityEngine.Object[0]);
								yield break;
						}

						ab.isLoading = true;
						ab.loadingList.Remove (request.Type.ToString () + " All");

						Dev.Log.Normal ("assetBundle.Load .. " + request.Type);
						UnityEngine.Object[] assets = ab.assetBundle.LoadAll ();
						request.OnLoadAllFinished (assets);

						ab.isLoading = false;
						ab.loadingList.Remove (request.Type.ToString () + " All");
						isDirty = true;
						TraceFontTexture ();
				}
				
				/// <summary>
				/// While the count is above zero the bundle counts as busy, which postpones
				/// UnloadRepeating.
				/// </summary>
				public void Lock(ABType type) {
						AssetBundleInfo ab = assetBundles [(int)type];

						Evaluation.ASSERT (null != ab);
						++ab.referenceCnt;
				}

				public void Unlock(ABType type) {
						AssetBundleInfo ab = assetBundles [(int)type];

						Evaluation.ASSERT (null != ab);
						--ab.referenceCnt;
						// Clamped at zero: two Unlocks after one Lock leave 0, not -1, so a later
						// Lock still marks the bundle busy.
						if (0 > ab.referenceCnt)
								ab.referenceCnt = 0;
				}
				
				/// <summary>
				/// Only an AssetBundleDownloadState whose action is Start releases the wait in
				/// Start; everything else is ignored.
				/// </summary>
				public void OnEvent (IEvent iEvent) {
						if (iEvent is AssetBundleDownloadState) {
								AssetBundleDownloadState abEvent = iEvent as AssetBundleDownloadState;
								if (abEvent.action == State.Start) {
										canProceed = true;
								}
						}
				}

				/// <summary>
				/// Publishes INST, keeps this object across scene loads and builds the bundle table
				/// from the configured bundle type and version.
				/// </summary>
				private bool OnInitialStart(string platform) {
						INST = this;

						DontDestroyOnLoad (gameObject);

						string type = BinaryProperty.assetBundleType;
						string ver = BinaryProperty.assetBundleVersion;

						AssetBundleInfo.Init (type, ver, platform, out assetBundles);

						return true;
				}

				/// <summary>
				/// The returned name is the server folder used for the version file and bundle
				/// URLs.
				/// </summary>
				private string GetPlatformString() {

						string platform = "Android";

						return platform;
				}
				
				/// <summary>
				/// Downloads AssetVersions.txt and assigns bundle versions. A download error or a
				/// wrong first line opens an error box and throws. Each line is trimmed, skipped if
				/// it starts with //, and split on = or :.
				/// </summary>
				private IEnumerator ParseVersions(string platform) {
						string bundleType = BinaryProperty.assetBundleType;
						string bundleVer = BinaryProperty.assetBundleVersion;

						string fullpath = BinaryProperty.assetServerUrl + bundleType + "/" + bundleVer + "/" + platform + "/AssetVersions.txt";

						string url = Utility.EnsureFullpath (fullpath);
						Dev.Log.Normal ("asset bundle location : " + url);
						TraceFontTexture ();
						using (WWW www = new WWW(url)) {
								while (www.isDone == false) {
										yield return null;
								}

								if (www.error != null) {
										MessageBox.Open ("SYS_ERR",
						  "Cannot download asset version file.\nTry later please.",
						  "Quit",
						  Utility.Quit,
						  MessageBox.Type.Message);
										throw new System.Exception ("[DC] ABManager. asset version info download failed : " + www.error);
								}
								TraceFontTexture ();

								Dev.Log.Normal (www.text);
								// Splitting on both \n and \r turns CRLF endings into empty lines;
								// an empty line gives a single empty token that matches no ABType
								// name.
								string[] lines = www.text.Split (new char[]{ '\n', '\r' });
								char[] trims = new char[]{ ' ', '\t' };
								string head = lines [0].Trim ();
								if ("HEAD:DCMOBILEASSETBUNDLEVERSIONS" != head) {
										TraceFontTexture ();
										MessageBox.Open ("SYS_ERR",
						  "Invalid asset version file format.\nTry later please.",
						  "Quit",
						  Utility.Quit,
						  MessageBox.Type.Message);
										throw new System.Exception ("[DC] ABManager. invalid head : " + www.error);
								}

								// ROOTVERSION applies in file order, only to entries after it.
								// With ROOTVERSION=3, a line holding only a type name gets 3, the
								// name with =7 gets 7, and the name followed by a bare = gets 3.
								int rootVersion = 0;
								foreach (string l in lines) {
										string line = l.Trim (trims);
										TraceFontTexture ();

										if (line.StartsWith ("//")) {
												continue;
										}

										string[] tokens = line.Split (new char[]{ '=', ':' });
										if (0 == tokens.Length)
												continue;

										// This is a substring test, and int.Parse throws on a
										// non-numeric value.
										if (tokens [0].Contains ("ROOTVERSION")) {
												rootVersion = int.Parse (tokens [1].Trim ());
										} else if (2 > tokens.Length) {
												string type = tokens [0].Trim ();
												string[] enums = System.Enum.GetNames (typeof(ABType));
												foreach (string e in enums) {
														// Names must match an ABType name exactly; unknown
														// names are ignored.
														if (type == e) {
																int index = (int)System.Enum.Parse (typeof(ABType), e);
																AssetBundleInfo abi = assetBundles [index];
																abi.version = rootVersion;
														}
												}
										} else {
												string type = tokens [0].Trim ();
												string version = tokens [1].Trim ();
												string[] enums = System.Enum.GetNames (typeof(ABType));
												foreach (string e in enums) {
														if (type == e) {
																int index = (int)System.Enum.Parse (typeof(ABType), e);
																AssetBundleInfo abi = assetBundles [index];
																TraceFontTexture ();
																if (string.IsNullOrEmpty (version)) {
																		abi.version = rootVersion;
																} else {
																		abi.version = int.Parse (version);
																}
														}
												}
										}
								}
						}
				}

				/// <summary>
				/// Sends the bundle's enum index as curCount out of 17, the table size Init
				/// creates, with its download fraction; bytes are not tracked.
				/// </summary>
				private void ShowProgress(ABType type, float progress) {
						AssetBundleDownloadState evt = AssetBundleDownloadState.Instance ();
						evt.action = ABManager.State.Downloading;
						evt.totalCount = 17;
						evt.curCount = (int)type;
						evt.curProgress = progress;
						evt.curBytes = 0;
						evt.Execute ();
						TraceFontTexture ();
				}

				private void Trace() {
						foreach (AssetBundleInfo abi in assetBundles) {
								if (IsUsable (abi.type) == false)
										continue;

								Dev.Log.Normal ("Assetbundle - " + abi.type + " : " + abi.version + " : " + abi.remoteUrl + " : " + abi.cached);
						}
				}

				/// <summary>
				/// Returns true at the first usable bundle whose URL and version are not cached,
				/// false when all are.
				/// </summary>
				private bool CheckNeedDownload() {
						foreach (AssetBundleInfo abi in assetBundles) {
								if (IsUsable (abi.type) == false)
										continue;

								if (Caching.IsVersionCached (abi.remoteUrl, abi.version) == false) {
										TraceFontTexture ();
										return true;	// 하나라도 없다면 다운로드
								} else {
										TraceFontTexture ();
								}
						}
						return false;
				}

				/// <summary>
				/// Prefab_System, Prefab_UI and Raw_UITexture are not served from bundles: Loader
				/// reads them from Resources, and the loops here skip them.
				/// </summary>
				public static bool IsUsable(ABType type) {
						switch (type) {
						case ABType.Prefab_System:
						case ABType.Prefab_UI:
								return false;
						case ABType.Raw_UITexture:
								return false;
						default:
								return true;
						}
				}
				
				/// <summary>
				/// Set by every load and cleared by UnloadRepeating after a completed pass.
				/// </summary>
				private bool isDirty = false;
				/// <summary>
				/// Synchronous load that works only while the bundle is held; otherwise it logs an
				/// error and returns null. The extension is cut as in LoadAssetAsync, so the path
				/// needs a dot.
				/// </summary>
				public UnityEngine.Object LoadAsset(ABType type, string path) {
						AssetBundleInfo ab = assetBundles [(int)type];

						Evaluation.ASSERT (null != ab);
						if (null != ab.assetBundle) {
								path = path.Remove (path.LastIndexOf ('.'));

								Dev.Log.Normal ("assetBundle.Load .. " + path);
								isDirty = true;
								Object res = ab.assetBundle.Load (path);
								TraceFontTexture ();
								return res;
						}
						Dev.Log.Error ("[DC] 초기화 과정 외에는 Async로 호출하세요.");
						return null;
				}
				
				/// <summary>
				/// Returns only assets of type T from a held bundle, or null when the bundle is not
				/// loaded.
				/// </summary>
				public UnityEngine.Object[] LoadAssetAll<T>(ABType type) {
						AssetBundleInfo ab = assetBundles [(int)type];

						Evaluation.ASSERT (null != ab);
						if (null != ab.assetBundle) {
								Dev.Log.Normal ("assetBundle.LoadAll .. " + type);
								isDirty = true;

								UnityEngine.Object[] res = ab.assetBundle.LoadAll (typeof(T));
								TraceFontTexture ();
								return res;
						}
						Dev.Log.Error ("[DC] 초기화 과정 외에는 Async로 호출하세요.");
						return null;
				}
		}
}
