/*
 * Handles the state entered after the connection is lost. It turns off the network manager's
 * keep-connection flag and counts consecutive losses, then either returns to StartNet on its own
 * from Update or first shows a Retry/Quit box. The static waitingUserChoice and
 * sequentialDisconnectedCount persist across entries. Both ConnectToServer states call Connected()
 * once a link is up, which zeroes the count again.
 */
using System;
using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Instance;
using RALNEZO.Network;
using Zenbeto.Network;

namespace RALNEZO.FSM
{
    /// <summary>
    /// Provides informations for notifying network state.
    /// It also provides an transport layer event for resetting FSM states.
    /// </summary>
    public class Disconnected : IFSM
    {
        public static Disconnected Inst = null;

        /// it allows not to show server message repeatedly.
        public static bool waitingUserChoice = false;

        /// <summary>
        /// check count of connection lost serial.
        /// to determine server error or cleint error.
        /// </summary>
        static int sequentialDisconnectedCount = 0;
        /// <summary>
        /// Zeroing the count on a successful connection means later short losses start counting
        /// from one again instead of going straight to the "Cannot connect" box.
        /// </summary>
        public static void Connected() { sequentialDisconnectedCount = 0; }

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();

            MonoSingletonUndyingPassive<Manager>.INST.KeepConnection = false;

            if (waitingUserChoice)
                return;
            // Example with connectionTryCount 3: losses one to three show nothing and Update sends
            // the state back to StartNet; the fourth (4 > 3) shows the box. A ResponseTimeout
            // error shows its box at any count.
            ++sequentialDisconnectedCount;

            var err = MonoSingletonUndyingPassive<Manager>.INST.LastConnectionError;
            if( null != err && err.reason == ConnectionError.Type.ResponseTimeout)
            {
                ShowMessage("Server doesn't response..");
            }
            else if (BinaryProperty.connectionTryCount < sequentialDisconnectedCount)
            {
                ShowMessage("Cannot connect to server...");
            }
        }

        void ShowMessage(string msg)
        {
            // Set before the box opens so Update stops advancing and a re-entered Open neither
            // counts nor opens a second box. Retry clears it but not the count, so once past the
            // limit each further loss asks again.
            waitingUserChoice = true;
            MessageBox.Open("DC Mobile", msg,
                "Retry", "Quit",
                () => { waitingUserChoice = false; GoToNext(); }, Utility.Quit);
        }

        override protected void Close()
        {
            base.Close();
        }

        void Update()
        {
            if (IFSM.current != this)
                return;

            if (waitingUserChoice)
                return;

            // Open has just incremented the count unless a box was already pending, so this branch
            // is the usual way back to StartNet.
            if (0 != sequentialDisconnectedCount)
            {
                GoToNext();
                return;
            }

            if (MonoSingletonUndyingPassive<Manager>.INST.isQueueEmpty == false )
            {
                GoToNext();
                return;
            }
        }

        void GoToNext()
        {
            IFSM.ChangeTo(FSM.StartNet.Inst);
        }
    }
}
