/*
 * Login-scene UI root that publishes itself as Inst, queues the login panel prefab, then starts
 * the login loading category.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
	public class DCLoginUIRoot : DCUIRoot {
		public static DCLoginUIRoot Inst;

		protected override void _Awake() {
			Inst = this;
			sceneType = Define.Scene.Login;
		}

		void Start() {
			AppendSimplePanel (ABType.Prefab_UI, "Prefab/UI/Login/LoginPanel", "LoginPanel");
			DoLoad (RALNEZO.Loading.Cat.Login);
		}

		void OnDestroy() {
			Inst = null;
		}
	}
}
