/*
 * Skips straight to OpenFirstGameScene when the manager already holds a valid session ID.
 * Otherwise it sends a LoginReq built from fixed values plus the bundle revision, and moves on
 * when a ContentChanged event caused by a LoginRes arrives.
 */
using UnityEngine;
using RALNEZO;
using Zenbeto.Network;
using RALNEZO.Content.Instance;
using RALNEZO.Network;

namespace RALNEZO.FSM.Legacy
{
    public class SendLoginPacket : IFSM, EventManager.IHandler
    {
        public static SendLoginPacket Inst = null;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();

            if (MonoSingletonUndyingPassive<Manager>.INST.sessionID != Consts.invalidSessionID)
            {
                IFSM.ChangeTo(OpenFirstGameScene.Inst);
                return;
            }

            // Registered before Proxy.Send so the response cannot arrive unobserved. The
            // early-return path never registers, and Close unregisters either way.
            ContentChanged.Register(this);

            var logInPacket = LoginReq.Instance();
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
            ContentChanged.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is ContentChanged)
            {
                var ev = iEvent as ContentChanged;
                // ContentChanged events raised by other packets are ignored, so only the login
                // response advances the state.
                if (ev.triggerPacket is LoginRes)
                {
                    IFSM.ChangeTo(OpenFirstGameScene.Inst);
                }
            }
        }
    }
}
