/*
 * Drives the 3D gacha machine: it loads coin and capsule textures, plays the machine animation
 * with a sound effect, and reports when the animation ends. An AnimaitonPlay event reskins the
 * capsule children and the coins, remembers the slot count, and starts the animation and effect.
 * FixedUpdate then polls until the animation stops, hides the coins and broadcasts AnimaitonStop
 * with that count. SetActiveTrue and SetActiveFalse events toggle the whole machine object. The
 * textures load asynchronously, so until a cash texture arrives its mito counterpart is selected.
 */
using UnityEngine;

namespace RALNEZO
{
    public class GachaMachine : IGacha, EventManager.IHandler
    {
        public Transform coin1;
        public Transform coin2;
        public Transform coin3;

        /// <summary>
        /// Each texture field stays null until its asset request completes.
        /// </summary>
        private Texture Coin_cash = null;
        private Texture Coin_mito = null;
        private Texture P_01 = null;
        private Texture P_02 = null;

        /// <summary>
        /// The slot count from the play event, echoed back in the AnimaitonStop event.
        /// </summary>
        private int popupSlotCount;
        private Effect machineSFX;

        /// <summary>
        /// Set on play and cleared by FixedUpdate once the animation stops, so the stop event fires
        /// once per play.
        /// </summary>
        private bool isPlayingAnimation = false;

        void Awake()
        {
            AssetRequest.Create().LoadAsync(ABType.Prefab_GachaMachine, "Prefab/GachaMachine/Coin_cash.tga", 
                new AssetRequest.OnAssetLoaded(OnCoinLoaded));
            AssetRequest.Create().LoadAsync(ABType.Prefab_GachaMachine, "Prefab/GachaMachine/Coin_mito.tga", 
                new AssetRequest.OnAssetLoaded(OnCoinLoaded));

            AssetRequest.Create().LoadAsync(ABType.Prefab_GachaMachine, "Prefab/GachaMachine/P_01.tga", 
                new AssetRequest.OnAssetLoaded(OnCoinLoaded));
            AssetRequest.Create().LoadAsync(ABType.Prefab_GachaMachine, "Prefab/GachaMachine/P_02.tga", 
                new AssetRequest.OnAssetLoaded(OnCoinLoaded));
        }

        private void OnCoinLoaded(ref AssetRequest request)
        {
            Texture re = request.Asset as Texture;
            string path = request.Path;
            Evaluation.ASSERT(re);
            // The path decides the field, so one callback serves all four requests; none of the
            // four names is a substring of another.
            if (path.Contains("Coin_cash")) Coin_cash = re;
            if (path.Contains("Coin_mito")) Coin_mito = re;
            if (path.Contains("P_01")) P_01 = re;
            if (path.Contains("P_02")) P_02 = re;
        }

        void Start()
        {
            GachaMachineEvent.Register(this);

            Evaluation.ASSERT(coin1);
            Evaluation.ASSERT(coin2);
            Evaluation.ASSERT(coin3);

            // Coins start hidden; with isSet false, SetCoin returns before any texture lookup, so
            // the empty name is never compared.
            SetCoin(false, string.Empty);
        }
        
        void OnDestroy()
        {
            GachaMachineEvent.Unregister(this);

            if (null != machineSFX)
            {
                machineSFX.Stop();
                machineSFX = null;
            }
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is GachaMachineEvent) 
            {
                SetMachineAnimaiton(iEvent as GachaMachineEvent);
            }
        }

        void FixedUpdate()
        {
            if (!isPlayingAnimation) return;
            // Polled every physics step; isPlaying turns false when the animation has ended.
            if (!this.animation.isPlaying)
            {
                isPlayingAnimation = false;
                SetCoin(false, string.Empty);

                //이벤트
                GachaMachineEvent evt = GachaMachineEvent.Instance();
                // Action and count are set on the event object before Execute so handlers read
                // this play's values.
                evt.action = Define.GachaMachineAction.AnimaitonStop;
                evt.count = popupSlotCount;
                evt.Execute();
            }
        }

        private void SetMachineAnimaiton(GachaMachineEvent evt)
        {
            if (evt.action == Define.GachaMachineAction.AnimaitonPlay)
            {
                // SetCapsule is handed to GameObjectEx.Recursive together with the capsule name
                // from the event.
                GameObjectEx.Recursive(this.gameObject, evt.capsule, SetCapsule);
                SetCoin(true, evt.coin);
                // Stored now because the count is needed again only when the animation ends.
                popupSlotCount = evt.count;
                isPlayingAnimation = true;
                this.animation.Play();
                PlayMachineSound();
            }
            else if (evt.action == Define.GachaMachineAction.SetActiveFalse)
            {
                this.gameObject.SetActive(false);
            }
            else if (evt.action == Define.GachaMachineAction.SetActiveTrue)
            {
                this.gameObject.SetActive(true);
            }
        }

        private void PlayMachineSound()
        {
            // Any previous effect is stopped and released first so repeated plays do not stack
            // effects.
            StopMachineSound();
            machineSFX = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.GACHA_EFFECT);
            EffectInput param;
            param = new EffectInput();
            param.Init();
            param.owner.Target = this.transform;
            param.location = Define.Attachement.Root;
            param.managed = true;
            param.followOwner = true;
            machineSFX.Open(param);
            machineSFX.Play();
        }

        private void StopMachineSound()
        {
            if (null == machineSFX)
                return;
            machineSFX.Stop();
            MonoSingleton<FXManager>.Inst.Release(machineSFX);
        }

        private void SetCoin(bool isSet, string coinName)
        {
            coin1.gameObject.SetActive(isSet);
            coin2.gameObject.SetActive(isSet);
            coin3.gameObject.SetActive(isSet);
            if (false == isSet) return;
            // Coin_cash is chosen only when the event's coin name equals the loaded texture's
            // name. For example, "Coin_cash" from a cash draw selects it. Any other name, or an
            // unloaded Coin_cash, picks Coin_mito.
            Texture tex = (null != Coin_cash && coinName == Coin_cash.name) ? Coin_cash : Coin_mito;
            // sharedMaterial changes the material asset itself, so every renderer using that
            // material shows the new texture.
            coin1.renderer.sharedMaterial.SetTexture("_MainTex", tex);
            coin2.renderer.sharedMaterial.SetTexture("_MainTex", tex);
            coin3.renderer.sharedMaterial.SetTexture("_MainTex", tex);
        }

        void SetCapsule(GameObject go, string capsuleName)
        {
            try
            {
                // Only objects whose name contains "CS" and whose material uses the
                // DC/Opaque/OpaqueUnlit shader get the capsule texture; the null checks skip
                // objects without a renderer, material or shader.
                if (false == go.name.Contains("CS")) return;
                if ((null == go.renderer) || (null == go.renderer.sharedMaterial) || (null == go.renderer.sharedMaterial.shader)) return;
                if ("DC/Opaque/OpaqueUnlit" == go.renderer.sharedMaterial.shader.name)
                {
                    // Same rule as the coins: P_01 for a matching name, P_02 for anything else or
                    // while P_01 is unloaded.
                    Texture tex = (null != P_01 && capsuleName == P_01.name) ? P_01 : P_02;
                    go.renderer.sharedMaterial.SetTexture("_MainTex", tex);
                }
            }
            catch (System.Exception e)
            {
                // Exceptions from one object are logged instead of escaping this call.
                Dev.Log.Error(e.ToString());
            }
        }
    }
}
