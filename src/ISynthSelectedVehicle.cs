/*
 * Shared behaviour for the two synthesis pick panels, the base vehicle and the material vehicle.
 * It listens for vehicle picks and hands them to the subclass's OnVehicleSelected, drops the pick
 * when the vehicle leaves the bag, and shows the rendered car once the model for the current
 * target is built. UpdateUI switches between the car display and a question mark, broadcasts the
 * target to the ability bar of myPage and, when asked, requests a new model once the car viewer is
 * idle.
 */
namespace RALNEZO
{
    using System.Collections;
    using UnityEngine;

    public class ISynthSelectedVehicle : MonoBehaviour, EventManager.IHandler
    {
        public Content.Instance.Vehicle target;
        public UITexture uiTexture;
        public GameObject carDisplay;
        public UILabel questionMark;

        /// <summary>
        /// Set by each subclass in _Awake and sent with every ability bar update.
        /// </summary>
        protected Define.AbilityPage myPage;

        virtual protected void _Awake() { }
        virtual protected void _Start() { }
        virtual protected void _OnDestroy() { }
        virtual protected void OnVehicleSelected(Content.Instance.Vehicle vechicleInst, bool isBase) { }

        /// <summary>
        /// Adds a fresh TweenPlayAll set to restart from the beginning; nothing plays without a
        /// target.
        /// </summary>
        protected void PlayTween()
        {
            if (target == null)
                return;

            TweenPlayAll tween = gameObject.AddComponent<TweenPlayAll>();
            tween.resetToBegin = true;
        }

        void Awake()
        {
            GarageButtonEvent.Register(this);
            ContentChanged.Register(this);
            CarModelCompleted.Register(this);

            _Awake();
        }
        void Start()
        {
            _Start();
        }
        /// <summary>
        /// Each time the panel is shown it starts with no pick.
        /// </summary>
        void OnEnable()
        {
            target = null;
            UpdateUI(true);
        }
        void OnDisable()
        {
            target = null;
        }
        void OnDestroy()
        {
            GarageButtonEvent.Unregister(this);
            ContentChanged.Unregister(this);
            CarModelCompleted.Unregister(this);

            _OnDestroy();
        }

        /// <summary>
        /// On resume, waits one frame and then refreshes with the model.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            if (paused)
                return;

            StartCoroutine("CoroutineUpdateUI");
        }

        IEnumerator CoroutineUpdateUI()
        {
            yield return null;
            UpdateUI(true);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is GarageButtonEvent)
            {
                GarageButtonEvent evt = iEvent as GarageButtonEvent;

                if (evt.action != Define.GarageAction.VehicleSelected)
                    return;

                // Inactive panels ignore picks.
                if (!gameObject.activeInHierarchy)
                    return;

                // A negative extraData marks a base pick; zero or positive marks a material pick.
                // Both panels receive every pick.
                bool isBase = evt.extraData < 0;

                Content.Instance.Vehicle vechicleInst = evt.iConent as Content.Instance.Vehicle;
                if (vechicleInst == null)
                    return;

                OnVehicleSelected(vechicleInst, isBase);
            }
            else if (iEvent is ContentChanged)
            {
                ContentChanged evt = iEvent as ContentChanged;
                if (evt.contents == Define.Contents.Vehicle ||
                    evt.contents == Define.Contents.VehicleList)
                {
                    OnContentChanged();
                }
            }
            else if (iEvent is CarModelCompleted)
            {
                CarModelCompleted evt = iEvent as CarModelCompleted;
                // Matched by instance, not by GID, so a model built for another vehicle object is
                // ignored.
                if ((target != null) && System.Object.ReferenceEquals(evt.vehicle, target))
                {
                    RTCamera.Inst.Draw(uiTexture);
                    uiTexture.enabled = true;
                    {
                        UIPlaySound[] compos = gameObject.GetComponents<UIPlaySound>();

                        foreach (UIPlaySound p in compos)
                        {
                            if (p.trigger == UIPlaySound.Trigger.Passive)
                                p.Play();
                        }
                    }
                }
            }
        }

        public void UpdateUI(bool withModel)
        {
            if (target == null)
            {
                carDisplay.SetActive(false);
                questionMark.gameObject.SetActive(true);
            }
            else
            {
                carDisplay.SetActive(true);
                questionMark.gameObject.SetActive(false);
            }

            UpdateAbilityBar evt = UpdateAbilityBar.Instance();
            evt.contents = Define.Contents.Vehicle;
            evt.page = myPage;
            evt.iContent = target;
            evt.Execute();

            if (withModel && target != null)
            {
                uiTexture.enabled = false;
                // Cancels any earlier wait, so only the latest target's model is requested.
                this.StopAllCoroutines();
                StartCoroutine(WaitAndCreate());
            }
        }

        IEnumerator WaitAndCreate()
        {
            // Polls once per frame until the car viewer's waiting state is idle.
            while (!ViewCar.Inst.waiting.IsIdle())
            {
                yield return null;
            }

            GarageInfoEvent evt2 = GarageInfoEvent.Instance();
            evt2.page = Define.AbilityPage.ManufactureBaseVehicle;
            evt2.action = Define.GarageInfoEvent.CreateVehicle;
            evt2.content = target;
            evt2.Execute();
        }

        void OnContentChanged()
        {
            if (target == null)
                return;

            if (RALNEZO.Content.Instance.Bag.Vehicle.Inst == null)
                return;

            // The pick is cleared when its GID is no longer in the vehicle bag.
            if (RALNEZO.Content.Instance.Bag.Vehicle.Inst.Get(target.stock.GID) == null)
                target = null;

            UpdateUI(true);
        }
    }
}
