/*
 * Obtains a UCB session through AndroidManager.StartUCB the first time, then caches it in a static
 * so later entries, such as reconnects, go directly to ConnectToServer. The session is read later
 * by SendUCBLoginPacket.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Android;

namespace RALNEZO.FSM.UCB
{
    public class GetUCBSession : IFSM
    {
        public static GetUCBSession Inst = null;
        /// <summary>
        /// Shared across entries. Only string.Empty triggers a new StartUCB call; a null stored by
        /// the callback would not, since null differs from string.Empty.
        /// </summary>
        public static string ucbSession = string.Empty;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();
            if (ucbSession == string.Empty)
            {
                OpenUCB();
                return;
            }
            GotoNext();
        }

        void GotoNext()
        {
            IFSM.ChangeTo(ConnectToServer.Inst);
        }

        override protected void Close()
        {
            base.Close();
        }

        void OpenUCB()
        {
            RALNEZO.Android.AndroidManager.INST.StartUCB(OnUCBCompleted);
        }

        /// <summary>
        /// Stores whatever the callback returns, including an empty string, which makes the next
        /// entry call StartUCB again.
        /// </summary>
        void OnUCBCompleted(string session)
        {
            Dev.Log.Warning("UCBTEST OnUCBCompleted");
            ucbSession = session;
            GotoNext();
        }
    }
}
