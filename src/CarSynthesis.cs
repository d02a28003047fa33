/*
 * Drives the garage synthesis panel: it checks the chosen base and material vehicles and, once the
 * player confirms, starts the synthesis. Both picks are read from the static
 * SynthBasicVehicle.Inst and SynthMaterialVehicle.Inst panels, so those must exist whenever the
 * button is clicked. Execute shows the processing board, which after a delay sends the upgrade
 * request with both vehicle GIDs, and the class-up and level-up boards then react to the server's
 * answer. Garage button events open the panel, and any other garage action except a vehicle pick
 * closes it and clears both picks.
 */
namespace RALNEZO
{
    using UnityEngine;

    public class CarSynthesis : SubPanel, EventManager.IHandler
    {
        /// <summary>
        /// Shown by Execute; its activation schedules the upgrade request.
        /// </summary>
        public SynthProcessingBoard processingBoard;
        /// <summary>
        /// Only checked at start here; the two result boards register for upgrade responses on
        /// their own.
        /// </summary>
        public SynthClassUpBoard classUpBoard;
        public SynthLevelUpBoard levelUpBoard;

        override protected void _Awake()
        {
            // Registered in awake and removed in destroy, so a destroyed panel gets no more garage
            // events.
            GarageButtonEvent.Register(this);
        }

        override protected void _Start()
        {
            Evaluation.ASSERT(processingBoard);
            Evaluation.ASSERT(classUpBoard);
            Evaluation.ASSERT(levelUpBoard);
        }

        override protected void _OnDestroy()
        {
            GarageButtonEvent.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is GarageButtonEvent)
            {
                GarageButtonEvent evt = iEvent as GarageButtonEvent;
                switch(evt.action)
                {
                    case Define.GarageAction.OpenSynthesis:
                        MoveForward(true);
                        break;

                    // Vehicle picks are handled by the pick panels and must not close this one.
                    case Define.GarageAction.VehicleSelected:
                        break;

                    // Any other garage action leaves the panel: both picks are cleared,
                    // PriceUpdate then shows "0", and both panels refresh without rebuilding a car
                    // model.
                    default:
                        MoveForward(false);
                        SynthBasicVehicle.Inst.target = null;
                        SynthMaterialVehicle.Inst.target = null;
                        SynthBasicVehicle.Inst.PriceUpdate();
                        SynthBasicVehicle.Inst.UpdateUI(false);
                        SynthMaterialVehicle.Inst.UpdateUI(false);
                        break;
                }
            }
        }

        /// <summary>
        /// The checks run in this order, and the first one that fails shows its message and stops:
        /// both vehicles chosen, base below max level, enough mito, material not being driven,
        /// vehicles differ, room for the material's parts, same level for promotion, and the
        /// decoration warning before the final confirmation.
        /// </summary>
        public void OnClickSynthesisButton()
        {
   
            Content.Instance.Vehicle baseStock = SynthBasicVehicle.Inst.target;
            Content.Instance.Vehicle mtrStock = SynthMaterialVehicle.Inst.target;

            if (baseStock == null)
            {
                Content.Instance.Localize localize
                   = Content.Flyweight.Localize.POOL.Create("select_a_base_vehicle");

                MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);

                return ;
            }

            if (mtrStock == null)
            {
                Content.Instance.Localize localize
                   = Content.Flyweight.Localize.POOL.Create("select_a_material_vehicle");

                MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);

                return ;
            }

            // The fee is the upgradeMito of the base vehicle's current level entry, the same
            // figure SynthBasicVehicle.PriceUpdate shows.
            int maxLv = baseStock.stock.flyweight.UpgradeFly.MaxLevel;
            Content.Flyweight.VehicleUpgrade.Level data = baseStock.stock.flyweight.UpgradeFly.Get(baseStock.stock.level);
            int fee = data.upgradeMito;

            if (maxLv == baseStock.stock.level)
            {
                Content.Instance.Localize localize
                    = Content.Flyweight.Localize.POOL.Create("maximum_level_already");

                MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);

                return ;
            }

            // Shop opens the mito shop; Cancel does nothing.
            if (Content.Instance.MyAccount.Inst.stock.mito < fee)
            {
                Content.Instance.Localize localize
                    = Content.Flyweight.Localize.POOL.Create("not_enough_mito");

                MessageBox.Open("DC_Mobile", localize.ToString(), "Shop", "Cancel",
                    PageHelper.OpenMitoShop, ()=> { }, MessageBox.Type.Message);

                return ;
            }


            // Only the material is compared with the car being driven, by GID; the base may be the
            // driven car.
            if (Content.Instance.MyAccount.Inst.vehicle != null)
            {
                if (mtrStock.stock.GID == Content.Instance.MyAccount.Inst.vehicle.stock.GID)
                {
                    Content.Instance.Localize localize
                        = Content.Flyweight.Localize.POOL.Create("you_are_driving_this_vehicle");

                    MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);
                    return;
                }
            }


            // Sameness is judged by GID, not by instance.
            if (baseStock.stock.GID == mtrStock.stock.GID)
            {
                Content.Instance.Localize localize
                    = Content.Flyweight.Localize.POOL.Create("sorry_there_are_same_vehicle");

                MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);

                return;
            }

            // Each physical part of the material needs a free bag slot, e.g. three parts with two
            // empty slots stops here.
            if (Content.Instance.Bag.Item.Inst.CalcEmptySpace < mtrStock.PhysicalPartsCount())
            {
                Content.Instance.Localize localize
                    = Content.Flyweight.Localize.POOL.Create("not_enough_space_in_inventory");

                MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);

                return;
            }

            // Levels that are multiples of 20 promote the class: a base at level 40 needs a
            // level-40 material, while a base at 41 takes any material. The result boards test
            // level % 20 == 1 for the same promotion, e.g. 40 becoming 41.
            bool isClassUp = 0 == (baseStock.stock.level % 20);

            if (isClassUp)
            {
                if (baseStock.stock.level != mtrStock.stock.level)
                {
                    Content.Instance.Localize localize
                        = Content.Flyweight.Localize.POOL.Create("you_need_a_material_same_level_to_promote");

                    MessageBox.Open("DC_Mobile", localize.ToString(), MessageBox.Type.Message);

                    return;
                }
            }

            // Created before the branch because the decoration warning's lambda shows it as well.
            Content.Instance.Localize askMessage
                = Content.Flyweight.Localize.POOL.Create("do_you_want_to_synthesize");

            // Choosing Ignore goes on to the final confirmation.
            if (mtrStock.DecorationPartsCount() != 0)
            {
                Dev.Log.Warning("[todo] use LocalizeFly");
                MessageBox.Open("DC_Mobile", "All decoration parts will be destroyed.", "Ignore", "Cancel",
                    ()=> MessageBox.Open("DC_Mobile", askMessage.ToString(), Execute, ()=> {  }, MessageBox.Type.Message), ()=> { }, MessageBox.Type.Message);

                return;
            }

            MessageBox.Open("DC_Mobile", askMessage.ToString(), Execute, ()=> {  }, MessageBox.Type.Message);
        }



        /// <summary>
        /// Shows the processing board, which sends the upgrade request after its delay, and
        /// broadcasts StartSynthesis.
        /// </summary>
        public void Execute()
        {
            processingBoard.Play();

            SynthesisState state = SynthesisState.Instance();
            state.action = Define.GarageAction.StartSynthesis;
            state.Execute();
        }

    }
}
