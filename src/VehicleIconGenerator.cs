/*
 * When the loading sequence reports Finished1, renders each prefab under Resources/VehiclePlayer
 * through a garage camera and saves the image as a PNG named by the vehicle's ID. The component
 * registers with Loading in Awake and unregisters in OnDestroy. The event calls _Start, which
 * fills per-model scale and ID tables from the vehicle pool, loads the prefabs and then renders
 * them. Each copy is parented under vehicleRoot, has its neon hidden, its materials adjusted and
 * its scale set. It is then rendered, read back, converted pixel by pixel, written to disk and
 * destroyed.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO
{
    public class VehicleIconGenerator : MonoBehaviour, EventManager.IHandler
    {
        public GameObject vehicleRoot;
        public Camera garageCam;
        public UITexture tex;
        
        /***************
         * Private Data
         ***************/
        List<GameObject> vehicleList;
        /// <summary>
        /// Both tables are keyed by the pool's Model string, which must equal a prefab's GameObject
        /// name for SetVehicleInfo to find it.
        /// </summary>
        Dictionary<string, float> vehicleScaleList;
        Dictionary<string, string> vehicleIDList;       
        
        private void Awake()
        {
            Loading.Register( this );
        }
        
        private void OnDestroy()
        {
            Loading.Unregister( this );
        }
        
        public void OnEvent( IEvent iEvent )
        {
            if( iEvent is Loading )
            {
                Loading loadingEvent = (iEvent as Loading);
                
                // Only the Finished1 step starts generation. A repeated Finished1 reruns _Start,
                // which builds fresh tables.
                if( loadingEvent.step == Loading.Step.Finished1 )
                {
                    _Start();
                }
            }
        }
        
        //載入車子描述檔
        void GetVehiclesInfo()
        {
            IEnumerator vehiclesEnumerator = Content.Flyweight.Vehicle.POOL.GetEnumerator();
            while (vehiclesEnumerator.MoveNext())
            {
                Content.Flyweight.Vehicle vehicleDetail = 
                    (Content.Flyweight.Vehicle)vehiclesEnumerator.Current;
                string fileName = vehicleDetail.Model;
                float scale = (Convert.ToSingle(vehicleDetail.LobbyScale));
                // Dictionary.Add throws if two pool entries share the same Model.
                vehicleScaleList.Add(fileName, scale);
                vehicleIDList.Add(fileName, vehicleDetail.ID);
            }
        }

        //載入車子資源
        protected void VehicleResourceLoadAll()
        {
            vehicleList = new List<GameObject>();
            UnityEngine.Object[] loadAll = Resources.LoadAll("VehiclePlayer");

            foreach( UnityEngine.Object loadAllEntry in loadAll)
            {
                // The as cast gives null for any loaded asset that is not a GameObject, and that
                // null is still added.
                vehicleList.Add(loadAllEntry as GameObject);
            }
        }

        //初始化
        void _Start()
        {
            vehicleScaleList = new Dictionary<string, float>();
            vehicleIDList = new Dictionary<string, string>();

            // Order matters: the tables must be filled before rendering, because SetVehicleInfo
            // reads them for every prefab.
            GetVehiclesInfo();
            VehicleResourceLoadAll();

            RenderVehicleIcon();
        }

        // 轉存Icon，並將其存至Asset/Raw/UITexture/VehiclesIcon/
        void RenderVehicleIcon()
        {
            //防止靜態檔案有還是read-only的情況
            DeleteReadOnly();

            foreach (GameObject node in vehicleList)
            {
                garageCam.gameObject.SetActive(true);

                GameObject vehicle = NGUITools.AddChild(vehicleRoot, node);
                // Each prefab must have a dm/items/neon child; without it neonLights is null and
                // the next line throws.
                Transform neonLights = vehicle.transform.FindChild("dm/items/neon");
                neonLights.gameObject.SetActive(false);
                
                //設定透明度
                GameObjectEx.Recursive(vehicle.gameObject, SetPlayerAlpha);
                GameObjectEx.Recursive(vehicle.gameObject, SetWheelAlpha);
                
                //設定車子名稱與縮放值
                SetVehicleInfo(node.gameObject.name, vehicle);
                
                int Width = 142;
                int Height = 98;

                // Aspect is taken from 142x98 before rounding, about 1.449. NextPowerOfTwo then
                // makes the texture 256x128, so the camera's view is stretched onto a 2:1 texture.
                float aspect = (float)Width / Height;

                Width = Mathf.NextPowerOfTwo(Width);
                Height = Mathf.NextPowerOfTwo(Height);

                // Create render texture
                RenderTexture myRenderTexture = new RenderTexture(Width, Height, 24, RenderTextureFormat.ARGB32);
                myRenderTexture.anisoLevel = 0;
                myRenderTexture.filterMode = FilterMode.Bilinear;
                myRenderTexture.generateMips = false;
                myRenderTexture.useMipMap = false;

                // Modify the size of camera view and rendered texture.
                garageCam.aspect = aspect;
                garageCam.targetTexture = myRenderTexture;
                garageCam.Render();

                //將相片轉為texture2d便可下載
                RenderTexture oldRenderTexture = RenderTexture.active;
                // ReadPixels reads from RenderTexture.active, so this texture is made active for
                // the copy and the previous one is restored afterwards.
                RenderTexture.active = myRenderTexture;
                Texture2D texture2D = new Texture2D(Width, Height, TextureFormat.ARGB32, false);

                texture2D.ReadPixels(new Rect(0, 0, Width, Height), 0, 0);

                RenderTexture.active = oldRenderTexture;
                garageCam.targetTexture = null;

                Texture2D firstIcon = texture2D;
                Texture2D transIcon = new Texture2D(firstIcon.width, firstIcon.height, firstIcon.format, false);

                //修改pixel
                for (int y = 0; y < transIcon.height; ++y)
                {
                    for (int x = 0; x < transIcon.width; ++x)
                    {
                        Color pixel = firstIcon.GetPixel(x, y);
                        // Any pixel with alpha at or below 0 becomes fully transparent black
                        // before it is passed to RGBtoHSV.
                        pixel = pixel.a <= 0.0f ? new Color(0, 0, 0, 0) : pixel;
                        Color tmpColor = Utility.RGBtoHSV(pixel);
                        transIcon.SetPixel(x, y, tmpColor);
                    }
                }
                // Apply commits the SetPixel writes to the texture before it is encoded.
                transIcon.Apply();

                texture2D = transIcon;
                byte[] bytes = texture2D.EncodeToPNG();

                // vehicle.name was set to the vehicle ID by SetVehicleInfo, so the output is
                // ID.png. WriteAllBytes overwrites an existing file.
                File.WriteAllBytes(string.Format("{0}/Asset/Raw/UITexture/VehiclesIcon/{1}.png", 
                                                 Application.dataPath,
                                                 vehicle.name), 
                                                 bytes);
                garageCam.gameObject.SetActive(false);
                vehicle.SetActive(false);
                // Destroy only takes effect at the end of the frame, so the copy is also
                // deactivated to keep it out of the next vehicle's render in this same loop.
                Destroy(vehicle);
            }
        }

        void DeleteReadOnly()
        {
            // Clears the read-only flag on existing icons so they can be overwritten. Setting
            // Normal also drops any other attributes. GetFiles throws if the folder is missing.
            string[] filenames = Directory.GetFiles(string.Format("{0}/Asset/Raw/UITexture/VehiclesIcon/", Application.dataPath));
            foreach (string name in filenames)
            {
                FileAttributes attributes = File.GetAttributes(name);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(name, FileAttributes.Normal);
                }
            }
        }
        
        //設定車輛資訊
        void SetVehicleInfo(string carModelName, GameObject vehicle)
        {
            // Both indexers throw KeyNotFoundException if the prefab name matches no Model in the
            // pool.
            vehicle.name = vehicleIDList[carModelName];


            //車子原始比例
            float vehicleScale = vehicleScaleList[carModelName];

            //設定車子大小比例
            vehicle.transform.localScale = new Vector3(vehicleScale,
                                                       vehicleScale,
                                                       vehicleScale);
        }

        void SetPlayerAlpha(GameObject go)
        {
            string shaderName = "RALNEZO/Vehicle/Player";
            string property = "_DefaultAlpha";

            // Materials using the player shader also get a green _Color; wheel materials only have
            // their alpha set.
            SetAlpha(go, shaderName, property, true);
        }

        void SetWheelAlpha(GameObject go)
        {
            string shaderName = "RALNEZO/Opaque/Opaque";
            string property = "_DefaultAlpha";
            SetAlpha(go, shaderName, property, false);
        }

        /// <summary>
        /// 透明度
        /// </summary>
        /// <param name="go">遊戲物件(游泳圈)</param>
        /// <param name="shaderName">Shader</param>
        /// <param name="property">屬性</param>
        void SetAlpha(GameObject go, string shaderName, string property , bool isPlayer)
        {
            //是否存在該shader
            if (!Utility.HasShader(go, shaderName))
                return;
            // Renderer.materials returns per-renderer instances, so these edits affect only this
            // copy and not the shared prefab materials.
            Material[] materials = go.renderer.materials;
            foreach(Material mat in materials)
            {
                if (null == mat || mat.shader.name != shaderName)
                    continue;
                // _DefaultAlpha is set to 1, fully opaque, only on materials that have that
                // property.
                if(mat.HasProperty(property))
                    mat.SetFloat(property, 1);
                if(mat.HasProperty("_Color") && isPlayer)
                {
                    mat.SetColor("_Color", Color.green);
                }
            }
        }
        
    }

}
