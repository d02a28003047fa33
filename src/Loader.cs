/*
 * Single entry point for loading assets. Types rejected by ABManager.IsUsable come from Resources
 * and the rest from ABManager's bundles. Resource and ResourceAll load synchronously, while
 * LoadAsync and LoadAllAsync run coroutines that complete an AssetRequest.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

namespace RALNEZO
{
	public class Loader : MonoSingletonUndying<Loader>
	{
		public T GetLoadedAsset<T>(ABType type, string path) where T : UnityEngine.Object {
		    return this.Resource<T>(type, path);
		}
		
		public T Resource<T>(ABType type, string path) where T : UnityEngine.Object {
		    if (false == ABManager.IsUsable(type)) {
		        T asset = Resources.Load<T>(Utility.TrimFileExt(path));
		        return asset;
		    }
		    
			if (null != ABManager.INST) {
				UnityEngine.Object obj = ABManager.INST.LoadAsset(type, path);
				return obj as T;
			}
			// Without an ABManager a bundle type gives null.
			return (T)null;
		}
		
		public T[] ResourceAll<T>(ABType type, string path) where T : UnityEngine.Object {
			ABManager abm = ABManager.INST;
		    if (false == ABManager.IsUsable(type)) {
		        T[] assets = Resources.LoadAll<T>(Utility.TrimFileExt(path));
		        
			    return assets;
			}
		
			if (null != abm) {
				UnityEngine.Object[] objs = abm.LoadAssetAll<T>(type);
				// Copies into a typed array with as-casts.
				T[] assets = new T[objs.Length];
			    for (int i = 0; i < objs.Length; ++i)
			        assets[i] = objs[i] as T;
			    objs = null;
				return assets;
			}
			return new T[0];
		}

		public bool LoadAsync(ref AssetRequest request) {
		    this.StartCoroutine(this.loadAsync(request));
			return true;
		}
		
		/// <summary>
		/// The Resources branch waits one frame before completing the request. When ABManager is
		/// absent, a bundle request is never completed and its callback never runs.
		/// </summary>
		private IEnumerator loadAsync(AssetRequest assetRequest) {
			ABManager abm = ABManager.INST;
		
		    if (!ABManager.IsUsable(assetRequest.Type)) {
		        UnityEngine.Object asset = Resources.Load<UnityEngine.Object>(Utility.TrimFileExt(assetRequest.Path));
			    yield return null;
			       
				
				assetRequest.OnLoadFinished(asset);
			}
		
			else if (null != abm) {
				yield return StartCoroutine(abm.LoadAssetAsync(assetRequest));
			}
		}
		
		public void LoadAllAsync(ref AssetRequest request) {
		    this.StartCoroutine(this.loadAllAsync(request));
		}
		
		/// <summary>
		/// Same routing as loadAsync, delivering every asset at once through OnLoadAllFinished.
		/// </summary>
		private IEnumerator loadAllAsync(AssetRequest request) {
		    if (!ABManager.IsUsable(request.Type)) {
		        UnityEngine.Object[] assets = Resources.LoadAll<UnityEngine.Object>(Utility.TrimFileExt(request.Path));
			    yield return null;
			    
				request.OnLoadAllFinished(assets);
			}
		
			else if (null != ABManager.INST) {
				yield return StartCoroutine(ABManager.INST.LoadAllAsync(request));
			}
		}
	}
}
