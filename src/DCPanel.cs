/*
 * Panel base class that orders NGUI panels by depth and tracks which one is in front through
 * shared static state. There are two kinds of panel. A normal panel shown at a positive depth
 * becomes currentPanel, and every open floating panel is closed. Floating panels are stacked in
 * floatingLink, newest last: the newest sits at FloatingShow and older ones step down by 4. Child
 * panels are collected once on first show and keep their original depths as offsets from the
 * parent depth. Dirty notifies whichever panel is now on top.
 */
using System.Collections.Generic;

using UnityEngine;
using RALNEZO;

namespace RALNEZO {
	public class DCPanel : MonoBehaviour {

		public static DCPanel lobbyMain = null;
		public static DCPanel currentPanel = null;
		public static LinkedList<DCPanel> floatingLink = new LinkedList<DCPanel>();
		/// <summary>
		/// Sends OnPanelVisible to the top panel only, in this priority: the newest floating panel,
		/// then currentPanel, then lobbyMain.
		/// </summary>
		public static void Dirty() {
			if(floatingLink.Last != null) {
				floatingLink.Last.Value.OnPanelVisible();
			} else if (null != currentPanel) {
				currentPanel.OnPanelVisible();
			} else if(null != lobbyMain) {
				lobbyMain.OnPanelVisible ();
			}
		}

		/// <summary>
		/// Higher depth draws above lower depth, so a MessageBox at 200 covers popups at 100 and
		/// floating panels at 30. Close is negative, which PanelDepthCtrl treats as leaving the
		/// front.
		/// </summary>
		public static class DepthConst {
			public const int Close = -5;
			public const int LobbyMain = 0;
			public const int PanelShow = 5;
			public const int FloatingShow = 30;
			public const int LobbyMainFrame = 40;
			public const int Tutorial = 60;
			public const int PopupShow = 100;
			public const int MessageBox = 200;
		}

		public enum Type {
			Normal,
			Floating
		}
		public Type panelType;

		#region interface ----------------------	
		
		virtual protected void _Awake() {}
		virtual protected void _Start() {}
		
		virtual protected void _OnDestroy() {}
		
		virtual protected void _Show() {}
		virtual protected void _Close() {}		
		
		virtual public void OnPanelVisible() {}
		#endregion --------------------------
		
		protected UIPanel panel;
		/// <summary>
		/// Falls back to a fresh GetComponent lookup when it is read before Awake has cached the
		/// panel.
		/// </summary>
		public UIPanel Panel {
			get {
				if (null == panel) {
					return GetComponent<UIPanel>();
				}
				return panel;
			}
		}

		private void Awake () {
			_Awake ();
			panel = GetComponent<UIPanel> ();
			Evaluation.ASSERT (panel);
		}
		
		void Start() {
			_Start ();
			// Every panel starts hidden at Close depth until PanelShow is called.
			PanelClose ();
		}
		
		private void OnDestroy() {
			_OnDestroy ();
			
			// Nulling childPanel makes any later SetChildDepth return early. The static references
			// are cleared so Dirty cannot call into a destroyed panel.
			panel = null;

			childPanel.Clear ();
			childPanel = null;
			
			depths.Clear ();
			depths = null;
			
			if (currentPanel == this) { currentPanel = null; }
			if (lobbyMain == this) { lobbyMain = null; }
		}
	
		protected GameObject Create(string path, string name, GameObject holder) {
			GameObject prefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject> (ABType.Prefab_UI, path);
			Evaluation.ASSERT (prefab);
			
			GameObject LobbyMainUi = NGUITools.AddChild (holder, prefab);
			LobbyMainUi.name = name;
			return LobbyMainUi;
		}

		// called main panel.
		protected void PanelDepthCtrl(int depth) {
			if(this == lobbyMain) {
				return;
			}

			if (panel.depth == depth) { return; }
			if(panelType != Type.Normal) { return; }
			
			panel.depth = depth;
			SetChildDepth(depth);

			if (0 < panel.depth &&  this != currentPanel) {
					if(floatingLink.Count != 0) {
						// Closes floating panels newest first. The loop relies on each PanelClose
						// removing its own node from floatingLink.
						while(floatingLink.Last != null) {
							DCPanel node = floatingLink.Last.Value;
							node.PanelClose();
						}
						floatingLink.Clear();
					}

			 		currentPanel = this;
			 		Dirty ();
			} else if (panel.depth < 0 && this == currentPanel) {
			 		currentPanel = null;
			 		Dirty ();
			}
		}

		// floating Panel is call popup, sub menu
		protected void FloatingDepthCtrl(int depth) {
			if(this == lobbyMain) { return; }
			if(panel.depth == depth) { return; }
			if(panelType != Type.Floating) { return; }

			if (0 < depth) {
				//logic for floating
				if (floatingLink.Contains(this)) {
					floatingLink.Remove(this);
				}
				if (floatingLink.Last != null) {
					int index = floatingLink.Count;
					foreach(DCPanel node in floatingLink) {
						int target = DepthConst.FloatingShow - index * 4;
						node.Panel.depth = target;
						node.SetChildDepth(target);
						index -=1;
					}
				}
				
				LinkedListNode<DCPanel> me = new LinkedListNode<DCPanel>(this);
				floatingLink.AddLast(me);

				//logic for floating
				panel.depth = DepthConst.FloatingShow;
				SetChildDepth(DepthConst.FloatingShow);
				this.gameObject.SetActive(true);
			} else {
				// Only the newest floating panel may close itself; closing any other panel leaves
				// the stack untouched.
				if(floatingLink.Last != null
				   && floatingLink.Last.Value != this) {
					return;
				}

				if(floatingLink.Last != null) {
					floatingLink.RemoveLast();
				}
				this.gameObject.SetActive(false);
				panel.depth = DepthConst.Close;
				SetChildDepth(DepthConst.Close);
			}
			
			Dirty();
		}
		
		/// <summary>
		/// Calls both depth controls; each one returns early unless panelType matches, so only one
		/// of them acts.
		/// </summary>
		public void PanelShow() {
			if (this == lobbyMain) { return; }
			
			this.gameObject.SetActive(true);
			_Show();
			CollectChild();
			PanelDepthCtrl(DepthConst.PanelShow);
			FloatingDepthCtrl(DepthConst.FloatingShow);
		}
		
		public void PanelClose() {
			if (this == lobbyMain) { return; }
			_Close();
			this.gameObject.SetActive(false);
			PanelDepthCtrl(DepthConst.Close);
			FloatingDepthCtrl(DepthConst.Close);
		}

		/// <summary>
		/// Child depth is its depth recorded at collection plus the parent depth. A child recorded
		/// at 2 becomes 7 when shown at PanelShow (5), and -3 when closed.
		/// </summary>
		public void SetChildDepth(int depth) {
			if (null == childPanel) { return; }
			
			int index = 0;
			foreach(UIPanel panel in childPanel) {
				panel.depth = depths[index++] + depth;
			}
		}

		private List<UIPanel> childPanel = new List<UIPanel>();
		private List<int> depths = new List<int>();
		/// <summary>
		/// Runs only once per panel, so the recorded depths are those from the first show. The
		/// panel's own UIPanel is excluded from the list.
		/// </summary>
		protected void CollectChild() {
			if(collectDone) { return; }
			LinkedList<UIPanel> rows = new LinkedList<UIPanel> ();
			Utility.CollectPanel (this.gameObject, ref rows);
			childPanel.Clear ();
			depths.Clear ();
			
			if (rows.Count != 0) {
				foreach(UIPanel panel in rows) {
					if(panel == this.panel) { continue; } 
					childPanel.Add(panel);
					depths.Add(panel.depth);
				}				
			}
			
			collectDone = true;
		}
		private bool collectDone = false;
		
	}
}
