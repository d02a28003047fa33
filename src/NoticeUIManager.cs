/*
 * Modal notice dialog that opens at loading step Finished1 unless it has already been closed. It
 * also opens on the lobby OpenNotice action, which first asks the server for the notice pages. The
 * static isClosed flag outlives each instance, so after a close the automatic open is skipped on
 * later loads, while the lobby button still works. Both open callbacks route to OnClosed.
 */
using UnityEngine;
using System;

namespace RALNEZO
{
	public class NoticeUIManager : DCModalDialog , EventManager.IHandler
	{
        public static bool isClosed = false;

		public static NoticeUIManager Inst;

		protected override void _Awake()
		{
			Inst = null;
			SceneLoadCompleted.Register(this);
            LobbyButtonEvent.Register(this);
            // If the dialog was closed before or there are no notices, OnClosed runs during Awake.
            // This sets isClosed, so the Finished1 open is skipped.
            if (isClosed)
            {
                OnClosed();
            }
            else if (0 == RALNEZO.Content.Instance.Bag.Notice.Inst.Count)
            {
                OnClosed();
            }
		}

        protected override void _Start() { }

		protected override void _OnDestroy()
		{
			SceneLoadCompleted.Unregister(this);
            LobbyButtonEvent.Unregister(this);
			Inst = null;
		}

		public void OnEvent(IEvent iEvent)
		{
			if (iEvent is SceneLoadCompleted)
			{
				SceneLoadCompleted realEvent = iEvent as SceneLoadCompleted;
				if (realEvent.step == Loading.Step.Finished1)
				{
                    if (isClosed)
                    {
                        return;
                    }

                    isClosed = false;
                    Open(OnClosed, OnClosed);
				}
			}
            else if (iEvent is LobbyButtonEvent)
            {
                LobbyButtonEvent realEvent = iEvent as LobbyButtonEvent;
                if (realEvent.action == Define.LobbyAction.OpenNotice)
                {
                    // The dialog opens without waiting for the reply; the notice views refresh
                    // when NoticePageRes arrives.
                    Network.Proxy.Send(NoticePageReq.Instance());
                    isClosed = false;
                    Open(OnClosed, OnClosed);
                }
            }
		}

        /// <summary>
        /// Marks the dialog closed, broadcasts a NoticeEvent with the Close action and marks the
        /// panels dirty.
        /// </summary>
        public void OnClosed()
        {
            isClosed = true;

            NoticeEvent evt = NoticeEvent.Instance();
            evt.action = Define.NoticeEventAction.Close;
            evt.Execute();

            DCPanel.Dirty();
        }
	}
}
