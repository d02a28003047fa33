/*
 * Registers a nickname for a UCB account once the network is connected, sending the nickname and
 * recommender collected by the UCB WaitNickname state. Error code 0 announces success, stores the
 * nickname returned by the server in GameStartingInfo and MyAccount, notifies GPManager.OnRegister
 * and opens the first game scene. Any other code announces failure, clears registeredNickname and
 * returns to WaitNickname for another try.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Instance;
using RALNEZO.Network;

namespace RALNEZO.FSM.UCB
{
    public class SendUCBNicknamePacket : IFSM, EventManager.IHandler
    {
        public static SendUCBNicknamePacket Inst = null;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();

            // Registered before the coroutine sends, so a fast response is still handled. Close
            // unregisters it and stops the wait.
            UcubeRegisterNicknameRes.Register(this);

            StartCoroutine( WaitConnection() );
        }

        override protected void Close()
        {
            base.Close();
            StopAllCoroutines();
            UcubeRegisterNicknameRes.Unregister(this);
        }

        System.Collections.IEnumerator WaitConnection()
        {
            while (false == MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.isConnected)
            {
                yield return null;
            }

            var packet = UcubeRegisterNicknameReq.Instance();
            // Both values come from WaitNickname.Inst, which sets them just before switching here.
            packet.nickname = WaitNickname.Inst.targetNickname;
            packet.recommender = WaitNickname.Inst.targetFriend;
            Proxy.Send(packet);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is UcubeRegisterNicknameRes)
            {
                var response = iEvent as UcubeRegisterNicknameRes;
                switch (response.errorcode)
                {
                    case 0:
                        {
                            var ev = NetworkStateEvent.Instance();
                            ev.action = Define.NetworkStateAction.NicknameRegisterSucceed;
                            ev.Execute();

                            // Unlike the legacy register state, the stored name is the one in the
                            // response, not the one requested.
                            GameStartingInfo.registeredNickname = response.nickname;
                            MyAccount.Inst.stock.nickName = response.nickname;
                            GPManager.OnRegister();
                            IFSM.ChangeTo(OpenFirstGameScene.Inst);
                            break;
                        }
                    default:
                        {
                            var ev = NetworkStateEvent.Instance();
                            ev.action = Define.NetworkStateAction.NicknameRegisterFailed;
                            ev.Execute();
                            // Cleared so SendUCBLoginPacket's empty-nickname rule holds again
                            // while the player retries.
                            GameStartingInfo.registeredNickname = string.Empty;
                            IFSM.ChangeTo(WaitNickname.Inst);
                            break;
                        }
                }
            }
        }
    }
}
