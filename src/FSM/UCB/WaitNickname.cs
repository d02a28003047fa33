/*
 * UCB counterpart of nickname entry. It announces NickNameIsNotRegistered, then waits for a
 * NetworkStateEvent with the Register action. It stores the nickname and friend nickname, which
 * SendUCBNicknamePacket sends as nickname and recommender, and switches to that state. Every other
 * action falls through the switch unhandled.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Network;
using RALNEZO.Content.Instance;

namespace RALNEZO.FSM.UCB
{
    public class WaitNickname : IFSM, EventManager.IHandler
    {
        public static WaitNickname Inst = null;
        /// <summary>
        /// Read by SendUCBNicknamePacket while it builds its request. Each Register event
        /// overwrites the value.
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
                            IFSM.ChangeTo(SendUCBNicknamePacket.Inst);
                            break;
                        }
                }
            }
        }
    }
}
