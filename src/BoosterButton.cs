using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class BoosterButton : MonoBehaviour
    {
        /// <summary>
        /// Fires the manual booster: its flames warm up, then it burns the gauge. Only for a car whose gauge
        /// holds charge, while no boost is warming up or burning.
        /// </summary>
        public void OnClick()
        {
            PlayerStock stock = PlayerStock.Inst;
            if (null == stock || stock.CurBooster <= 0f || stock.IsInBooster || BoosterController.Inst.IsWarmingUp)
                return;

            var evt = BoostWarmUp.Instance();
            evt.type = Define.BoosterType.Manual;
            evt.Execute();
        }
    }
}
