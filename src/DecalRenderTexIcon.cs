/*
 * Builds a flat decal sheet for one vehicle and decal pair, then hands it on as a render texture.
 * A CreateDecal event looks the vehicle up in Vehicle.POOL and takes its placements for the
 * requested decal. It spawns one prefabTex child per placement and positions each child inside a
 * pixel rectangle of a 512 by 512 sheet, chosen by the placement's part index. A coroutine then
 * renders decalCam into a new RenderTexture, waits two frames and broadcasts a DrawDecal event
 * carrying that texture. On the next frame it hides root and removes the children; isDestroyDecal
 * makes that removal run once per batch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
    /////////////////////////////////////////////////////////////////////////////
    //
    // DecalRenderTexIcon
    // Decal情報よりデカールリストを作成
    //
    /////////////////////////////////////////////////////////////////////////////
    public class DecalRenderTexIcon : MonoBehaviour, EventManager.IHandler
    {
        // デカールに使用する部位
        public enum DecalArea
        {
            Roof = 0,
            Left,
            Right,
            Bumper,
            Trunk,
            All,
            //エリア数
            Area,
        }

        // Decal情報
        private struct DecalInfo
        {
            public string decalID;
            public RALNEZO.Content.Flyweight.DecalInfo.DecalPos[] decalPos;
        }
        /// <summary>
        /// Holds the decal ID and placements of the latest request; both RenderDecal overloads read
        /// decalPos from here, so ComposeStickerLayer must fill it first.
        /// </summary>
        private DecalInfo decalInfo;
        /// <summary>
        /// Pixel rectangles per DecalArea, indexed by a placement's decalPart; built once in Awake.
        /// </summary>
        private DecalRect[] decalArea;
        /// <summary>
        /// Children spawned for the current request, in placement order, so the positioning
        /// overload can fetch a child by index. Each request gets a new list, and the coroutine
        /// compares it with its own copy to tell whether a newer request has started.
        /// </summary>
        private List<GameObject> prefabList = null;
        /// <summary>
        /// True when the current batch needs no destroying; DestroyDecal acts only when it is
        /// false.
        /// </summary>
        private bool isDestroyDecal = false;

        /// <summary>
        /// ルート
        /// </summary>
        public GameObject root = null;

        /// <summary>
        /// デカールプレファブ
        /// </summary>
        public GameObject prefabTex = null;

        /// <summary>
        /// デカールカメラ
        /// </summary>
        public Camera decalCam = null;

        //起動時
        private void Awake()
        {
            // 情報開示イベント初期化
            DecalIconInfoEvent.Register(this);

            decalInfo = new DecalInfo();
            // Must run before any event arrives, since positioning indexes decalArea.
            SetDecalArea();
            //初回は飛ばす
            isDestroyDecal = true;
        }

        //終了時
        private void OnDestroy()
        {
            // 情報開示イベント解除
            DecalIconInfoEvent.Unregister(this);
        }

        //情報開示イベント
        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is DecalIconInfoEvent)
            {
                DecalIconInfoEvent argevt = iEvent as DecalIconInfoEvent;
                switch (argevt.action)
                {
                    case Define.DecalInfoAction.CreateDecal:

                        // Root follows the request's active flag; with active false the handler
                        // only hides root and clears old children.
                        this.root.SetActive(argevt.active);

                        //デカール破棄
                        DestroyDecal();

                        if (!argevt.active)
                        {
                            return;
                        }
                        Vehicle flyweight = argevt.iContent as Vehicle;
                        Vehicle flyVehicle;
                        // When the vehicle ID is not in the pool, nothing is built and no
                        // DrawDecal reply is sent.
                        if (Vehicle.POOL.Get(flyweight.ID, out flyVehicle))
                        {
                            // 各種Decal作成
                            ComposeStickerLayer(flyVehicle.DecalList[argevt.decalID], argevt.decalID, argevt.carID);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Decal作成(デカール一覧を管理)
        /// </summary>
        private void ComposeStickerLayer(RALNEZO.Content.Flyweight.DecalInfo.DecalPos[] pos, string decalId, string carID)
        {
            this.decalInfo.decalID = decalId;
            this.decalInfo.decalPos = pos;

            string decalfile_path = string.Format("Decal/{0}", decalId);
            // Resources.Load returns null for a missing asset, and the as cast gives null for a
            // non-texture; either way that null becomes every child's texture.
            UnityEngine.Texture tex = Resources.Load(decalfile_path) as Texture;
            RenderDecal(tex, carID, decalId);

        }

        /// <summary>
        /// デカール破棄
        /// </summary>
        private void DestroyDecal()
        {
            // Destroy takes effect only at end of frame, so destroyed children still count in
            // childCount for the rest of the frame; the flag keeps a second call in that frame
            // from destroying them again.
            if (0 < gameObject.transform.childCount && !isDestroyDecal)
            {
                isDestroyDecal = true;
                foreach (Transform child in gameObject.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }

        /// <summary>
        /// Decalレンダリング
        /// </summary>
        /// <param name="tex"></param>
        private void RenderDecal(Texture tex, string carID, string decalID)
        {
            // Marks the new batch as destroyable before any child exists.
            isDestroyDecal = false;
            this.prefabList = new List<GameObject>();
            for (int i = 0; i < this.decalInfo.decalPos.Length; i++)
            {
                // The list index matches placement index i, which the positioning overload uses to
                // find this child.
                this.prefabList.Add(NGUITools.AddChild(gameObject, this.prefabTex));
                RenderDecal(this.decalInfo.decalPos[i], i, tex);
            }
            // Rendering starts only after every child is placed.
            StartCoroutine(RenderDecal(carID, decalID));
        }

        /// <summary>
        /// Decalレンダリングコルーチン
        /// </summary>
        private IEnumerator RenderDecal(string carID, string decalID)
        {
            RenderTexture rt = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
            // Keeps this request's list; if another CreateDecal arrives before the coroutine ends,
            // prefabList points at the newer list and the cleanup at the end is skipped, so the
            // newer children survive.
            List<GameObject> ownList = this.prefabList;
            rt.wrapMode = TextureWrapMode.Clamp;
            rt.filterMode = FilterMode.Bilinear;


            this.root.SetActive(true);
            RenderTexture decalTex = this.decalCam.targetTexture;
            // The value read from targetTexture is overwritten at once; the camera ends up drawing
            // into the fresh texture rt.
            decalTex = rt;
            decalTex.Create();
            decalTex.useMipMap = false;
            this.decalCam.targetTexture = decalTex;
            //レンダリング
            decalCam.Render();
            //フレーム待ち
            yield return null;
            yield return null;

            // 情報開示イベント
            DecalIconInfoEvent evt = DecalIconInfoEvent.Instance();
            evt.action = Define.DecalInfoAction.DrawDecal;
            evt.decalRenTex = rt;
            evt.decalID = decalID;
            evt.carID = carID;
            // Listeners receive rt through decalRenTex during this call; this component drops its
            // own reference afterwards.
            evt.Execute();
            yield return null;

            // Runs one frame after DrawDecal, once the handlers have had the sheet.
            this.root.SetActive(false);
            rt = null;
            if (prefabList == ownList)
            {
                prefabList.Clear();
                prefabList = null;
                DestroyDecal();
            }
        }

        /// <summary>
        /// Decal貼り付け位置を調整
        /// </summary>
        /// <param name="decalPos"></param>
        /// <param name="num"></param>
        /// <param name="decalTex"></param>
        private void RenderDecal(RALNEZO.Content.Flyweight.DecalInfo.DecalPos decalPos, int num, Texture decalTex)
        {
            //デカール貼り付け領域算出
            DecalRect rectDecal = new DecalRect();
            // Pixels are divided by 511, the last index of a 512-wide sheet, giving 0 to 1; top
            // and bottom are flipped so y counts from the bottom. A decalPart outside 0 to 5
            // throws here.
            rectDecal.decalLeft = decalArea[decalPos.decalPart].decalLeft / 511.0f;
            rectDecal.decalTop = (511.0f - (decalArea[decalPos.decalPart].decalTop)) / 511.0f;
            rectDecal.decalRight = decalArea[decalPos.decalPart].decalRight / 511.0f;
            rectDecal.decalBottom = (511.0f - (decalArea[decalPos.decalPart].decalBottom)) / 511.0f;

            //貼り付け領域の左上を設定
            float w = rectDecal.decalLeft;
            // Equals the rectangle's top pixel over 511, its distance from the sheet's top edge.
            float h = 1.0f - (rectDecal.decalTop);
            //貼り付け領域の幅と高さを設定
            float width = rectDecal.decalRight - rectDecal.decalLeft;
            // Works out to (decalBottom - decalTop) / 511 in pixels.
            float height = rectDecal.decalTop - rectDecal.decalBottom;

            //代入先
            GameObject prefab = this.prefabList[num];
            // The prefab must carry DecalPosition. The viewport below is the rectangle's centre
            // with y from the bottom: decalLeft 0, decalRight 511, decalTop 0, decalBottom 511
            // give (0.5, 0.5); decalLeft 68 and decalRight 436 give x = (68 + 184) / 511, about
            // 0.49.
            DecalPosition decalPosTo = prefab.GetComponent<DecalPosition>();
            //貼り付ける画像のサイズ 
            decalPosTo.scale = new Vector2(decalPos.scale.x, decalPos.scale.y);
            //描画する領域
            decalPosTo.viewport = new Vector2(width * 0.5f + w, 1.0f - (height * 0.5f + h));

            //貼り付け位置
            float width3 = decalArea[decalPos.decalPart].decalRight - decalArea[decalPos.decalPart].decalLeft;
            float height3 = decalArea[decalPos.decalPart].decalBottom - decalArea[decalPos.decalPart].decalTop;
            // Translate 0 to 1 spans the rectangle in pixels around its centre: with width3 368,
            // translate.x 0.75 gives 0.25 * 368 = 92, and 0.5 gives 0.
            decalPosTo.translate = new Vector2((decalPos.translate.x - 0.5f) * width3, (decalPos.translate.y - 0.5f) * height3);
            //適用される回転
            decalPosTo.rotate = decalPos.rotation;
            //反転
            float flipX = decalPos.flip.x == 1.0f ? 1.0f : 0;
            // Only exactly 1.0 turns flipping on; any other value, including -1, gives 0.
            float flipY = decalPos.flip.y == 1.0f ? 1.0f : 0;
            decalPosTo.flip = new Vector2(flipX, flipY);
            // Called only after scale, viewport, translate, rotate and flip are all assigned.
            decalPosTo.InitPos();
            UITexture uiTex = prefab.GetComponent<UITexture>();
            // Every child shares the one loaded decal texture.
            uiTex.mainTexture = decalTex;
            prefab.SetActive(true);
        }

        /// <summary>
        /// デカールを張る箇所の領域を指定
        /// </summary>
        private void SetDecalArea()
        {
            // Sized by the Area member, six slots, one rectangle per part from Roof to All.
            decalArea = new DecalRect[(int)DecalArea.Area];
            decalArea[(int)DecalArea.Roof] = new DecalRect(68.0f, 436.0f, 149.0f, 362.0f);
            decalArea[(int)DecalArea.Left] = new DecalRect(0.0f, 511.0f, 363.0f, 511.0f);
            decalArea[(int)DecalArea.Right] = new DecalRect(0.0f, 511.0f, 0.0f, 148.0f);
            decalArea[(int)DecalArea.Bumper] = new DecalRect(0.0f, 67.0f, 149.0f, 362.0f);
            decalArea[(int)DecalArea.Trunk] = new DecalRect(437.0f, 511.0f, 149.0f, 362.0f);
            decalArea[(int)DecalArea.All] = new DecalRect(0.0f, 511.0f, 0.0f, 511.0f);
        }
    }
}
