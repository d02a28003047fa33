/*
 * Base-vehicle pick panel, reachable through the static Inst, which also shows the mito fee for
 * synthesizing the picked base.
 */
namespace RALNEZO
{
    using UnityEngine;

    public class SynthBasicVehicle : ISynthSelectedVehicle
    {
        public static SynthBasicVehicle Inst;

        public UILabel price;
        private TweenScale scale;

        protected override void _Awake()
        {
            Inst = this;
            myPage = Define.AbilityPage.ManufactureBaseVehicle;
        }

        protected override void _Start()
        {
            Evaluation.ASSERT(price);
            Evaluation.ASSERT(uiTexture);
            Evaluation.ASSERT(carDisplay);

            scale = GetComponent<TweenScale>();
            Evaluation.ASSERT(scale);
            Evaluation.ASSERT(questionMark);
        }

        protected override void _OnDestroy()
        {
            Inst = null;
        }

        /// <summary>
        /// Picking the current target clears it, then a base pick sets it: re-picking the same base
        /// keeps it without a model rebuild, and a material pick of the current base clears it. The
        /// model is rebuilt only when the target changed.
        /// </summary>
        protected override void OnVehicleSelected(Content.Instance.Vehicle vechicleInst, bool isBase)
        {
            Content.Instance.Vehicle old = target;


            if (System.Object.ReferenceEquals(vechicleInst, target))
                target = null;

            if(isBase)
            {
                target = vechicleInst;

                PlayTween();
            }

            UpdateUI(!System.Object.ReferenceEquals(target, old));

            PriceUpdate();
        }



        /// <summary>
        /// Shows the upgradeMito of the target's current level, or "0" with no target.
        /// </summary>
        public void PriceUpdate()
        {

            if (target != null)
            {
                Content.Flyweight.VehicleUpgrade data = target.stock.flyweight.UpgradeFly;
                int level = target.stock.level;
                Content.Flyweight.VehicleUpgrade.Level upgrade = data.Get(level);

                price.text = upgrade.upgradeMito.ToString();
            }
            else
            {
                price.text = "0";
            }
        }
    }
}
