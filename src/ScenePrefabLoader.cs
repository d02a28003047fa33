/*
 * Loads lobby UI panel prefabs asynchronously on request and, once one is instantiated, raises the
 * lobby event that asked for it again. OnEvent maps each handled LobbyButtonEvent action, or a
 * finished lobby scene load while the notice is not closed, to a prefab path and passes it to
 * Load. Load keeps one Memento at a time. The Memento is a child GameObject that copies the
 * event's fields, shows the loading shield, starts the request, and on completion adds the panel
 * under the parent and runs Close. Close waits two frames, raises the event again, removes the
 * shield and destroys its own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

namespace RALNEZO
{
	public class ScenePrefabLoader : MonoSingletonUndyingPassive<ScenePrefabLoader>, EventManager.IHandler
	{
		private Memento memento;
		public ScenePrefabLoader()
		{
			
		}
        private void Awake()
        {
            // Without the AsyncLoadPanels debug entry the component destroys its own GameObject
            // and returns before registering, so it never subscribes to either event.
            if (!BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels"))
            {
                Destroy(this.gameObject);
                return;
            }
            LobbyButtonEvent.Register(this);
            SceneLoadCompleted.Register(this);
        }
		private void OnDestroy()
		{
            if (null != memento)
            {
                 memento.Dispose();
                 memento = null;
            }
            LobbyButtonEvent.Unregister(this);
            SceneLoadCompleted.Unregister(this);
		}

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is LobbyButtonEvent)
            {
                var ev = iEvent as LobbyButtonEvent;
                switch (ev.action)
                {
                    case Define.LobbyAction.RankOpen:
                        Load(iEvent as LobbyButtonEvent, "Prefab/UI/NEW/05Rank/RankingPanel_N.prefab", LobbyUIRoot.Inst.gameObject);
                        break;
                    case Define.LobbyAction.FriendOpen:
                        Load(iEvent as LobbyButtonEvent, "Prefab/UI/01Lobby/06Friend/FriendsPanel.prefab", LobbyUIRoot.Inst.gameObject);
                        break;
                    case Define.LobbyAction.StageOpen:
                        Load(iEvent as LobbyButtonEvent, "Prefab/UI/00_1StagePlay/1StageSelectPanel.prefab", LobbyUIRoot.Inst.gameObject);
                        break;
                    case Define.LobbyAction.OpenNotice:
						Load(iEvent as LobbyButtonEvent, "Prefab/UI/03_Notice_GM/Notice_GMPanel.prefab", LobbyUIRoot.Inst.gameObject);
                        break;
                    case Define.LobbyAction.ShopOpen:
                        Load(iEvent as LobbyButtonEvent, "Prefab/UI/NEW/02Shop/ShopPanel_N.prefab", LobbyUIRoot.Inst.gameObject);
						break;
					case Define.LobbyAction.GarageOpen:
						Load(iEvent as LobbyButtonEvent, "Prefab/UI/NEW/01Garage/GaragePanel_N.prefab", LobbyUIRoot.Inst.gameObject);
						break;
					// FriendUpdate, and any action not listed here, loads nothing.
					case Define.LobbyAction.FriendUpdate:
						break;
                }
            }
            else if (iEvent is SceneLoadCompleted)
            {
                var ev = iEvent as SceneLoadCompleted;
                // This branch opens the notice panel automatically after the lobby finishes
                // loading. Open copies action, extraData and panelDepth out of the event, so
                // disposing evt right after Load does not affect the pending load.
                if (ev.step == Loading.Step.Finished1 && !NoticeUIManager.isClosed && ev.scene == Define.Scene.Lobby)
                {

					var evt = LobbyButtonEvent.Instance();
					evt.action = Define.LobbyAction.OpenNotice;

					Load(evt, "Prefab/UI/03_Notice_GM/Notice_GMPanel.prefab", LobbyUIRoot.Inst.gameObject);
					evt.Dispose();
					evt = null;
                }
            }
        }

		void Load(LobbyButtonEvent iEvent, string path, GameObject parent)
		{
			// While a memento's request is still pending, a new request is dropped rather than
			// queued.
			if (null != memento && memento.assetRequest != null)
			{
				return;
			}
			if (null != memento)
			{
				memento.Dispose();
				memento = null;
			}
			memento = Memento.Create(iEvent, path, parent);
		}

		class Memento : MonoBehaviour
		{
			/// <summary>
			/// Each Memento creates its own AssetRequest in this field initializer. Close and
			/// Dispose set it to null, and that null is what Load's guard checks.
			/// </summary>
			public AssetRequest assetRequest = AssetRequest.Create();
			public Define.LobbyAction action;
			public int extraData;
			public int panelDepth;
			public GameObject parent;

			public Memento()
			{
			}

			public static Memento Create(LobbyButtonEvent iEvent, string path, GameObject parent)
			{
				var current = new GameObject("SceneLoader");
				var memento = current.AddComponent<Memento>();
				memento.Open(iEvent, path, parent);

				current.transform.parent = ScenePrefabLoader.INST.transform;
				return memento;
			}
			public void Open(LobbyButtonEvent iEvent, string path, GameObject _parent)
			{
                Dev.Log.Warning("Start Load : " + path);
                LoadingCon.Inst.InstantShield(true);

				this.action = iEvent.action;
				this.extraData = iEvent.extraData;
				this.panelDepth = iEvent.panelDepth;
				this.parent = _parent;

				this.assetRequest.LoadAsync(ABType.Prefab_UI, path, this.OnLoadCompleted);


			}
			void OnDestroy()
			{

                Dev.Log.Warning("OnDestroy");

			}
			IEnumerator Close()
			{
                Dev.Log.Warning("begin Close. waiting..");
				yield return null;
				yield return null;
                
				Dev.Log.Warning("begin notify");

				var evt = LobbyButtonEvent.Instance();
				evt.action = this.action;
				evt.extraData = this.extraData;
				evt.panelDepth = this.panelDepth;
				// assetRequest is still set while this event runs. If Execute delivers the event
				// straight back to ScenePrefabLoader.OnEvent, Load's guard returns instead of
				// loading the same panel again.
				evt.Execute();

                Dev.Log.Warning ("end notify");

				parent = null;
				assetRequest = null;
                LoadingCon.Inst.InstantShield(false);

                Dev.Log.Warning("remove shield");

                GameObject.Destroy(this.gameObject);
			}

			public void Dispose()
			{
				this.parent = null;
				if (this.assetRequest != null)
					this.assetRequest.Close();
				this.assetRequest = null;
			}

			public void OnLoadCompleted(ref AssetRequest request)
			{
                GameObject go = null;

                Dev.Log.Warning("OnLoadCompleted");

                // With no parent the prefab is instantiated at the scene root; otherwise
                // NGUITools.AddChild places it under the parent.
                if (null == parent)
				{
					go = Instantiate(request.Asset) as GameObject;
				}
				else
				{
					go = NGUITools.AddChild(parent, request.Asset as GameObject);
				}
                Dev.Log.Warning("instantiated");
				this.StartCoroutine(this.Close());
			}
		}
	}
}
