/*
 * Starts the lobby load on the first entry only, then routes to SendUserInfoPacket in online mode
 * or to IdleState offline. Both the login paths and the offline launcher path arrive here.
 */
using RALNEZO;
using RALNEZO.Network;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Flyweight;

namespace RALNEZO.FSM
{
    public class OpenFirstGameScene : IFSM
    {
        public static OpenFirstGameScene Inst = null;

        /// <summary>
        /// Per instance: re-entering this state after a reconnect or re-login does not request the
        /// lobby again.
        /// </summary>
        bool initialized = false;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();

            if (initialized == false)
            {
                LoadingCon.Inst.LoadLobby();
                initialized = true;
            }

            if (GameStartingInfo.onlineMode)
                IFSM.ChangeTo(SendUserInfoPacket.Inst);
            else
                IFSM.ChangeTo(IdleState.Inst);
        }

        override protected void Close()
        {
            base.Close();
        }
    }
}
