/*
 * Keeps the single live Player in a static field, registered in Awake and cleared on destroy, and
 * exposes its FX child transform.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class Player : MonoBehaviour
    {
        Transform fxHolder;
        public Transform FXHolder { get { return fxHolder; } }
        void Awake()
        {
            // A second Player waking while one is registered fails this assert.
            Evaluation.ASSERT(null == Inst);
            Inst = this;
            fxHolder = transform.FindChild("FX");

            print(MonoSingleton<DriftPath>.Inst.tag);
        }

        void OnDestroy()
        {
            fxHolder = null;
            Inst = null;
        }

        public static Player Inst = null;
    }

}
