/*
 * Hands this object's Root, Geom, PrefabName and IsLobby to the shared AppearVehicles instance and
 * calls its Execute when the component starts or is re-enabled, but only once Root and Geom are
 * both set.
 */
using UnityEngine;

namespace RALNEZO
{
    public class AppearBody : MonoBehaviour
    {
        public GameObject     Root { get; set; }
        public Transform      Geom { get; set; }
        
        public string         PrefabName { get; set; }
        public bool           IsLobby { get; set; }

        void Start()
        {
            ExcuteEvent();
        }

        void OnEnable()
        {
            ExcuteEvent();
        }

        void OnDestroy()
        {
            PrefabName = null;
            Root = null;
            Geom = null;
        }

        /// <summary>
        /// Unity calls OnEnable before Start on first activation, so with Root and Geom already set
        /// this runs twice then. Root and Geom are handed over as weak references, and an empty
        /// PrefabName trips the assert but still goes ahead.
        /// </summary>
        private void ExcuteEvent()
        {
            if (null != Root && null != Geom)
            {
                if (string.IsNullOrEmpty(PrefabName))
                {
                    Evaluation.ASSERT(false);
                }

                AppearVehicles appearVehicles = AppearVehicles.Instance();
                appearVehicles.gameObjRef = new System.WeakReference(Root);
                appearVehicles.geomTxRef = new System.WeakReference(Geom);
                appearVehicles.prefabName = PrefabName;
                appearVehicles.isLobby = IsLobby;
                appearVehicles.Execute();
            }

        }
    }
}
