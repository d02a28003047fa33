/*
 * Reusable handle for an asynchronous asset load. LoadAsync or LoadAllAsync records type, path and
 * callback, locks the bundle through ABManager and passes the handle to Loader, which later
 * completes it. The callback runs only when every request made on the handle has been answered,
 * and the handle is then cleared for reuse.
 */
using UnityEngine;
using System;

namespace RALNEZO
{
	public class AssetRequest
	{
		public delegate void OnAssetLoaded(ref AssetRequest request);

		private OnAssetLoaded callback;

		/// <summary>
		/// Open increments requestCount, and each result or Cancel increments receiveCount. After
		/// two LoadAsync calls, the first result (1 of 2) is dropped and the second runs the
		/// callback. A Cancel after one request makes the later result 2 against 1, so no callback
		/// runs.
		/// </summary>
		private int requestCount = 0;
		private int receiveCount = 0;

		private ABType type = ABType.Count;
		public ABType Type
		{
			get
			{
			    return this.type;
			}
		}

		private string path = string.Empty;
		public string Path
		{
			get
			{
			    return this.path;
			}
		}

		public object param = null;

		private UnityEngine.Object asset = null;
		public UnityEngine.Object Asset
		{
			get
			{
			    return this.asset;
			}
		}

		public OnAssetLoaded Callback
		{
			get
			{
			    return this.callback;
			}
		}

		private AssetRequest() {}

		public static AssetRequest Create() {
			return new AssetRequest();
		}
		
		public void LoadAsync(ABType _type, string _path, OnAssetLoaded _callback) {
		    // With the DisableUITexture debug var, Raw_UITexture requests are dropped: no lock and
		    // no callback.
		    if(BinaryProperty.debugVars.ContainsKey("DisableUITexture") && _type == ABType.Raw_UITexture) {
		        return;
			}
		
			this.Open(_type, _path, _callback);
			AssetRequest req = this;
			MonoSingletonUndying<Loader>.Inst.LoadAsync(ref req);
		}
		
		public void LoadAllAsync(ABType _type, string _path, OnAssetLoaded _callback) {
		    if(BinaryProperty.debugVars.ContainsKey("DisableUITexture") && _type == ABType.Raw_UITexture) {
		        return;
			}
			
			this.Open(_type, _path, _callback);
			AssetRequest req = this;
		    MonoSingletonUndying<Loader>.Inst.LoadAllAsync(ref req);
		}
		
		
		private void Open(ABType _type, string _path, OnAssetLoaded _callback) {
		    this.type = _type;
			this.path = _path;
			this.callback = _callback;

			++this.requestCount;

			this.Lock();
		}
		
		public void Close() {
		    this.asset = null;

			this.type = ABType.Count;
			this.path = string.Empty;

			this.callback = null;
		}
		
		public void Cancel() {
		    if (this.type == ABType.Count)
		        return;
		
			++this.receiveCount;
		}
		
		
		public void OnLoadFinished(UnityEngine.Object _asset) {
			++this.receiveCount;

			this.Unlock();
			
			if (this.requestCount == this.receiveCount) {
				this.asset = _asset;

				if (null != this.callback) {
					try {
						AssetRequest request = this;
						this.callback(ref request);
					} catch (Exception e) {
						Dev.Log.Error(e.ToString());
					}
				}
				this.asset = null;

			    this.Close();
			}
		}
		
		/// <summary>
		/// Runs the callback once per asset with Asset set to it. An exception stops the remaining
		/// calls, and an empty array runs none.
		/// </summary>
		public void OnLoadAllFinished(UnityEngine.Object[] _assets) {
			++this.receiveCount;

			this.Unlock();

			if (this.requestCount == this.receiveCount) {
				if (null != this.callback) {
					try {
						AssetRequest request = this;
						foreach (UnityEngine.Object obj in _assets) {
			                this.asset = obj;
							this.callback(ref request);
				        }
					} catch (Exception e) {
						Dev.Log.Error(e.ToString());
					}
				}

				this.Close();
			}
		}

		private void Lock() {
			if (null != ABManager.INST)
				ABManager.INST.Lock(this.type);
		}

		private void Unlock() {
			if (null != ABManager.INST && this.type != ABType.Count)
				ABManager.INST.Unlock(this.type);
		}
	}
}
