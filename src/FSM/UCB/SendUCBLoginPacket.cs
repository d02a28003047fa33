/*
 * Sends a UcubeLoginReq carrying the cached UCB session and fixed client values, then handles the
 * UcubeLoginRes. A non-zero error code opens a box whose only action is Quit, and the state does
 * not advance. On success, the response's nickname and user ID are copied into GameStartingInfo
 * and MyAccount. An empty nickname routes to nickname entry; a non-empty one routes to the first
 * game scene.
 */
using UnityEngine;
using RALNEZO;
using Zenbeto.Network;
using RALNEZO.Content.Instance;
using RALNEZO.Network;

namespace RALNEZO.FSM.UCB
{
    public class SendUCBLoginPacket : IFSM, EventManager.IHandler
    {
        public static SendUCBLoginPacket Inst = null;

        protected void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();
            // Clearing the queue before the new login request mirrors the legacy StartLogin step.
            LoginRequestQueue.Clear();

            // Registered before Proxy.Send so the response is not missed.
            UcubeLoginRes.Register(this);
            var logInPacket = UcubeLoginReq.Instance();
            logInPacket.ucbsession = GetUCBSession.ucbSession;
            logInPacket.store = 101L;
            logInPacket.push = "???";
            logInPacket.appid = "dcm_tw";
            logInPacket.clientver = BinaryProperty.bundleRevision;
            logInPacket.osver = 4L;

            Proxy.Send(logInPacket);
        }

        override protected void Close()
        {
            base.Close();
            StopAllCoroutines();
            UcubeLoginRes.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if(iEvent is UcubeLoginRes)
            {
                var response = iEvent as UcubeLoginRes;
                if (response.errorcode != 0)
                {
                    MessageBox.Open("DC_Mobile", "UCUBE Failed. (" + response.errorcode + ")", Utility.Quit);
                    return;
                }
                else
                    GameStartingInfo.registeredNickname = response.nickname;

                // MyAccount.Inst exists by now because Launcher creates it in CreateSingletones.
                MyAccount.Inst.stock.nickName = GameStartingInfo.registeredNickname;
                MyAccount.Inst.stock.userid = response.userid;
                // A known nickname is a sign-in; a new account is tracked once it registers one.
                if (!string.IsNullOrEmpty(GameStartingInfo.registeredNickname))
                    GPManager.OnLogedIn();
                GotoNext();
            }
        }

        void GotoNext()
        {
            // IsNullOrEmpty treats a null nickname the same as an empty one, so both send the
            // player to nickname entry.
            if( string.IsNullOrEmpty(GameStartingInfo.registeredNickname) )
                ChangeTo(OpenLoginUI.Inst);
            else
                ChangeTo(OpenFirstGameScene.Inst);
        }
    }
}
