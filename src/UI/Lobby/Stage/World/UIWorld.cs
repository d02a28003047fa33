/*
 * Each instance is one world view, flagged as either normal or event by isEvent. Every instance
 * listens for StageButtonEvent. It shows itself only for the open action that matches its flag,
 * records which kind of world is current, and hides on any other stage action. The static flag is
 * shared by all instances and is read by UICommonStageBtn.
 */
using UnityEngine;

namespace RALNEZO.UI.Lobby.Stage.World
{
    public class UIWorld : MonoBehaviour, EventManager.IHandler
    {
        public bool                                                                                 isEvent = false;
        /// <summary>
        /// Static, so it is shared by every world view and keeps its value after they are
        /// destroyed; it starts as false.
        /// </summary>
        static private bool                                                                         currentWorldIsEvent = false;
        static public bool                                                                          CurrentWorldIsEvent { get { return currentWorldIsEvent; } }

        void Awake()
        {
            // Subscribed in Awake so a hidden world still hears the action that reopens it.
            StageButtonEvent.Register(this);
        }

        void OnDestroy()
        {
            StageButtonEvent.Unregister( this );
        }

        public void OnEvent(IEvent iEvent)
        {
            if ( iEvent is StageButtonEvent )
            {
                StageButtonEvent evt = iEvent as StageButtonEvent;
                if ( evt.action == Define.StageAction.OpenNormalWorld && isEvent == false )
                {
                    currentWorldIsEvent = false;
                    Show();
                }
                else  if ( evt.action == Define.StageAction.OpenEventWorld && isEvent == true )
                {
                    currentWorldIsEvent = true;
                    Show();
                }
                else
                {
                    // Every other action hides this world, including the open action for the other
                    // world and dialog actions such as OpenNormalNation.
                    Hide();
                }
            }
        }

        void Show()
        {
            gameObject.SetActive( true );
            Dev.Log.Warning("STAGETEST world " + gameObject.name + " opened" );
        }
        void Hide()
        {
            gameObject.SetActive( false );
            Dev.Log.Warning("STAGETEST world " + gameObject.name + " closed" );
        }
    }
}
