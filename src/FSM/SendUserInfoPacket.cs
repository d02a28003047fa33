/*
 * Fetches the player's data once the table load has finished and the network is connected. It
 * sends a batch of list requests plus device info, then moves to IdleState when a UserInfoRes with
 * error code 0 arrives. wasRequestedAlready makes later entries skip the batch and go straight to
 * IdleState. A non-zero UserInfoRes changes nothing, so the state stays put without resending.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Android;
using RALNEZO.Network;
using RALNEZO.Content.Instance;

namespace RALNEZO.FSM
{
    public class SendUserInfoPacket : IFSM, EventManager.IHandler
    {
        public static SendUserInfoPacket Inst = null;
        /// <summary>
        /// Set only on a successful UserInfoRes. A failed or interrupted attempt leaves it false,
        /// so the next entry sends the whole batch again.
        /// </summary>
        bool wasRequestedAlready = false;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();

            if (wasRequestedAlready)
            {
                GotoNext();
                return;
            }

            // Registered before the coroutines start so the response cannot be missed. Close
            // undoes both steps.
            UserInfoRes.Register(this);
            StartCoroutine( WaitTableAndSend() );
        }

        override protected void Close()
        {
            base.Close();
            // StopAllCoroutines also stops WaitConnectionAndSend, because it was started on this
            // same component.
            StopAllCoroutines();
            UserInfoRes.Unregister(this);
        }

        System.Collections.IEnumerator WaitTableAndSend()
        {
            while (LoadingWorker.State.Finished != LoadingCon.Inst.GetState(Loading.Cat.Table))
            {
                Dev.Log.Net("UserInfo State is waiting table load.");
                yield return null;
            }
            // Started as a separate coroutine rather than yielded, so this one ends here and the
            // connection wait runs on its own.
            StartCoroutine( WaitConnectionAndSend() );
        }

        System.Collections.IEnumerator WaitConnectionAndSend()
        {
            while (false == MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.isConnected)
            {
                yield return null;
            }

            Proxy.Send(ListCharacterReq.Instance());
            Proxy.Send(ListCarReq.Instance());
            Proxy.Send(UserItemReq.Instance());
            Proxy.Send(ListStageReq.Instance());
            Proxy.Send(ListFriendReq.Instance());
            Proxy.Send(NoticePageReq.Instance());
            // Of this batch, only the UserInfoRes response is handled here, and it alone decides
            // when the state advances.
            Proxy.Send(UserInfoReq.Instance());
            Proxy.Send(ListMainMissionReq.Instance());
            Proxy.Send(ListDailyMissionReq.Instance());
            DeviceInfo.SendSimple();
            DeviceInfo.Send();
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is UserInfoRes)
            {
                var response = iEvent as UserInfoRes;
                switch (response.errorcode)
                {
                    case 0:
                        {
                            wasRequestedAlready = true;
                            GotoNext();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        void GotoNext()
        {
            IFSM.ChangeTo(IdleState.Inst);
        }
    }
}
