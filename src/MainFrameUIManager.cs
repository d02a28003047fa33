/*
 * Keeps the lobby frame's currency counters, stamina and title sprite in step with the account and
 * with lobby navigation. Awake sets the frame's UIPanel depth from DCPanel.DepthConst. Account
 * values are applied at Start if an account is loaded, when loading reaches
 * Loading.Step.Finished0, and on MyAccount content changes. Lobby button events pick the title
 * sprite.
 */
namespace RALNEZO
{
	using UnityEngine;
	using static RALNEZO.Define;

	public class MainFrameUIManager : MonoBehaviour, EventManager.IHandler
	{
        public UISprite panelNameImage;
		public TweenNumber cash;
		public TweenNumber mito;
		public StaminaCon stamina;

        private UIPanel panel;

		private void Awake()
		{
			Evaluation.ASSERT(cash);
			Evaluation.ASSERT(mito);
			Evaluation.ASSERT(stamina);
            Evaluation.ASSERT(panelNameImage);

            panel = GetComponent<UIPanel>();
            Evaluation.ASSERT(panel);
            panel.depth = DCPanel.DepthConst.LobbyMainFrame;

			SceneLoadCompleted.Register(this);
			LobbyButtonEvent.Register(this);
			ContentChanged.Register(this);
		}
		private void Start()
		{
			// The account may not be loaded yet; the Finished0 scene-load event applies the values
			// later.
			if (null == RALNEZO.Content.Instance.MyAccount.Inst)
				return;

			UpdateUI();
		}
		private void OnDestroy()
		{
			SceneLoadCompleted.Unregister(this);
			LobbyButtonEvent.Unregister(this);
			ContentChanged.Unregister(this);
		}

		public void OnEvent(IEvent iEvent)
		{
			if (typeof(LobbyButtonEvent) == iEvent.GetType())
			{
				LobbyButtonEvent evt = iEvent as LobbyButtonEvent;
				LobbyEventHandle(evt);
			}
			else if (typeof(SceneLoadCompleted) == iEvent.GetType())
			{
				SceneLoadCompleted evt = iEvent as SceneLoadCompleted;
				if (evt.step == Loading.Step.Finished0)
					UpdateUI();
			}
			else if (typeof(ContentChanged) == iEvent.GetType())
			{
				ContentChanged evt = iEvent as ContentChanged;
				// Only account changes matter here.
				if (RALNEZO.Define.Contents.MyAccount != evt.contents)
					return;
				
				UpdateUI();
			}
		}

		private void UpdateUI()
		{
			RALNEZO.Content.Instance.MyAccount inst = RALNEZO.Content.Instance.MyAccount.Inst;
			// Does nothing without an account, so it can be called at any stage of loading.
			if (null == inst)
				return;

            // Both counters are set up at 0 only on the first call, judged by cash.initialized
            // alone, so the first Play starts from 0.
            if (false==cash.initialized)
            {
                cash.Init(0, string.Empty, string.Empty, true, true);
                mito.Init(0, string.Empty, string.Empty, true, true);
            }

            // Both counters get the same 2.0f argument; stamina is set directly.
            mito.Play(inst.stock.mito, 2.0f);
			cash.Play(inst.stock.cash, 2.0f);
			stamina.Set(inst.stock.stamina);
		}
		private void LobbyEventHandle(LobbyButtonEvent evt)
		{
			// Actions not listed leave the current title sprite unchanged.
			switch (evt.action)
			{
                case RALNEZO.Define.LobbyAction.ClosePanel: panelNameImage.spriteName = "00Title_Lobby"; break;
                case RALNEZO.Define.LobbyAction.StageOpen: panelNameImage.spriteName = "00Title_PlayStage"; break;
				case RALNEZO.Define.LobbyAction.BossOpen: panelNameImage.spriteName = "00Title_PlayBoss"; break;
                case RALNEZO.Define.LobbyAction.GarageOpen: panelNameImage.spriteName = "01Title_Garage"; break;
                case RALNEZO.Define.LobbyAction.ShopOpen: panelNameImage.spriteName = "02Title_Shop"; break;
                case RALNEZO.Define.LobbyAction.ManufactureOpen: panelNameImage.spriteName = "03Title_Manufacture"; break;
                case RALNEZO.Define.LobbyAction.RankOpen: panelNameImage.spriteName = "05Title_Rank"; break;
                case RALNEZO.Define.LobbyAction.AchieveOpen: panelNameImage.spriteName = "05Title_Achievement"; break;
                case RALNEZO.Define.LobbyAction.FriendOpen: panelNameImage.spriteName = "06Title_Friends"; break;
            }
        }
	}
}
