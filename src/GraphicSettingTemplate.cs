/*
 * Defines the per-weather setting records and the components that apply them to the scene. Each
 * Weather* component holds a serializable Stock of plain values. Colors, the sky texture and the
 * track material are routed through custom JSON converters so a weather preset can be written and
 * read as JSON. The control components take a Stock through Set and push it onto Unity objects:
 * the headlight and directional light, rain activity, the sky dome mesh and material, and landmark
 * billboards built from the current stage. HeadlightControl and SkyControl keep the Stock and
 * re-place themselves every FixedUpdate, and they do nothing per step until Set has given them a
 * non-null Stock.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RALNEZO
{

    #region 날씨 설정 클래스
    public class WeatherAmbient : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            /// <summary>
            /// Json.NET serializes this field through ConverterColor instead of its default
            /// handling of Unity's Color struct.
            /// </summary>
            [JsonConverter(typeof(ConverterColor))]
            public Color color = Color.gray;
        }
        public Stock stock;

        public void Start()
        {
        }
    }
    /// <summary>
    /// FogMode is Unity's fog enum. Linear fades between a near and a far distance, while the
    /// exponential modes are driven by density, so which of these values matters depends on mode.
    /// </summary>
    public class WeatherFog : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            public bool enable = true;
            [JsonConverter(typeof(ConverterColor))]
            public Color color = Color.white;
            public FogMode mode = FogMode.Linear;
            public float density = 10f;
            public float nearDistance = 50f;
            public float farDistance = 500f;
        }
        public Stock stock;
    }

    #region 전조 라이트
    /// <summary>
    /// HeadlightControl.Set copies color, intensity, range and spotAngle onto the Light and uses
    /// enable as the object's active state. rotateX, height and frontDistance place the light again
    /// on every FixedUpdate.
    /// </summary>
    public class WeatherHeadLight : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            public bool enable = false;
            [JsonConverter(typeof(ConverterColor))]
            public Color color = Color.white;
            public float range = 10f;
            public float spotAngle = 25f;
            /// <summary>
            /// Range only clamps the Inspector slider; values read from JSON or set in code are not
            /// clamped by it.
            /// </summary>
            [Range(0f, 8f)]
            public float intensity = 1f;

            [Range(0f, 90f)]
            public float rotateX = 45f;
            public float height = 1f;
            public float frontDistance = 1f;
        }

        public Stock stock;
    }
    #endregion

    #region 중요한 대상 가시화
    /// <summary>
    /// LandmarkControl.Set rebuilds this list from the stage's landmark prefabs. It clears the list
    /// and then adds each prefab that loads with a textured Landmark component.
    /// </summary>
    public class WeatherLandmark : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            public List<GameObject> landmarks = new List<GameObject>();
        }

        public Stock stock;
    }
    #endregion

    #region 방향성 라이트
    /// <summary>
    /// LightControl.Set copies color and intensity onto the Light and uses rotateX as the X Euler
    /// angle of the light's transform.
    /// </summary>
    public class WeatherLight : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            public bool lensFlare = false;
            [JsonConverter(typeof(ConverterColor))]
            public Color color = Color.gray;
            [Range(0f, 8f)]
            public float intensity = 1f;
            [Range(0f, 90f)]
            public float rotateX = 45f;
        }

        public Stock stock;
    }
    #endregion

    #region 비
    public class WeatherRain : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            public bool enable = false;
        }

        public Stock stock;
    }
    #endregion

    #region 하늘
    /// <summary>
    /// SkyControl.Set assigns texture and color to the sky dome's material.
    /// </summary>
    public class WeatherSky : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            [JsonConverter(typeof(ConverterSkyTexture))]
            public Texture2D texture = null;
            [JsonConverter(typeof(ConverterColor))]
            public Color color = Color.white;
        }

        public Stock stock;
    }
    #endregion

    #region 눈
    public class WeatherSnow : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            public bool enable = false;
            public bool fronzenWindow = false;
            public float maxSpeedAmp = 1f;
        }

        public Stock stock;
    }
    #endregion

    #region 트랙
    public class WeatherTrack : MonoBehaviour
    {
        [System.Serializable]
        public class Stock
        {
            /// <summary>
            /// The material is serialized through ConverterMaterial rather than as a plain object.
            /// </summary>
            [JsonConverter(typeof(ConverterMaterial))]
            public Material material = null;
        }

        public Stock stock;
    }
    #endregion
    #endregion

    #region 날씨 컨트롤
    /// <summary>
    /// Moves a child spot light so it follows the player's "Geometry" transform, offset and tilted
    /// by the current headlight Stock.
    /// </summary>
    public class HeadlightControl : MonoBehaviour
    {
        WeatherHeadLight.Stock stock;

        public Light lightComp;
        Transform lightTx;

        Transform target;

        void OnEnable()
        {
            // A SYS_Player-tagged object with a "Geometry" child must exist whenever this is
            // enabled. FindWithTag returns null when nothing has the tag, and go.transform would
            // then throw.
            GameObject go = GameObject.FindWithTag("SYS_Player");
            target = go.transform.Find("Geometry");
            Evaluation.ASSERT(null != target);

            lightTx = transform.Find("Light");
            Evaluation.ASSERT(null != lightTx);

            // Set writes to lightComp, so the object must have been enabled once (or lightComp
            // assigned) before Set receives a non-null stock.
            lightComp = lightTx.GetComponent<Light>();
            Evaluation.ASSERT(null != lightComp);
        }

        void FixedUpdate()
        {
            if (stock == null)
            {
                return;
            }

            // The offset is in this object's local space: height up and frontDistance forward. A
            // positive rotation about X pitches the light's forward axis downward, so the default
            // 45 aims it 45 degrees toward the ground.
            Vector3 localPos = new Vector3(0f, stock.height, stock.frontDistance);
            lightTx.localPosition = localPos;
            lightTx.localRotation = Quaternion.AngleAxis(stock.rotateX, Vector3.right);

            // The root copies the target's world pose, so the child offset above is applied in the
            // player geometry's frame on every physics step.
            transform.position = target.position;
            transform.rotation = target.rotation;
        }


        public void Set(WeatherHeadLight.Stock newStock)
        {
            stock = newStock;
            if (stock == null)
            {
                gameObject.SetActive(false);
                return;
            }

            // With enable false the object is deactivated and FixedUpdate stops, but the light
            // values below are still copied for when it is enabled again.
            gameObject.SetActive(stock.enable);

            lightComp.color = stock.color;
            lightComp.intensity = stock.intensity;
            lightComp.range = stock.range;
            lightComp.spotAngle = stock.spotAngle;
        }
    }

    /// <summary>
    /// Spawns one textured billboard per stage landmark around this object's position and parents
    /// the billboards under it.
    /// </summary>
    public class LandmarkControl : MonoBehaviour
    {
        WeatherLandmark.Stock stock;         // 랜드마크 템플릿에 대한 모든 정보
        GameObject landmarkPrefab;      // 배치할 랜드마크의 텍스쳐 준비될 프리팹

        void Start()
        {
            // Set instantiates this prefab, so Start must have run before Set reaches a valid
            // landmark.
            landmarkPrefab = MonoSingletonUndying<Loader>.Inst.Resource<GameObject>(ABType.Raw_Weather, "Raw/Weather/Landmark/Landmark.prefab");

            Evaluation.ASSERT(null != landmarkPrefab);
        }

        public void Set(WeatherLandmark.Stock newStock)
        {
            stock = newStock;
            stock.landmarks.Clear();

            // Destroy is deferred to the end of the frame, so removing children while enumerating
            // the transform does not disturb the loop.
            foreach (Transform child in transform)
            {
               Destroy(child.gameObject);
            }

            if (null == stock.landmarks) return;

            // Without a stage instance the old billboards are still removed and the list stays
            // empty.
            if (null == MonoSingletonUndying<Pref>.Inst.IStageInst)
                return;

            Vector3 vDefaultPos = transform.position;

            var landmarkList = RALNEZO.Content.Helper.StageHelper.Landmarks(MonoSingletonUndying<Pref>.Inst.IStageInst);
            string path = "Prefab/Landmark/";

            foreach (string landmarkName in landmarkList)
            {
                // Each landmark name becomes a bundle path, so a name N loads
                // "Prefab/Landmark/N.prefab".
                var lmObj = MonoSingletonUndying<Loader>.Inst.Resource<GameObject>(ABType.Prefab_Landmark, path + landmarkName+".prefab");
                // Entries with no prefab, no Landmark component or no texture are skipped silently
                // and never reach stock.landmarks.
                if (null == lmObj)
                {
                    continue;
                }
                Landmark lm = lmObj.GetComponent<Landmark>();
                if (null == lm)
                {
                    continue;
                }

                if (null == lm.texture)
                {
                    continue;
                }

                stock.landmarks.Add(lmObj);

                // 스케일
                Vector3 scale = new Vector3(lm.width, lm.height, 1);

                // 위치
                Vector3 pos = vDefaultPos;
                // y is absolute rather than relative to this object, so the centre sits half the
                // height above skyLineHeight. For example, height 40 with skyLineHeight 10 gives y
                // = 30. z is pushed distance units forward along world Z.
                pos.y = lm.height * 0.5f + lm.skyLineHeight;
                pos.z += lm.distance;

                // 생성
                GameObject go = Instantiate(landmarkPrefab) as GameObject;
                go.transform.position = pos;
                // Rotating about this object's position on world up turns distance into a radius
                // and angle into a bearing from world +Z. The billboard's own orientation turns
                // with it.
                go.transform.RotateAround(vDefaultPos, Vector3.up, lm.angle);
                go.transform.localScale = scale;

                // 컬러 & 마스크
                string preWeatherName = WeatherControl.Inst.currentWeather.gameObject.name;
                go.renderer.material.color = lm.GetColor(preWeatherName);
                go.renderer.material.mainTexture = lm.texture;
                // The landmark mask goes into the shader's _Illum texture slot, beside the main
                // texture.
                go.renderer.material.SetTexture("_Illum", lm.mask);

                // 부모
                GameObjectEx.SetParent(go, transform);

                // Reading renderer.material gives each billboard its own material instance;
                // DestroyMaterial is attached to every spawned billboard.
                go.AddComponent<DestroyMaterial>();
            }
        }
    }
    /// <summary>
    /// Applies a directional-light Stock to the Light on this object.
    /// </summary>
    public class LightControl : MonoBehaviour
    {
        WeatherLight.Stock stock;

        void OnEnable()
        {
            // light is the legacy Component accessor, so a Light must be on this same object.
            Evaluation.ASSERT(null != light);
        }

        public void Set(WeatherLight.Stock newStock)
        {
            // A null stock leaves the light as it was.
            stock = newStock;
            if (stock == null)
            {
                return;
            }

            light.color = stock.color;
            light.intensity = stock.intensity;
            // Only the X Euler angle is replaced and the current Y and Z are kept. For example,
            // (10, 120, 0) with rotateX 45 becomes (45, 120, 0).
            Vector3 rot = transform.eulerAngles;
            rot.x = stock.rotateX;
            Quaternion r = Quaternion.Euler(rot);
            transform.rotation = r;
        }
    }
    /// <summary>
    /// Switches a rain effect object on or off. Its parent must carry a Camera; if there is no
    /// parent, Start throws.
    /// </summary>
    public class RainControl : MonoBehaviour
    {
        WeatherRain.Stock stock;

        void Start()
        {
            Evaluation.ASSERT(null != transform.parent.GetComponent<Camera>(), "[RALNEZO] please attach to camera");
        }

        public void Set(WeatherRain.Stock newStock)
        {
            stock = newStock;
            if (stock == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(stock.enable);
        }
    }
    /// <summary>
    /// Builds a sky dome mesh and keeps it centred under the player horizontally.
    /// </summary>
    public class SkyControl : MonoBehaviour
    {
        const float radius = 400f;
        const float height = 400f;
        const float skyline = 20f;
        const int texRepeat = 4;

        WeatherSky.Stock stock;
        void Start()
        {
        }
        void OnEnable()
        {
            // The SkyDome shader is forced onto the renderer's material every time the object is
            // enabled.
            Shader s = Shader.Find("RALNEZO/SkyDome");
            Evaluation.ASSERT(null != s);
            renderer.material.shader = s;
            gameObject.AddComponent<DestroyMaterial>();
        }

        void FixedUpdate()
        {
            // Per-step following needs both a player instance and a stock.
            if (null == Player.Inst)
            {
                return;
            }

            if (null == stock)
            {
                return;
            }

            ResetPosition();
        }

        public void Set(WeatherSky.Stock newStock)
        {
            stock = newStock;

            // The dome mesh is rebuilt on every Set. The texture is only reassigned when it
            // differs from the current one.
            CreateDome();
            ResetPosition();

            if (renderer.material.mainTexture != stock.texture)
            {
                renderer.material.mainTexture = stock.texture;
            }
            renderer.material.color = stock.color;
        }

        void ResetPosition()
        {
            Vector3 pos = Player.Inst.transform.position;
            // x and z follow the player while y stays fixed at -20, so the dome never recedes
            // horizontally but keeps its height.
            pos.y = -20f;
            transform.position = pos;
        }

        private void CreateDome()
        {
            MeshFilter mf = gameObject.GetComponent<MeshFilter>();
            // The MeshFilter is passed by ref, so the utility can assign the variable as well as
            // fill its mesh.
            Utility.CreateSkyDome(radius, height, texRepeat, ref mf);
        }
    }
    #endregion
}
