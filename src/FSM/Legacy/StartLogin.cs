/*
 * Clears the login request queue, then chooses the next login step. A user ID that differs from
 * string.Empty leads to SendLoginPacket; otherwise the login UI opens. A null userID also differs
 * from string.Empty and takes the SendLoginPacket path.
 */
using UnityEngine;
using RALNEZO;
using Zenbeto.Network;
using RALNEZO.Network;
using RALNEZO.Content.Instance;

namespace RALNEZO.FSM.Legacy
{
    public class StartLogin : IFSM
    {
        public static StartLogin Inst = null;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();
            LoginRequestQueue.Clear();

            if (string.Empty != MonoSingletonUndyingPassive<Manager>.INST.userID)
            {
                IFSM.ChangeTo(SendLoginPacket.Inst);
                return;
            }

            IFSM.ChangeTo(OpenLoginUI.Inst);
        }

        override protected void Close()
        {
            base.Close();
        }
    }
}
