/*
 * Runs the gacha screen flow: it loads the machine prefab when the shop opens, validates draw
 * buttons, sends the draw request and plays the result. A button event passes a guard object. The
 * daily-limit, currency and bag-space checks each deactivate the guard and stop on failure;
 * otherwise gachaType is stored and a GachaCarReq is sent. The GachaCarRes reply picks coin,
 * capsule and slot count from gachaType, switches to the animation camera and fires AnimaitonPlay.
 * The machine's AnimaitonStop then deactivates the guard and returns to the stand camera.
 * Disabling this component hides the machine and destroys its instance.
 */
using UnityEngine;
using System.Collections;

namespace RALNEZO
{
    public class GachaMachineUI : IGacha, EventManager.IHandler
    {
        public UITexture targetTex;

        /// <summary>
        /// These names must match the machine's loaded texture names for the cash coin and P_01
        /// capsule to be chosen.
        /// </summary>
        private string coin = string.Empty;
        private string capsule = string.Empty;

        /// <summary>
        /// Set in Packet only for draw types 0, 1 and 10; MachineAnimationEvent casts it to int.
        /// </summary>
        private int? popupSlotCount;
        /// <summary>
        /// Nullable, so an unset draw type matches none of the 0, 1 or 10 branches in Packet.
        /// </summary>
        private int? gachaType;

        /// <summary>
        /// The machine prefab instance; it is null until loaded and is destroyed on disable.
        /// </summary>
        private GameObject gachaMachine;

        /// <summary>
        /// The button guard of the draw in progress, deactivated when the draw ends or the server
        /// refuses it.
        /// </summary>
        private GameObject guard;

        /// <summary>
        /// A single request object serves every prefab load.
        /// </summary>
        private AssetRequest assetRequest = AssetRequest.Create();
        private string temp;

        void Awake()
        {
            ShopButtonEvent.Register(this);
            GachaMachineEvent.Register(this);
            GachaCarRes.Register(this);
        }

        void Start()
        {
        }

        void OnDestroy()
        {
            ShopButtonEvent.Unregister(this);
            GachaMachineEvent.Unregister(this);
            GachaCarRes.Unregister(this);
        }

        /// <summary>
        /// GachaMachine handles SetActiveTrue and SetActiveFalse by toggling its own object.
        /// </summary>
        void OnEnable()
        {
            GachaMachineEvent evt = GachaMachineEvent.Instance();
            evt.action = Define.GachaMachineAction.SetActiveTrue;
            evt.Execute();
        }

        void OnDisable()
        {
            GachaMachineEvent evt = GachaMachineEvent.Instance();
            evt.action = Define.GachaMachineAction.SetActiveFalse;
            evt.Execute();
            // Unity's overloaded null check treats the destroyed instance as null, so a later
            // OpenGatha loads the prefab again.
            Deinitialize();
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is ShopButtonEvent)
            {
                ShopButtonEvent evt = iEvent as ShopButtonEvent;
                if (evt.action == Define.ShopAction.OpenGatha)
                {
                    Initialize();
                }
            }
            else if (iEvent is GachaMachineEvent) SetGachaMachine(iEvent as GachaMachineEvent);
            else if (iEvent is GachaCarRes) Packet(iEvent as GachaCarRes);
        }

        private void Packet(GachaCarRes packet)
        {
            // On a NotEnoughGarage error only the guard is released; no camera change or animation
            // follows.
            if (packet.errorcode == Consts.ErrorCode.NotEnoughGarage)
            {
                guard.SetActive(false);
                return;
            }

            // Draw type 0 is the mito draw with Coin_mito, P_02 and one slot. Type 1 is a single
            // cash draw with Coin_cash and P_01. Type 10 is the ten-slot cash draw.
            if (gachaType == 0)
            {
                coin = "Coin_mito";
                capsule = "P_02";
                popupSlotCount = 1;

                // Only the mito draw records its time, which CheckMitoDate reads on the next mito
                // click.
                SetLastMitoGachaDate();
            }
            else if (gachaType == 1)
            {
                coin = "Coin_cash";
                capsule = "P_01";
                popupSlotCount = 1;
            }
            else if (gachaType == 10)
            {
                coin = "Coin_cash";
                capsule = "P_01";
                popupSlotCount = 10;
            }

            // StartCoroutine runs the coroutine up to its first yield right away, so the animation
            // camera is chosen before AnimaitonPlay is sent.
            StartCoroutine(SetMachineCamera(true));
            MachineAnimationEvent(coin, capsule, popupSlotCount);
        }

        private void SetGachaMachine(GachaMachineEvent evt)
        {
            switch (evt.action)
            {
                case Define.GachaMachineAction.CashMachineButton: 
                    ClickOnCashButton(evt.buttonGuard); 
                    break;
                case Define.GachaMachineAction.MitoMachineButton: 
                    ClickOnMitoButton(evt.buttonGuard); 
                    break;
                case Define.GachaMachineAction.Cash10MachineButton: 
                    ClickOnCash10Button(evt.buttonGuard); 
                    break;
                case Define.GachaMachineAction.AnimaitonStop: 
                    // The machine reports its animation has ended. The guard is released and the
                    // stand camera restored, which hides the machine again after one frame.
                    guard.SetActive(false);
                    StartCoroutine(SetMachineCamera(false));
                    break;
            }
        }

        private void ClickOnCashButton(GameObject buttonGuard)
        {
            RALNEZO.Content.Instance.MyAccount.Stock stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

            // MoneyCheck returns true on a shortage. A single cash draw costs 5 and the ten draw
            // 50, so 40 cash blocks the ten draw but allows the single one.
            if (MoneyCheck((int)stock.cash, 5, "not_enough_cash")) { buttonGuard.SetActive(false); return; }
            // The guard is stored only after the check passes, so Packet and AnimaitonStop release
            // the button of the draw actually sent.
            guard = buttonGuard;

            gachaType = 1;
            MachinePacketEvent(gachaType);
        }

        private void ClickOnCash10Button(GameObject buttonGuard)
        {
            RALNEZO.Content.Instance.MyAccount.Stock stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

            if (MoneyCheck((int)stock.cash, 50, "not_enough_cash")) { buttonGuard.SetActive(false); return; }
            guard = buttonGuard;

            gachaType = 10;
            MachinePacketEvent(gachaType);
        }

        private void ClickOnMitoButton(GameObject buttonGuard)
        {
            // The daily limit is checked before the cost, so a blocked draw shows the renew-time
            // popup and no shortage box.
            if (CheckMitoDate()) { buttonGuard.SetActive(false); return; }

            RALNEZO.Content.Instance.MyAccount.Stock stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

            if (MoneyCheck((int)stock.mito, 10, "not_enough_mito")) { buttonGuard.SetActive(false); return; }

            guard = buttonGuard;

            gachaType = 0;
            MachinePacketEvent(gachaType);
        }

        /// <summary>
        /// Sends the camera choice with targetTex so GMCamera can bind its render texture; the
        /// machine is kept active while the camera switches.
        /// </summary>
        private IEnumerator SetMachineCamera(bool isAnimationPlaying)
        {
            gachaMachine.SetActive(true);

            GachaMachineEvent camEvt = GachaMachineEvent.Instance();
            if (isAnimationPlaying)
                camEvt.action = Define.GachaMachineAction.AnimationCam;
            else
                camEvt.action = Define.GachaMachineAction.StandCam;
            camEvt.uiTexture = targetTex;
            camEvt.Execute();

            yield return null; // 캠 선택 할 때까지 대기.

            if (!isAnimationPlaying) // 카메라 설정 대기 후 게임오브젝트 비활성화.
            {
                gachaMachine.SetActive(false);
            }
        }

        private void MachineAnimationEvent(string coin, string capsule, int? count)
        {
            GachaMachineEvent evt = GachaMachineEvent.Instance();
            evt.action = Define.GachaMachineAction.AnimaitonPlay;
            evt.capsule = capsule;
            evt.coin = coin;
            evt.count = (int)count;

            evt.Execute();
        }

        private void MachinePacketEvent(int? gachaType)
        {
            // 인벤토리 공간 체크
            int itemSpace = RALNEZO.Content.Instance.Bag.Item.Inst.CalcEmptySpace;
            int carSpace = RALNEZO.Content.Instance.Bag.Vehicle.Inst.EmptySpace;
            bool enough = true;

            // Each drawn slot needs one free item slot and one free vehicle slot: 1 for types 0
            // and 1, 10 for type 10. For example, 9 free item slots block the ten draw.
            if ((0 == gachaType) || (1 == gachaType))
            {
                if (1 > itemSpace || 1 > carSpace) 
                    enough = false;
            } 
            else if (10 == gachaType)
            {
                if (10 > itemSpace || 10 > carSpace) 
                    enough = false;
            }

            if (false == enough)
            {
                RALNEZO.Content.Instance.Localize localize = RALNEZO.Content.Flyweight.Localize.POOL.Create("not_enough_space_in_garage_or_inventory");
                MessageBox.Open(
                    "DC_Mobile",
                    localize.ToString(),
                    "Shop", "Cancel", PageHelper.OpenItemShop, () => { return; }, MessageBox.Type.Message
                );

                // The stored guard is released so the button can be pressed again after the
                // message box.
                guard.SetActive(false);
                return;
            }

            //패킷
            GachaCarReq packet = GachaCarReq.Instance();
            // seasonID is the static season shared through IGacha and set by the season list, so a
            // season list must have arrived before a draw is sent.
            packet.season_id = (long)seasonID;
            packet.gachatype = (int)gachaType;
            Network.Proxy.Send(packet);
        }

        private bool MoneyCheck(int money, int gachaMoney, string message)
        {
            // Returns true when funds are short, after showing a localized message box for the
            // given key with a link to the mito shop.
            if (money < gachaMoney)
            {
                RALNEZO.Content.Instance.Localize localize = RALNEZO.Content.Flyweight.Localize.POOL.Create(message);
                MessageBox.Open(
                    "DC_Mobile",
                    localize.ToString(),
                    "Shop", "Cancel", PageHelper.OpenMitoShop, () => { return; }, MessageBox.Type.Message
                );
                return true;
            }
            return false;
        }


        /// <summary>
        /// The mito draw resets daily at 18:00 UTC; it is blocked when the last draw was after the
        /// last 18:00. At 15:30 UTC the gap to the next 18:00 is -2:30, so the popup shows "02:30".
        /// </summary>
        private bool CheckMitoDate()
        {
            System.DateTime gmtTime = System.DateTime.Now.ToUniversalTime();
            System.DateTime gmtTimeSix = new System.DateTime(gmtTime.Year, gmtTime.Month, gmtTime.Day, 18, 0, 0);
            // From 18:00 on, the next reset is tomorrow's.
            if (gmtTimeSix <= gmtTime) gmtTimeSix = gmtTimeSix.AddDays(1);

            RALNEZO.Content.Instance.MyAccount.Stock stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;

            System.DateTime lastTime = stock.lastMitoGachaDate;
            System.TimeSpan gap = gmtTime - gmtTimeSix;

            // After the adjustment gmtTime is always before gmtTimeSix, so only the previous reset
            // matters. At 20:00, a draw made at 19:00 the same day falls after that 18:00 and
            // blocks the new draw.
            if (gmtTime < gmtTimeSix && gmtTimeSix.AddDays(-1) < lastTime)
            {

                //이벤트
                GachaMachineEvent evt = GachaMachineEvent.Instance();
                evt.action = Define.GachaMachineAction.FailedPopup;
                evt.count = 0;
                evt.mitoRenewTime = string.Format("{0:D2}:{1:D2}", Mathf.Abs(gap.Hours), Mathf.Abs(gap.Minutes));
                evt.Execute();
                
                return true;
            }
            return false;
        }

        private void SetLastMitoGachaDate()
        {
            RALNEZO.Content.Instance.MyAccount.Stock stock = RALNEZO.Content.Instance.MyAccount.Inst.stock;
            // Stored in UTC to match the times CheckMitoDate compares it against.
            stock.lastMitoGachaDate = System.DateTime.Now.ToUniversalTime();
            RALNEZO.Content.Instance.MyAccount.Inst.stock = stock;
        }

        private void Initialize()
        {
            // An existing machine is only shown again through the stand camera. Otherwise the
            // prefab loads unless the DontDrawGachaMachine debug key is set, in which case no
            // machine appears.
            if (null != gachaMachine)
            {
                StartCoroutine(SetMachineCamera(false));
            }
            else if (false == BinaryProperty.debugVars.ContainsKey("DontDrawGachaMachine"))
            {
                assetRequest.LoadAsync(ABType.Prefab_GachaMachine, "Prefab/GachaMachine/gacha_machine.prefab",
                    new AssetRequest.OnAssetLoaded(OnGachaMachineLoaded));
            }
        }

        private void Deinitialize()
        {
            if (null != gachaMachine)
            {
				GameObject.Destroy(gachaMachine);
            }
        }

        private void OnGachaMachineLoaded(ref AssetRequest request)
        {
            if (null == request.Asset)
            {
                Dev.Log.Error("[DC] failed to find GachaMachine prefab");
                return;
            }

            // A second load replaces the earlier instance so only one machine exists.
            if (null != gachaMachine)
            {
                GameObject.Destroy(gachaMachine);
            }


            gachaMachine = GameObject.Instantiate(request.Asset) as GameObject;
            gachaMachine.transform.position = new Vector3(40f, 0f, 0f);
			gachaMachine.name = "GachaMachine";


			Evaluation.ASSERT(targetTex);
            // Opaque white, so the camera image shows without tint or fade.
            targetTex.color = new Color(1f,1f,1f,1f);

            // Starts on the stand camera, which binds the render texture and hides the machine
            // again after a frame.
            StartCoroutine(SetMachineCamera(false));
        }
    }
}
