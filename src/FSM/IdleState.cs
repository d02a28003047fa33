/*
 * An FSM state component that exposes its own instance through Inst and keeps the base class's
 * logging Open and Close behaviour.
 */
using UnityEngine;


namespace RALNEZO.FSM
{
	public class IdleState : IFSM
    {
        public static IdleState Inst;

        //overrideable call back
        #region virtual method
        void Awake()
        {
            Inst = this;
        }

        protected override void Open()
        {
            base.Open();
        }

        protected override void Close()
        {
            base.Close();
        }
        #endregion
    }
}
