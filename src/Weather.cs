/*
 * Holds one weather preset. Awake finds the sibling sky, landmark, ambient, light, headlight, fog,
 * snow, rain and track components. When a JSON table exists for this object's name, Awake fills
 * their stock values from it. ToJson and FromJson move the stocks as one positional array, so both
 * must use the same order: sky, ambient, light, headlight, fog, snow, rain, track. The landmark
 * stock is left out of the array.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace RALNEZO
{
    public class Weather : MonoBehaviour
    {
        #region - aux. component for weather. -
        /// <summary>
        /// Position in WeatherControl's list, assigned there as it collects weathers.
        /// </summary>
        [System.NonSerialized]
        public int index;
        [System.NonSerialized]
        public WeatherSky skyInfo;
        [System.NonSerialized]
        public WeatherAmbient ambientInfo;
        [System.NonSerialized]
        public WeatherLight lightInfo;
        [System.NonSerialized]
        public WeatherHeadLight headlightInfo;
        [System.NonSerialized]
        public WeatherFog fogInfo;
        [System.NonSerialized]
        public WeatherSnow snowInfo;
        [System.NonSerialized]
        public WeatherRain rainInfo;
        [System.NonSerialized]
        public WeatherTrack trackInfo;
        [System.NonSerialized]
        [JsonIgnore]
        public WeatherLandmark landmarkInfo;
        #endregion

        #region +u Unity event
        void Awake()
        {
            skyInfo = gameObject.GetComponent<WeatherSky>();
            landmarkInfo = gameObject.GetComponent<WeatherLandmark>();
            ambientInfo = gameObject.GetComponent<WeatherAmbient>();
            lightInfo = gameObject.GetComponent<WeatherLight>();
            headlightInfo = gameObject.GetComponent<WeatherHeadLight>();
            fogInfo = gameObject.GetComponent<WeatherFog>();
            snowInfo = gameObject.GetComponent<WeatherSnow>();
            rainInfo = gameObject.GetComponent<WeatherRain>();
            trackInfo = gameObject.GetComponent<WeatherTrack>();

            // Example: an object named Sunset reads Table/Local/Weather_Sunset.txt.
            string fileName = string.Format("Table/Local/Weather_{0}.txt", gameObject.name);
            TextAsset asset = Loader.Inst.Resource<TextAsset>(ABType.Table, fileName);
            // With no table asset, the components keep the stocks they already had.
            if (null != asset)
            {
                string json = asset.text;
                FromJson(json);
            }
        }

        void Start()
        {
        }
        #endregion

        public string ToJson()
        {
            var o = new object[] { skyInfo.stock,
                    ambientInfo.stock,
                lightInfo.stock, headlightInfo.stock, fogInfo.stock, snowInfo.stock, rainInfo.stock, trackInfo.stock
            };
            string json = JsonWrapper.Serialize(o, true);
            return json;
        }

        public void FromJson(string json)
        {
            var o = JsonWrapper.Deserialize<object[]>(json);
            // Each array element is parsed again into its own stock type; the array needs at least
            // seven elements.
            skyInfo.stock = JsonWrapper.Deserialize<WeatherSky.Stock>(o[0]);
            ambientInfo.stock = JsonWrapper.Deserialize<WeatherAmbient.Stock>(o[1]);
            lightInfo.stock = JsonWrapper.Deserialize<WeatherLight.Stock>(o[2]);
            headlightInfo.stock = JsonWrapper.Deserialize<WeatherHeadLight.Stock>(o[3]);
            fogInfo.stock = JsonWrapper.Deserialize<WeatherFog.Stock>(o[4]);
            snowInfo.stock = JsonWrapper.Deserialize<WeatherSnow.Stock>(o[5]);
            rainInfo.stock = JsonWrapper.Deserialize<WeatherRain.Stock>(o[6]);

            // A seven-element array leaves trackInfo.stock unchanged.
            if (o.Length > 7)
            {
                trackInfo.stock = JsonWrapper.Deserialize<WeatherTrack.Stock>(o[7]);
            }
        }
    }
}
