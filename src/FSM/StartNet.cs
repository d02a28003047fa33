/*
 * Creates the Proxy singleton and moves to the UCB session step. Both LoadABScene and the Retry
 * choice in Disconnected come through here, so every reconnect runs this CREATE call again.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Network;
using RALNEZO.Android;

namespace RALNEZO.FSM
{
    public class StartNet : IFSM
    {
        public static StartNet Inst = null;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();

            MonoSingletonUndyingPassive<Proxy>.CREATE();
            IFSM.ChangeTo(UCB.GetUCBSession.Inst);
        }

        override protected void Close()
        {
            base.Close();
        }
    }
}
