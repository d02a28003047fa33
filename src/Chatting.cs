using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// The lobby chat: keeps the latest lines the server pushes (ChatRes) for the chat panel,
	/// which gets them all when it opens and each new one as it comes. A line of the player's
	/// own that starts with the cheat header runs as a console command instead.
	/// </summary>
	public class Chatting : Singleton<Chatting>, EventManager.IHandler
	{
		const int maxLines = 50;
		List<string> lines = new List<string>();

		protected override void OnInstantiated()
		{
			ChatRes.Register(this);
			LobbyChattingEvent.Register(this);
		}

		public void OnEvent(IEvent iEvent)
		{
			if (iEvent is ChatRes)
			{
				ChatRes res = iEvent as ChatRes;
				if (0 != res.errorcode || string.IsNullOrEmpty(res.chattext))
				{
					return;
				}

				Content.Instance.MyAccount account = Content.Instance.MyAccount.Inst;
				if (res.chattext.StartsWith(Consts.cheatChatHeader) && null != account && account.stock.nickName == res.nickname)
				{
					Console.ConsoleManager.Inst.Execute(res.chattext.Substring(Consts.cheatChatHeader.Length));
					return;
				}

				string line = string.Format("{0} : {1}", res.nickname, res.chattext);
				lines.Add(line);
				if (maxLines < lines.Count)
				{
					lines.RemoveAt(0);
				}

				LobbyChattingEvent add = LobbyChattingEvent.Instance();
				add.action = Define.ChatAction.Add;
				add.chatText = line;
				add.Execute();
			}
			else if (iEvent is LobbyChattingEvent)
			{
				LobbyChattingEvent evt = iEvent as LobbyChattingEvent;
				if (Define.ChatAction.InLobby != evt.action)
				{
					return;
				}

				LobbyChattingEvent init = LobbyChattingEvent.Instance();
				init.action = Define.ChatAction.Init;
				init.textList = new List<string>(lines);
				init.Execute();
			}
		}
	}
}
