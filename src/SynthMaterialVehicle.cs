/*
 * Material-vehicle pick panel, reachable through the static Inst; it mirrors the base panel with
 * the pick direction reversed.
 */
namespace RALNEZO
{
    using UnityEngine;

    public class SynthMaterialVehicle : ISynthSelectedVehicle
    {
        public static SynthMaterialVehicle Inst;

        protected override void _Awake()
        {
            Inst = this;
            myPage = Define.AbilityPage.ManufactureMaterialVehicle;
        }

        protected override void _Start()
        {
            Evaluation.ASSERT(uiTexture);
            Evaluation.ASSERT(carDisplay);
            Evaluation.ASSERT(questionMark);
        }

        protected override void _OnDestroy()
        {
            Inst = null;
        }


        /// <summary>
        /// A material pick sets the target, while a base pick of the current material clears it, so
        /// one vehicle cannot fill both panels.
        /// </summary>
        protected override void OnVehicleSelected(Content.Instance.Vehicle vechicleInst, bool isBase)
        {
            Content.Instance.Vehicle old = target;

            if (System.Object.ReferenceEquals(vechicleInst, target))
                target = null;

            if (!isBase)
            {
                target = vechicleInst;
                PlayTween();
            }

            UpdateUI(!System.Object.ReferenceEquals(target, old));
        }
    }
}
