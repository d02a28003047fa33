/*
 * Sends a RegisterReq carrying the nickname that the legacy WaitNickname state collected, then
 * waits for a RegisterRes. Error code 0 announces NicknameRegisterSucceed, records that requested
 * nickname as registeredNickname and goes on to SendLoginPacket. Any other code announces
 * NicknameRegisterFailed and returns to WaitNickname, which asks for a nickname again.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Instance;
using RALNEZO.Network;

namespace RALNEZO.FSM.Legacy
{
    public class SendRegisterPacket : IFSM, EventManager.IHandler
    {
        public static SendRegisterPacket Inst = null;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();

            RegisterRes.Register(this);

            var reg = RegisterReq.Instance();
            // Reads WaitNickname.Inst directly, so that state must have stored targetNickname
            // before switching here.
            reg.nickname = WaitNickname.Inst.targetNickname;
            reg.store = 101L;
            reg.appid = "dcm_tw";
            reg.clientver = BinaryProperty.bundleRevision;
            reg.osver = 4L;

            Proxy.Send(reg);
        }

        override protected void Close()
        {
            base.Close();
            RegisterRes.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is RegisterRes)
            {
                var response = iEvent as RegisterRes;
                switch (response.errorcode)
                {
                    case 0:
                        {
                            var ev = NetworkStateEvent.Instance();
                            ev.action = Define.NetworkStateAction.NicknameRegisterSucceed;
                            ev.Execute();

                            // The nickname stored is the one requested, not a value taken from the
                            // response.
                            GameStartingInfo.registeredNickname = WaitNickname.Inst.targetNickname;
                            IFSM.ChangeTo(SendLoginPacket.Inst);
                            break;
                        }
                    default:
                        {
                            var ev = NetworkStateEvent.Instance();
                            ev.action = Define.NetworkStateAction.NicknameRegisterFailed;
                            ev.Execute();
                            IFSM.ChangeTo(WaitNickname.Inst);
                            break;
                        }
                }
            }
        }
    }
}
