/*
 * Draws a vehicle's stickers into a texture. A CreateDecal DecalInfoEvent supplies a vehicle and
 * decal id. The id's texture is loaded asynchronously, and the callback spawns one child widget
 * per stored position, placed on its face of a 512-pixel layout. A coroutine then renders the
 * decal camera into a new RenderTexture and hands it out through a DrawDecal event. Finally it
 * hides the root and destroys the children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO {
	/// <summary>
	/// Pixel bounds of one vehicle face in a 512-pixel layout running from 0 to 511. Top is smaller
	/// than bottom, so y grows downward.
	/// </summary>
	public class DecalRect {
		public float decalLeft;
		public float decalRight;
		public float decalTop;
		public float decalBottom;

		public DecalRect() {}

		public DecalRect(float left, float right, float top, float bottom) {
			decalLeft = left;
			decalRight = right;
			decalTop = top;
			decalBottom = bottom;
		}
	}

	public class DecalRenderTex : MonoBehaviour, EventManager.IHandler {
		//스티커 경계선 정의
		public enum DecalArea {
			Roof,	//윗면
			Left,	//왼쪽면
			Right,	//오른쪽면
			Bumper,	//범퍼
			Trunk,	//트렁크
			All,
			/// <summary>
			/// Area is not a face. It is the face count and sizes the decalArea array.
			/// </summary>
			Area,
		};

		struct DecalInfo {
			public RALNEZO.Content.Flyweight.DecalInfo.DecalPos[] decalPos;
		};

		//스티커 붙일 위치 정보
		private GameObject go = null;								//gameObject변수 캐싱을 위함
		private DecalRenderTex.DecalInfo decalInfo = new DecalInfo();
		private AssetRequest assetRequest = AssetRequest.Create();	//Texture 로드요청
		private DecalRect[] decalArea = null;
		private List<GameObject> prefabList = null;
		/// <summary>
		/// True when there are no decal children left to destroy. The texture callback clears it
		/// before spawning children, and DestroyDecal sets it again, so repeated calls destroy only
		/// once.
		/// </summary>
		private bool isDestroyDecal = false;
		/// <summary>
		/// Kept so that a newer texture load can stop a render coroutine that is still waiting for
		/// frames.
		/// </summary>
		private Coroutine renderCoroutine = null;

		public GameObject root = null;
		public GameObject prefabTex = null;							//스티커 텍스처 Clone Prefab
		public Camera decalCam = null;

		void Awake() {
			DecalInfoEvent.Register(this);
			go = gameObject;
			decalInfo = new DecalInfo();
			SetDecalArea();
			isDestroyDecal = true;
		}

		void OnDestroy() {
			DecalInfoEvent.Unregister(this);
		}

		public void OnEvent(IEvent iEvent) {
			if (iEvent is DecalInfoEvent) {
				DecalInfoEvent e = iEvent as DecalInfoEvent;
				switch (e.action) {
					case Define.DecalInfoAction.SetActive:
						root.SetActive(e.active);	//rendering용 object 비활성화
						DestroyDecal();
						break;
					case Define.DecalInfoAction.CreateDecal:
						// With this debug flag set, the event is ignored entirely, including the
						// root toggle.
						if (BinaryProperty.debugVars.ContainsKey("DontDrawDecal")) {
							return;
						}

						root.SetActive(e.active);	//rendering용 object 활성화
						DestroyDecal();

						// The root is toggled and old decals cleared first, so a CreateDecal with
						// active false only clears.
						if(false == e.active) {
							return;
						}

						RALNEZO.Content.Flyweight.Vehicle evt = e.iContent as RALNEZO.Content.Flyweight.Vehicle;
						RALNEZO.Content.Flyweight.Vehicle vehicle = null;

						// The vehicle is fetched from the pool by the event content's ID; if it is
						// not there, nothing is drawn.
						if (RALNEZO.Content.Flyweight.Vehicle.POOL.Get(evt.ID, out vehicle)) {
							ComposeStickerLayer(vehicle.DecalList[e.decalID], e.decalID);
						}
						break;
				}
			}
		}

		//set array info
		private void ComposeStickerLayer(RALNEZO.Content.Flyweight.DecalInfo.DecalPos[] pos, string decalId) {		
			//위치 정보 복사
			decalInfo.decalPos = pos;
			// For example, decal id 7 requests "Raw/Vehicle/Decal/7.bmp".
			string requestStr = string.Format("Raw/Vehicle/Decal/{0}.bmp", decalId);		//텍스처 리소스 경로 얻음
			assetRequest.LoadAsync(ABType.Raw_Vehicle_Decal, requestStr, RenderDecal);	//요청
		}

		//resource delete
		private void DestroyDecal() {
			// Children are destroyed only if some exist and they have not already been destroyed.
			if (0 < go.transform.childCount && false == isDestroyDecal) {
				isDestroyDecal = true;
				foreach (Transform obj in go.transform) {
					Destroy(obj.gameObject);
				}
			}
		}

		//request 스티커 Texture 로드 완료시 실행됨
		private void RenderDecal(ref AssetRequest request) {
			// On a failed load the method logs and returns, leaving the root as the event set it.
			if (null == request.Asset) {
				RALNEZO.Dev.Log.Error("[DC] failed to find decal texture");
				return;
			}

			isDestroyDecal = false;

			prefabList = new List<UnityEngine.GameObject>();
			// Each position gets its own child, and index i ties that child to its position in the
			// placement helper.
			for(int i = 0; i < decalInfo.decalPos.Length; i++) {					
				prefabList.Add(NGUITools.AddChild(go, prefabTex));
				RenderDecal(decalInfo.decalPos[i], i, (request.Asset as Texture));
			}

			// Any earlier render still in progress is stopped, so only the newest one publishes.
			if (null != renderCoroutine) StopCoroutine(renderCoroutine);
			renderCoroutine = StartCoroutine(RenderDecal());
		}

		//스티커 렌더링
		private IEnumerator RenderDecal() {
			// A new texture is made for every render. The DrawDecal listeners receive it, and this
			// class keeps no reference to it.
			RenderTexture rt = new RenderTexture(512, 512, 0);
			rt.wrapMode = TextureWrapMode.Clamp;
			rt.filterMode = FilterMode.Bilinear;

			root.SetActive(true);
			RenderTexture decalTex = decalCam.targetTexture;
			decalTex = rt;
			decalTex.Create();
			decalTex.useMipMap = false;
			decalCam.targetTexture = decalTex;
			decalCam.Render();

			yield return null;
			yield return null;

			// The texture is published two frames after Render, and the root is hidden a frame
			// after that.
			DecalInfoEvent evt = DecalInfoEvent.Instance();
			evt.decalRenTex = rt;
			evt.action = Define.DecalInfoAction.DrawDecal;
			evt.Execute();
			
			yield return null;

			root.SetActive(false);

			prefabList.Clear();
			prefabList = null;
			rt = null;

			// isDestroyDecal is still false here, so this removes the children spawned for this
			// render.
			DestroyDecal();
		}

		/// <summary>
		/// Face pixels become 0..1 fractions. For Roof (68, 436, 149, 362): width 368/511 and
		/// height 213/511, with top at 149/511, giving viewport (0.493, 0.5). Translate then scales
		/// by 368 and 213 pixels, so a stored translate of 0.5 keeps the decal centred.
		/// </summary>
		private void RenderDecal(RALNEZO.Content.Flyweight.DecalInfo.DecalPos decalPos, int num, Texture decalTex) {
			DecalRect decalRect = new DecalRect ();
			decalRect.decalLeft = decalArea[decalPos.decalPart].decalLeft / 511f;
			decalRect.decalTop = (511f - decalArea[decalPos.decalPart].decalTop) / 511f;
			decalRect.decalRight = decalArea[decalPos.decalPart].decalRight / 511f;
			decalRect.decalBottom = (511f - decalArea[decalPos.decalPart].decalBottom) / 511f;

			float decalLeft = decalRect.decalLeft;
			float decalTop = 1 - decalRect.decalTop;
			float decalWidth = decalRect.decalRight - decalRect.decalLeft;
			float decalHeight = decalRect.decalTop - decalRect.decalBottom;

			GameObject decalObj = prefabList[num];
			DecalPosition decalPosition = decalObj.GetComponent<DecalPosition>();
			decalPosition.scale = new Vector2(decalPos.scale.x, decalPos.scale.y);
			decalPosition.viewport = new Vector2 (decalWidth * 0.5f + decalLeft, 1 - (decalHeight * 0.5f + decalTop));

			float texWidth = decalArea[decalPos.decalPart].decalRight - decalArea[decalPos.decalPart].decalLeft;
			float texHeight = decalArea[decalPos.decalPart].decalBottom - decalArea[decalPos.decalPart].decalTop;
			decalPosition.translate = new Vector2 ((decalPos.translate.x - 0.5f) * texWidth, (decalPos.translate.y - 0.5f) * texHeight);
			decalPosition.rotate = decalPos.rotation;

			// Only an exact 1 counts as flipped; any other value means no flip.
			float flipX = decalPos.flip.x == 1 ? 1f : 0f;
			float flipY = decalPos.flip.y == 1 ? 1f : 0f;
			decalPosition.flip = new Vector2(flipX, flipY);
			decalPosition.InitPos();

			UITexture tex = decalObj.GetComponent<UITexture>();
			tex.mainTexture = decalTex;
			decalObj.SetActive(true);
		}

		// 스티커 그리기 경계 영역
		private void SetDecalArea() {
			// decalPos.decalPart indexes this six-entry array, so it must be between 0 and 5.
			decalArea = new DecalRect[(int)DecalArea.Area];
			decalArea[(int)DecalArea.Roof] = new DecalRect(68, 436, 149, 362);		//윗면
			decalArea[(int)DecalArea.Left] = new DecalRect(0, 511, 363, 511);		//왼쪽면
			decalArea[(int)DecalArea.Right] = new DecalRect(0, 511, 0, 148);		//오른쪽면
			decalArea[(int)DecalArea.Bumper] = new DecalRect(0, 67, 149, 362);		//범퍼
			decalArea[(int)DecalArea.Trunk] = new DecalRect(437, 511, 149, 362);	//트렁크
			decalArea[(int)DecalArea.All] = new DecalRect(0, 511, 0, 511);			//전체
		}
	}
}
