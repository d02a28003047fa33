/*
 * Applies per-type visual settings to a newly created car. Awake publishes the instance in the
 * static Inst and OnDestroy clears it. OnCreation picks a layer and an Info set from the car type,
 * moves the whole object tree to that layer, then sets the shadow flags on every renderer it
 * collects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
    public class CarVisualSetting : MonoBehaviour
    {
        /// <summary>
        /// Holds whichever instance ran Awake last; it is null once that instance is destroyed.
        /// </summary>
        public static CarVisualSetting Inst;
        [System.Serializable]
        public class Info {
            [Range(0.0f, 2.0f)]
            public float lineWidth;
            public Texture2D rampTex;
            public bool castShadow;
            public bool receiveShadow;
        }
        public Info player; 
        public Info huv;
        public Info traffic;

        void Awake() {
            Inst = this;
        }

        void OnDestroy() {
            Inst = null;
        }

        /// <summary>
        /// Friend cars share the player settings, and any type other than Player, Friend or HUV
        /// gets the traffic layer and settings. Only castShadow and receiveShadow are applied here;
        /// lineWidth and rampTex are not read.
        /// </summary>
        public void OnCreation(Define.Car type, GameObject go) {
            int carLayer = -1;
            Info selected = null;
            if(type == Define.Car.Player) {
                carLayer = MonoSingletonUndying<Layers>.Inst.playerLayer;
                selected = player;
            }else if(type == Define.Car.Friend) {
                carLayer = MonoSingletonUndying<Layers>.Inst.friendLayer;
                selected = player;
            } else if(type == Define.Car.HUV) {
                carLayer = MonoSingletonUndying<Layers>.Inst.HUVLayer;
                selected = huv;
            } else {
                carLayer = MonoSingletonUndying<Layers>.Inst.trafficLayer;
                selected = traffic;
            }

            go.SetLayerRecursive(carLayer);
            LinkedList<Renderer> allRenders = new LinkedList<Renderer>();
            Utility.CollectRenderer(go, ref allRenders);

            foreach(Renderer trans in allRenders) {
                trans.castShadows = selected.castShadow;
                trans.receiveShadows = selected.receiveShadow;
            }
        }
    }
}
