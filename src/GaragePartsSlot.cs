/*
 * One equipment slot of a garage vehicle that parts from the parts inventory can go into.
 * Selection events from the inventory entries mark the slot selected when the chosen part's type
 * equals slotType, and a click on a selected slot while the inventory is open sends an equip
 * request for that part, then broadcasts EquipParts and PartsSelectOff. The Booster, Decal, Light
 * and Paint slots never equip this way: a click offers the decoration shop and dragging is
 * blocked. A resale response for the slot's vehicle clears the slot.
 */
namespace RALNEZO
{
    using System;
    using UnityEngine;

    public class GaragePartsSlot : DragContainer, EventManager.IHandler
    {
        /// <summary>
        /// Its enum value is sent as the car slot number in the equip request.
        /// </summary>
        public EquipSlot slot;
        /// <summary>
        /// Only parts whose flyweight type equals this value highlight the slot or get equipped.
        /// </summary>
        public Content.Flyweight.Item.Type slotType = Content.Flyweight.Item.Type.Normal;
        public UILabel descLabel;
        /// <summary>
        /// Whether this object is active decides how clicks and drags behave.
        /// </summary>
        public GameObject partsInven;

            /// <summary>
            /// Equipping is refused while this is null, and a resale of this vehicle resets the
            /// slot.
            /// </summary>
            private Content.Instance.Vehicle vehicle;
            public Content.Instance.Vehicle Vehicle
            {
                get { return vehicle; }
                set { vehicle = value; }
            }

        /// <summary>
        /// Part last announced by PartsSelectOn, kept even when its type does not match this slot.
        /// </summary>
        private IContent selectingPart;

        protected override void Awake()
        {
            base.Awake();
            Evaluation.ASSERT(partsInven);

            // Press and click on the draggable child are hooked here and removed in OnDestroy.
            UIEventListener.Get(draggableWidget.gameObject).onPress += DragWidget;
            UIEventListener.Get(draggableWidget.gameObject).onClick += DraggableClicked;

            if (null != descLabel)
            {
                descLabel.text = string.Empty;
            }

            GarageButtonEvent.Register(this);
            ContentChanged.Register(this);
        }
        protected override void OnDestroy()
        {
            UIEventListener.Get(draggableWidget.gameObject).onPress -= DragWidget;
            UIEventListener.Get(draggableWidget.gameObject).onClick -= DraggableClicked;
            GarageButtonEvent.Unregister(this);
            ContentChanged.Unregister(this);

            descLabel = null;
            partsInven = null;
            base.OnDestroy();
        }

        public override void Init()
        {
            base.Init();

            if (null != descLabel)
            {
                descLabel.text = string.Empty;
            }
        }

        /// <summary>
        /// Calls base.Open rather than this class's Open, so filling the slot for display never
        /// sends an equip request.
        /// </summary>
        public override void Init(IContent _iContent)
        {
            Init();

            base.Open(_iContent);
            draggableWidget.Init();
            draggableWidget.Open(_iContent);
            SetDescLabel(_iContent);
        }

        /// <summary>
        /// Returns null when an equip request went out and the content unchanged when it was
        /// refused.
        /// </summary>
        public override IContent Open(IContent content)
        {
            if (ReqEquipParts(content))
            {
                return null;
            }
            else
            {
                return content;
            }
        }

        public void OnEvent(IEvent iEvent)
        {
            // Exact type match, so subclasses of GarageButtonEvent are not handled here.
            if (typeof(GarageButtonEvent) == iEvent.GetType())
            {
                GarageButtonEvent evt = iEvent as GarageButtonEvent;
                switch (evt.action)
                {
                    case Define.GarageAction.PartsInventroyClose:
                    case Define.GarageAction.ClosePanel:
                        IsSelect = false;
                        break;

                    case Define.GarageAction.PartsSelectOn:
                        selectingPart = evt.iConent;
                        Content.Flyweight.Item flyWeight = Content.Instance.Item.GetFlyweight(evt.iConent);
                        // A content with no item flyweight leaves the highlight as it was.
                        if (null != flyWeight)
                        {
                            if (slotType == flyWeight.type)
                            {
                                IsSelect = true;
                            }
                            else
                            {
                                IsSelect = false;
                            }
                        }
                        break;

                    case Define.GarageAction.PartsSelectOff:
                        IsSelect = false;
                        break;
                }
            }
            else if (iEvent is ContentChanged)
            {
                ContentChanged evt = iEvent as ContentChanged;
                // Only resale responses that changed the vehicle list matter; a match on the sold
                // car's GID empties the slot.
                if (evt.triggerPacket is ResellCarRes &&
                    evt.contents == Define.Contents.VehicleList)
                {
                    ResellCarRes packet = evt.triggerPacket as ResellCarRes;
                    if (null != vehicle && packet.cardel.gid == vehicle.stock.GID)
                    {
                        Vehicle = null;
                        Init();
                    }
                }
            }
        }

        private void SetDescLabel(IContent iContent)
        {
            if (null == descLabel)
            {
                return;
            }

            string desc = string.Empty;

            // Shows the type name and its matching stat, e.g. an Accel part with accelAbstract 15
            // gives "Accel + 15"; other types leave the label empty.
            Content.Flyweight.Item itemFly = Content.Instance.Item.GetFlyweight(iContent);
            if (null != itemFly)
            {
                switch (itemFly.type)
                {
                    case Content.Flyweight.Item.Type.Accel:
                        desc = itemFly.type.ToString() + " + ";
                        desc += itemFly.Stat.accelAbstract;
                        break;

                    case Content.Flyweight.Item.Type.Boost:
                        desc = itemFly.type.ToString() + " + ";
                        desc += itemFly.Stat.boostAbstract;
                        break;

                    case Content.Flyweight.Item.Type.Crash:
                        desc = itemFly.type.ToString() + " + ";
                        desc += itemFly.Stat.crashAbstract;
                        break;

                    case Content.Flyweight.Item.Type.Speed:
                        desc = itemFly.type.ToString() + " + ";
                        desc += itemFly.Stat.speedAbstract;
                        break;
                }
            }

            descLabel.text = desc;
        }

        void OnClick()
        {
            ClickActions();
        }

        public void DraggableClicked(GameObject go)
        {
            ClickActions();
        }

        void ClickActions()
        {
            // Decoration slots send the player to the shop instead of equipping.
            if (slot == EquipSlot.Booster ||
                slot == EquipSlot.Decal ||
                slot == EquipSlot.Light ||
                slot == EquipSlot.Paint)
            {
                Content.Instance.Localize localize
                    = Content.Flyweight.Localize.POOL.Create("do_you_want_to_go_to_item_shop");

                MessageBox.Open("DC_Mobile", localize.ToString(), ()=> { 
                    PageHelper.OpenDecoShop(); }, ()=> { }, MessageBox.Type.Message);
            }
            else if (partsInven.activeSelf)
            {
                // With the inventory open, a slot with no vehicle ignores clicks.
                if (vehicle == null)
                    return;
                
                        if (IsSelect == true && null != selectingPart)
                        {
                            // After Open, selectingPart is null if the request was sent, so the
                            // EquipParts event carries null then and the unsent part otherwise.
                            selectingPart = Open(selectingPart);

                            GarageButtonEvent evt = GarageButtonEvent.Instance();
                            evt.action = Define.GarageAction.EquipParts;
                            evt.iConent = selectingPart;
                            evt.Execute();
                            selectingPart = null;

                            // selectingPart was just cleared, so this always carries null and
                            // every slot drops its highlight.
                            GarageButtonEvent evt2 = GarageButtonEvent.Instance();
                            evt2.action = Define.GarageAction.PartsSelectOff;
                            evt2.iConent = selectingPart;
                            evt2.Execute();
                        }
                    
            }
            else
            {
                // With the inventory closed, a click only asks for it to open.
                GarageButtonEvent evt = GarageButtonEvent.Instance();
                evt.action = Define.GarageAction.PartsInventroyOpen;
                evt.Execute();
            }
        }

        /// <summary>
        /// Dragging is stopped for decoration slots and while the inventory is closed; only a
        /// normal slot with the inventory open can be dragged.
        /// </summary>
        public void DragWidget(GameObject go, bool isPress)
        {
            if (slot == EquipSlot.Booster ||
                slot == EquipSlot.Decal ||
                slot == EquipSlot.Light ||
                slot == EquipSlot.Paint)
            {
                draggableWidget.DragStop = true;
            }
            else if (partsInven.activeSelf)
            {
                draggableWidget.DragStop = false;
            }
            else
            {
                draggableWidget.DragStop = true;
            }
        }

        private bool ReqEquipParts(IContent iContent)
        {
            // Returns false without sending when the content is not an item, no vehicle is set, or
            // the part type differs from slotType.
            Content.Instance.Item item = iContent as Content.Instance.Item;

            if (null == item || null == vehicle || slotType != item.stock.flyweight.type)
            {
                return false;
            }

            EquipItemReq evt = EquipItemReq.Instance();
            evt.gid = item.stock.GID;
            evt.cargid = vehicle.stock.GID;
            // The enum value, e.g. Crash2 gives 6.
            evt.carslot = (int)slot;

            RALNEZO.Network.Proxy.Send(evt);

            return true;
        }

        /// <summary>
        /// Member order fixes the slot numbers sent to the server, Speed1 as 0 through Booster as
        /// 11, so reordering changes the requests.
        /// </summary>
        public enum EquipSlot
        {
            Speed1,
            Accel1,
            Crash1,
            Boost1,
            Speed2,
            Accel2,
            Crash2,
            Boost2,
            Paint,
            Decal,
            Light,
            Booster
        }
    }
}
