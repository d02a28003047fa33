/*
 * Processing board shown while a synthesis runs: activating it plays its tweens and, three seconds
 * later, hides it and sends the upgrade request for the base and material picked at that moment.
 */
namespace RALNEZO
{
    using UnityEngine;

    public class SynthProcessingBoard : MonoBehaviour
    {
        public static SynthProcessingBoard Inst;

        void Awake()
        {
            Inst = this;
            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            Inst = null;
        }

        public void OnEnable()
        {
            // Invoked by name, so renaming ReqSysthesis stops the delayed request.
            Invoke("ReqSysthesis", 3.0f);

            TweenPlayAll tween = gameObject.AddComponent<TweenPlayAll>();
            tween.onFinished = null;
            tween.resetToBegin = true;
        }

        public void OnDisable()
        {
            gameObject.AddComponent<TweenForceEnd>();
        }

        public void Play()
        {

            gameObject.SetActive(true);
            TweenPlayAll tween = gameObject.AddComponent<TweenPlayAll>();
            tween.resetToBegin = true;
        }

        private void ReqSysthesis()
        {

            gameObject.SetActive(false);
            Content.Instance.Vehicle  baseStock = SynthBasicVehicle.Inst.target;
            Content.Instance.Vehicle  mtrStock  = SynthMaterialVehicle.Inst.target;

            // Nothing is sent if either pick was cleared during the delay.
            if (baseStock == null || mtrStock == null)
                return;

            UpgradeCarReq evt = UpgradeCarReq.Instance();
            evt.targetgid   = baseStock.stock.GID;
            evt.materialgid = mtrStock.stock.GID;
            
            RALNEZO.Network.Proxy.Send(evt);
        }
    }
}
