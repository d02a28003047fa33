/*
 * Loads the login scene so a new UCB account can choose a nickname, and moves to the UCB
 * WaitNickname state when any SceneLoadCompleted event arrives. Registering before the load
 * request ensures the event reaches this handler.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;
using RALNEZO.Network;

namespace RALNEZO.FSM.UCB
{
    public class OpenLoginUI : IFSM, EventManager.IHandler
    {
        public static OpenLoginUI Inst = null;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();
            SceneLoadCompleted.Register(this);
            LoadingCon.Inst.LoadLogin();
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is SceneLoadCompleted)
                IFSM.ChangeTo(WaitNickname.Inst);
        }

        override protected void Close()
        {
            base.Close();
            SceneLoadCompleted.Unregister(this);
        }
    }
}
