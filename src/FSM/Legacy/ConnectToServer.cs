/*
 * Waits each frame for the network manager to report a connection, with keep-connection switched
 * on, and forces a TryConnectionTimeout disconnect once connectionTimeout seconds pass. When
 * connected it resets the disconnect counter and hands over to the legacy StartLogin state.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Network;

namespace RALNEZO.FSM.Legacy
{
    public class ConnectToServer : IFSM
    {
        public static ConnectToServer Inst = null;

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
            Dev.Log.Warning("Connect start");

            MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.KeepConnection = true;
            // elapsed is never reset inside the loop, so after the timeout the Disconnect call
            // repeats on each frame the loop is still running.
            var elapsed = 0f;
            while( false == MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.isConnected)
            {
                yield return null;
                elapsed += Time.deltaTime;
                if (BinaryProperty.connectionTimeout < elapsed)
                    MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.Disconnect(Zenbeto.Network.ConnectionError.Type.TryConnectionTimeout);
            }

            MonoSingletonUndyingPassive<Zenbeto.Network.Manager>.INST.KeepConnection = false;

            Disconnected.Connected();

            IFSM.ChangeTo(StartLogin.Inst);
        }

        override protected void Close()
        {
            // Stopping the coroutine here ends the wait loop if another state takes over before a
            // connection is made.
            StopAllCoroutines();
            base.Close();
        }
    }
}
