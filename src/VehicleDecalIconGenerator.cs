/*
 * Bakes a PNG icon for every pairing of a vehicle and a decal, working with DecalRenderTexIcon
 * through DecalIconInfoEvent. After the first Finished1 loading step, it maps vehicle models to
 * IDs and IDs to pool entries and collects decal names. It then loads every VehiclePlayer prefab,
 * clears read-only flags in the output folder and starts a coroutine. The coroutine sends a
 * CreateDecal request per pair and waits three frames. The DrawDecal reply carrying the decal
 * sheet lands in CreateTexture, which spawns the vehicle, puts the sheet on its player materials,
 * renders it with garageCam, reads the pixels back and writes the file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using RALNEZO.Content.Flyweight;
using System;

namespace RALNEZO
{
    /// <summary>
    /// Viewデカールアイコン作成クラス
    /// </summary>
    public class VehicleDecalIconGenerator : MonoBehaviour, EventManager.IHandler
    {
        // 車モデルのルート
        public GameObject vehicleRoot = null;

        // 描画用カメラ
        public Camera garageCam = null;

        // アルファ描画用マテリアル
        public Material mat = null;

        public Shader shader = null;

        //車両一覧
        private Dictionary<string, GameObject> vehicleList;

        private List<string> decalIDList;
        private Dictionary<string, string> vehicleIDList; //車ID一覧

        private Dictionary<string, Vehicle> vehicleFlyList;
        private string decalID;

        /// <summary>
        /// Keeps generation to a single run even if Finished1 arrives again.
        /// </summary>
        private bool isStart = true;

        //起動時
        private void Awake()
        {
            Loading.Register(this);            // ローディングイベント登録
            DecalIconInfoEvent.Register(this); //デカール情報_開示イベント
        }

        //終了時
        private void OnDestroy()
        {
            Loading.Unregister(this);
            DecalIconInfoEvent.Unregister(this); //デカール情報_開示イベント
        }

        //ローディング用イベント
        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is Loading)
            {
                Loading argevt = iEvent as Loading;
                if (argevt.step == Loading.Step.Finished1 && isStart)
                {
                    //開始
                    isStart = false;
                    _Start();
                }
            }
            // 情報開示
            else if (iEvent is DecalIconInfoEvent)
            {
                DecalIconInfoEvent argevt = iEvent as DecalIconInfoEvent;
                switch (argevt.action)
                {
                    case Define.DecalInfoAction.DrawDecal:
                        // One capture per DrawDecal reply; the reply carries carID and decalID, so
                        // the file name matches the request that produced it.
                        CreateTexture(argevt);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// ゲーム内に保持している情報を取得
        /// </summary>
        private void GetVehiclesInfo()
        {
            this.vehicleFlyList = new Dictionary<string, Vehicle>();
            this.vehicleIDList = new Dictionary<string, string>();
            this.decalIDList = new List<string>();

            var iterator = Vehicle.POOL.GetEnumerator();
            while (iterator.MoveNext())
            {
                Vehicle veh = (Vehicle)iterator.Current;
                // Keyed by model name so prefabs, loaded by asset name, can be mapped to IDs; two
                // vehicles sharing a model make Add throw.
                this.vehicleIDList.Add(veh.Model, veh.ID);
                this.vehicleFlyList.Add(veh.ID, veh);
            }

            var DecalIterator = DecalIDHelper.POOL.GetEnumerator();
            while (DecalIterator.MoveNext())
            {
                DecalIDHelper decal = (DecalIDHelper)DecalIterator.Current;
                // Every decal name is later combined with every vehicle.
                this.decalIDList.Add(decal.Name);
            }
        }

        /// <summary>
        /// プレイヤー一覧取得
        /// </summary>
        protected void VehicleResourceLoadAll()
        {
            vehicleList = new Dictionary<string, GameObject>();
            UnityEngine.Object[] objList = Resources.LoadAll("VehiclePlayer");
            foreach (UnityEngine.Object obj in objList)
            {
                // Each asset under VehiclePlayer must be named after a pool vehicle's Model, or
                // the lookup throws; the result is keyed by vehicle ID, the carID used everywhere
                // else.
                vehicleList.Add(vehicleIDList[obj.name], obj as GameObject);
            }
        }

        private void _Start()
        {
            GetVehiclesInfo();
            VehicleResourceLoadAll();

            string generatePath = string.Format("{0}/Asset/Raw/UITexture/DecalIcon/", Application.dataPath);
            // File.WriteAllBytes cannot overwrite a read-only file, so the flags are cleared
            // before any icon is written; the folder must exist, as Directory.GetDirectories
            // throws otherwise.
            DeleteReadOnly(generatePath);
            StartCoroutine(RenderVehicleIcon());
        }     

        /// <summary>
        /// 車アイコン作成
        /// </summary>
        private IEnumerator RenderVehicleIcon()
        {
            // 車情報列挙
            foreach (KeyValuePair<string, GameObject> pair in vehicleList)
            {
                string carID = pair.Key;

                // デカール情報列挙
                foreach (string decalID in decalIDList)
                {
                    DecalIconInfoEvent decalEvt = DecalIconInfoEvent.Instance();
                    decalEvt.action = Define.DecalInfoAction.CreateDecal;
                    decalEvt.active = true;
                    decalEvt.decalID = decalID;
                    // vehicleFlyList uses the same vehicle ID keys as vehicleList, so each
                    // prefab's pool entry is found.
                    decalEvt.iContent = vehicleFlyList[carID];
                    decalEvt.carID = carID;
                    decalEvt.Execute();
                    // DecalRenderTexIcon's coroutine yields two frames before sending DrawDecal,
                    // so waiting three frames lets each capture finish before the next request
                    // replaces its decal children.
                    yield return null;
                    yield return null;
                    yield return null;
                }
            }
        }

        /// <summary>
        /// テクスチャ作成
        /// </summary>
        /// <param name="evt"></param>
        private void CreateTexture(DecalIconInfoEvent evt)
        {
            //車モデルを表示
            string decalID = evt.decalID;
            string carID = evt.carID;
            Texture decalTex = evt.decalRenTex;
            Evaluation.ASSERT(decalTex);

            // カメラを有効に
            garageCam.gameObject.SetActive(true);

            // モデルを有効に
            GameObject vehicle = NGUITools.AddChild(vehicleRoot, vehicleList[carID]);
            // The prefab must have a child named dm, or the next line throws; it is hidden for the
            // capture.
            Transform dm = vehicle.transform.FindChild("dm");
            dm.gameObject.SetActive(false);

            // プレイヤーマテリアル情報変更
            vehicle.Recursive(SetPlayerAlpha);
            // SetPlayerAlpha zeroes _DefaultAlpha on AlphaUnlit materials; SetDecal puts the decal
            // sheet on player materials.
            vehicle.Recursive(decalTex, SetDecal);
            SetVehicleInfo(carID, vehicle);

            int w = 142;
            int h = 98;
            // Aspect comes from the wanted 142 by 98 size, about 1.449, before the sides are
            // rounded up to powers of two, giving 256 by 128.
            float flt = (float)w / (float)h;
            w = Mathf.NextPowerOfTwo(w);
            h = Mathf.NextPowerOfTwo(h);
            var renderTex = new RenderTexture(w, h, 24, RenderTextureFormat.ARGB32);
            renderTex.anisoLevel = 0;
            renderTex.filterMode = FilterMode.Point;
            renderTex.generateMips = false;
            renderTex.useMipMap = false;
            garageCam.aspect = flt;
            garageCam.targetTexture = renderTex;
            garageCam.Render();

            // ReadPixels reads from RenderTexture.active, so the capture target is made active and
            // the previous target restored right after.
            var saveRT = RenderTexture.active;
            RenderTexture.active = renderTex;
            var texture = new Texture2D(w, h, TextureFormat.ARGB32, false);
            // Copies the whole 256 by 128 target into the new texture.
            texture.ReadPixels(new Rect(0, 0, w, h), 0, 0);
            RenderTexture.active = saveRT;
            garageCam.targetTexture = null;

            Texture2D texBase = texture;

            Texture2D resizeTexture = new Texture2D(texBase.width, texBase.height, texBase.format, false);
            // Goes pixel by pixel: fully transparent pixels become transparent black, then each
            // colour passes through Utility.RGBtoHSV before being stored.
            for (int iTexY = 0; iTexY < resizeTexture.height; iTexY++)
            {
                for (int iTexX = 0; iTexX < resizeTexture.width; iTexX++)
                {
                    Color texColor = texBase.GetPixel(iTexX, iTexY);
                    texColor = (texColor.a <= 0.0f) ? new Color(0, 0, 0, 0) : texColor;
                    Color hsvColor = Utility.RGBtoHSV(texColor);
                    resizeTexture.SetPixel(iTexX, iTexY, hsvColor);
                }
            }
            // Commits the SetPixel writes to the texture.
            resizeTexture.Apply();
            texture = resizeTexture;

            byte[] texData = texture.EncodeToPNG();
            // Written as {carID}/{decalID}.png under DecalIcon; WriteAllBytes replaces an existing
            // file but does not create the carID folder, so that folder must already exist.
            File.WriteAllBytes(string.Format("{0}/Asset/Raw/UITexture/DecalIcon/{1}/{2}.png", Application.dataPath, carID, decalID), texData);

            // カメラを無効に
            garageCam.gameObject.SetActive(false);

            // モデルを無効に
            vehicle.SetActive(false);
            // Deactivated first because Destroy only takes effect at end of frame.
            Destroy(vehicle);

        }

        /// <summary>
        /// フォルダー内のファイルの読み取り専用属性を解除
        /// </summary>
        /// <param name="folerpath">フォルダーのパス</param>
        void DeleteReadOnly(string folerpath)
        {
            foreach (string folderName in System.IO.Directory.GetDirectories(folerpath))
            {
                DeleteReadOnly(folderName);
            }

            foreach (string file in System.IO.Directory.GetFiles(folerpath))
            {
                System.IO.FileAttributes fileAttributes = System.IO.File.GetAttributes(file);
                if ((fileAttributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                {
                    System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);
                }
            }
        }


        /// <summary>
        /// 車情報取得
        /// </summary>
        /// <param name="carID">車ID</param>
        private void SetVehicleInfo(string carID, GameObject vehicle)
        {
            // The vehicle's LobbyScale is applied equally on all three axes.
            float scale = vehicleFlyList[carID].LobbyScale;
            vehicle.transform.localScale = new Vector3(scale, scale, scale);
        }

        /// <summary>
        /// デカール貼り付け用マテリアルにデカールを登録
        /// </summary>
        /// <param name="tex"></param>
        private void SetDecal(GameObject go, Texture tex)
        {
            // Only renderers using this shader are changed.
            string decalMatPath = "RALNEZO/Vehicle/Player";

            //シェーダーチェック
            if (!Utility.HasShader(go, decalMatPath))
            {
                return;
            }

            // Renderer.materials returns per-renderer copies, so the edits below leave the shared
            // material assets untouched.
            Material[] materials = go.renderer.materials;
            //デカール用のマテリアルとボディペイント用のマテリアルの色を入力されたデータに変更
            foreach (Material material in materials)
            {
                if (null == material || material.shader.name != decalMatPath)
                {
                    continue;
                }
                //デカールを材質の入れ替え
                if (material.HasProperty("_Decal"))
                {
                    material.SetTexture("_Decal", tex);
                }
                if (material.HasProperty("_MainTex"))
                {
                    // Base and mask textures are cleared so the decal sheet is the texture left on
                    // these materials; the outline below is set to fully transparent black.
                    material.SetTexture("_MainTex", null);
                }
                if (material.HasProperty("_MaskTex"))
                {
                    material.SetTexture("_MaskTex", null);
                }

                //デカール用のマテリアルのパラメーターを調整
                if (material.HasProperty("_DefaultAlpha"))
                {
                    material.SetFloat("_DefaultAlpha", 1.0f);
                }
                if (material.HasProperty("_OutlineColor"))
                {
                    material.SetColor("_OutlineColor", new Color(0.0f, 0.0f, 0.0f, 0.0f));
                }
            }
            // Added only to objects that passed the shader check, whatever their materials held.
            go.AddComponent<DestroyMaterial>();
        }

        /// <summary>
        /// 車のアルファ描画設定
        /// </summary>
        /// <param name="go"></param>
        private void SetPlayerAlpha(GameObject go)
        {
            string alphaMatPath = "RALNEZO/Alpha/AlphaUnlit";

            //シェーダーチェック
            if (!Utility.HasShader(go, alphaMatPath))
            {
                return;
            }

            // Again per-renderer copies; only materials on the AlphaUnlit shader are touched.
            Material[] materials = go.renderer.materials;

            foreach (Material material in materials)
            {
                if (null == material || material.shader.name != alphaMatPath)
                {
                    continue;
                }
                if (material.HasProperty("_DefaultAlpha"))
                {
                    // Set to 0 here, while SetDecal sets player materials to 1.
                    material.SetFloat("_DefaultAlpha", 0.0f);
                }
            }
        }
    }
}
