/*
 * Runs the stage selection panel and listens for lobby and stage button events for its whole
 * lifetime. It starts hidden. A lobby StageOpen shows it, broadcasts OpenNormalWorld for the world
 * views, and sends nickname and event stage requests. The stage ClosePanel action closes it and
 * rebroadcasts a lobby ClosePanel. Under the AsyncLoadPanels debug key, closing destroys the
 * object instead of leaving it hidden.
 */
using UnityEngine;

namespace RALNEZO
{
    public class StageUIManager : DCPanel, EventManager.IHandler
    {
        protected override void _Awake()
        {
            LobbyButtonEvent.Register(this);
            StageButtonEvent.Register(this);
        }

        protected override void _Start()
        {
            // Hidden at start; the events registered in _Awake still reach it while it is
            // inactive.
            gameObject.SetActive(false);
        }

        protected override void _OnDestroy()
        {
            LobbyButtonEvent.Unregister(this);
            StageButtonEvent.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            // Exact type comparison, so an event of any other type, including a subclass, reaches
            // the assert.
            if (typeof(LobbyButtonEvent) == iEvent.GetType())
            {
                LobbyButtonEvent evt = iEvent as LobbyButtonEvent;
                OpenPanel(evt);
            }
            else if (typeof(StageButtonEvent) == iEvent.GetType())
            {
                StageButtonEvent evt = iEvent as StageButtonEvent;
                if (Define.StageAction.ClosePanel == evt.action)
                {
                    PanelClose();

                    // This manager also handles the lobby ClosePanel it raises, and OpenPanel's
                    // default branch closes the panel again.
                    LobbyButtonEvent event_close = LobbyButtonEvent.Instance();
                    event_close.action = Define.LobbyAction.ClosePanel;
                    event_close.Execute();
                    
                    if (BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels"))
                    {
                        Destroy(gameObject);
                    }
                }
            }
            else
            {
                Evaluation.ASSERT(false);
            }
        }

        void OpenPanel(LobbyButtonEvent evt)
        {
            switch (evt.action)
            {
                case Define.LobbyAction.StageOpen:
                    PanelShow();

                    StageButtonEvent event_open = StageButtonEvent.Instance();
                    event_open.action = Define.StageAction.OpenNormalWorld;
                    event_open.Execute();

                    Content.Instance.Bag.Stranger player = Content.Instance.Bag.Stranger.Inst;
                    // The nickname is re-requested only once the player data is older than its
                    // interval. For example, with dirtyAt 100 and an interval of 30, the request
                    // is sent at time 131 but not at 120.
                    if (player.dirtyAt + player.UpdateIntervalSec < Time.time)
                    {
                        Network.Proxy.Send(FindNicknameReq.Instance());
                    }

                    // The event stage list is requested on every open.
                    Network.Proxy.Send(ListEventStageReq.Instance());
                    break;
                // These lobby actions leave the stage panel as it is.
                case Define.LobbyAction.ChattingOpen:
                case Define.LobbyAction.MessageOpen:
                case Define.LobbyAction.OptionOpen:
                    break;
                default:
                    // Any other lobby action, including ClosePanel, closes the panel.
                    PanelClose();

                    if (BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels"))
                    {
                        Destroy(gameObject);
                    }

                    break;
            }
        }
    }
}
