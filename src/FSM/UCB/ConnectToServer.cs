/*
 * UCB counterpart of the connection wait. It turns keep-connection on and polls each frame,
 * forcing a TryConnectionTimeout disconnect after connectionTimeout seconds. Once connected, it
 * turns keep-connection off, resets the disconnect counter and goes to SendUCBLoginPacket.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Network;

namespace RALNEZO.FSM.UCB
{
    public class ConnectToServer : IFSM
    {
        public static ConnectToServer Inst;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();

            StartCoroutine( Connect() );
        }

        System.Collections.IEnumerator Connect()
        {
            MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.KeepConnection = true;
            // As in the legacy state, elapsed keeps growing, so the forced disconnect repeats on
            // each frame the loop still runs after the timeout.
            var elapsed = 0f;
            while (false == MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.isConnected)
            {
                yield return null;
                elapsed += Time.deltaTime;
                if (BinaryProperty.connectionTimeout < elapsed)
                    MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.Disconnect(Zenbeto.Network.ConnectionError.Type.TryConnectionTimeout);
            }

            MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.KeepConnection = false;

            Disconnected.Connected();

            IFSM.ChangeTo(SendUCBLoginPacket.Inst);
        }

        override protected void Close()
        {
            // Stopping the coroutine before base.Close ends the wait if another state takes over
            // first.
            StopAllCoroutines();
            base.Close();
        }
    }
}
