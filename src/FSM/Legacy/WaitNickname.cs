/*
 * Announces NickNameIsNotRegistered on entry and then listens for NetworkStateEvents. Only the
 * Register action is handled: it copies the nickname and friend nickname from the event and
 * switches to SendRegisterPacket, which reads targetNickname from this instance. Every other
 * action falls through the switch unhandled.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Network;
using RALNEZO.Content.Instance;

namespace RALNEZO.FSM.Legacy
{
    public class WaitNickname : IFSM, EventManager.IHandler
    {
        public static WaitNickname Inst = null;
        /// <summary>
        /// Read by SendRegisterPacket after the switch. It keeps its last value across entries
        /// until the next Register event overwrites it.
        /// </summary>
        public string targetNickname = string.Empty;
        public string targetFriend = string.Empty;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();
            var ev = NetworkStateEvent.Instance();
            ev.action = Define.NetworkStateAction.NickNameIsNotRegistered;
            ev.Execute();
            // Registering after Execute means this state listens only from here on. Even if its
            // own announcement were delivered, NickNameIsNotRegistered matches no case below.
            NetworkStateEvent.Register(this);
        }

        override protected void Close()
        {
            base.Close();
            NetworkStateEvent.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is NetworkStateEvent)
            {
                var ev = iEvent as NetworkStateEvent;
                switch (ev.action)
                {
                    case Define.NetworkStateAction.Register:
                        {
                            targetNickname = ev.nickName;
                            targetFriend = ev.friendNickname;
                            IFSM.ChangeTo(SendRegisterPacket.Inst);
                            break;
                        }
                }
            }
        }
    }
}
