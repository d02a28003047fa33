using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RALNEZO;
using RALNEZO.Content.Instance;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	// Jobs 11-17: the lobby home and its buttons, stamina, another player's profile, the full-screen viewer, the
	// lobby chat, the ranking panel and the server's banners; and the player's nickname on the lobby's screens.
	public class LobbyTests : GameTest
	{
		[Fact]
		public void TheLobbyHomeShowsTheAccountAndEachLobbyButtonOpensItsPanel()
		{
			StartUpToTheRefusal();
			Veteran();
			MoveOnAsLauncherWould();
			EnterTheLobby();

			// The character's and the main car's stat bars, with the nickname the login gave.
			AbilityPage character = Page(Define.AbilityPage.LobbyMainCharacter), car = Page(Define.AbilityPage.LobbyMainVehicle);
			Assert.Equal("Veteran", character.character.licence.accountName.text);
			Assert.Equal("3", character.character.licence.level.text);
			Assert.True(((UISlider)character.character.ability.speed).value > 0);
			Assert.Equal("Lv. 2", car.vehicle.vehicleLevel.text);
			Assert.True(((UISlider)car.vehicle.ability.speed).value > 0);
			// The main car, built in the 3D garage view, whose camera draws it into the home's render texture.
			UITexture carView = Object.FindObjectOfType<LobbyMain>().garageRenTex;
			Assert.True(Until(() => ViewCar.Inst.transform.Find("car_hatch01(Clone)") != null));
			Assert.Same(MyAccount.Inst.vehicle, ViewCar.Inst.viewingInst);
			Assert.IsType<RenderTexture>(carView.mainTexture);
			Assert.Same(carView.mainTexture, RTCamera.Inst.camera.targetTexture);
			// The friend's gift is unread: the message button shows its badge.
			BubblePopup badge = Object.FindObjectsOfType<BubblePopup>().Single(b => b.action == Define.LobbyAction.MessageUpdate);
			Assert.True(badge.bubbleNew.enabled);

			ClickLobbyButton(Define.LobbyAction.ChattingOpen);
			Assert.True(Object.FindObjectOfType<ChattingUIManager>().gameObject.activeSelf);
			ClickLobbyButton(Define.LobbyAction.MessageOpen);
			Assert.True(Object.FindObjectOfType<MessageUIManager>().gameObject.activeSelf);
			Assert.False(badge.bubbleNew.enabled);
			// The lobby's music plays; its own views and the BGM and decal views loaded.
			Assert.True(BGMTest.Inst.audio.isPlaying);
			Assert.DoesNotMatch(@"UI Load failed : \[Prefab/(UI/NEW/00|UI/NEW/05Rank|BGM|Vehicle/DecalRenderTex)", Logged());
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void WithAsyncLoadPanelsALobbyButtonLoadsItsPanelOnDemand()
		{
			web.BuildRoot = Path.Combine(Root, "tests", "Game.Tests", "Data", "AsyncLoadPanels");
			EnterTheLobbyAsVeteran();
			Assert.True(BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels"));
			Assert.Empty(LobbyUIRoot.Inst.GetComponentsInChildren<Transform>(true).Where(t => t.name.StartsWith("RankingPanel")));

			ClickLobbyButton(Define.LobbyAction.RankOpen);

			Assert.True(Until(() => LobbyUIRoot.Inst.GetComponentsInChildren<Transform>(true).Any(t => t.name.StartsWith("RankingPanel"))));
			Assert.DoesNotContain("UI Load failed", Logged().Split('\n').Where(l => l.Contains("RankingPanel")));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void StaminaCountsDownToItsNextPointThenAsksTheServerAndChargeBuysFive()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			veteran.staminagen = Servers.GameState.NowSec() - 540;	// 540 s into the 600 s period
			MoveOnAsLauncherWould();
			EnterTheLobby();
			StaminaCon stamina = Object.FindObjectOfType<StaminaCon>();
			Assert.Equal("4/5", stamina.lbValue.text);
			int left = Seconds(stamina.lbTimer.text);
			Assert.InRange(left, 1, 60);

			// In game time the countdown runs out, then the account is asked for again: the server has added the point
			// and a new period has begun.
			veteran.stamina = 5;
			veteran.staminagen = Servers.GameState.NowSec();
			float start = Time.time;
			Host.Frames(90);
			Assert.InRange(Seconds(stamina.lbTimer.text), left - 4, left - 2);
			Assert.True(Until(() => stamina.lbValue.text == "5/5", 30));
			Assert.True(Time.time - start >= left - 1);
			Assert.InRange(Seconds(stamina.lbTimer.text), 540, 600);

			// Charge, confirmed: one cash for five stamina, then the account again.
			Click(stamina.chargeBtn);
			Click(Boxes().Single().yesButton);
			Assert.True(Until(() => stamina.lbValue.text == "10/5"));
			Assert.Equal(55, veteran.diamond);
			Assert.Equal(55, MyAccount.Inst.stock.cash);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ALobbyChatLineReachesEveryConnectedAccountTheSenderIncluded()
		{
			using (SecondConnection second = ChatWithARival())
			{
				LobbyChatting chat = Object.FindObjectOfType<LobbyChatting>();
				Transform ticker = Object.FindObjectOfType<ShowFreshChat>().transform;

				// The player types a line and sends it: the other account hears it, and so does the player.
				Task<JObject> heard = second.Next(404);
				chat.input.value = "Hello all";
				Click(chat.transform.Find("Send").gameObject);
				Assert.Equal("", chat.input.value);
				Assert.True(Until(() => heard.IsCompleted && Lines(chat).Contains("Veteran : Hello all")));
				Assert.Equal("Veteran", (string)heard.Result["nickname"]);
				Assert.Equal("Hello all", (string)heard.Result["chattext"]);
				// The chat button's ticker shakes.
				Assert.True(Until(() => Mathf.Abs(ticker.localEulerAngles.z - 15f) < 0.01f));

				// The other account's line arrives as a push.
				second.Chat("Rival", "Hi Veteran");
				Assert.True(Until(() => Lines(chat).Contains("Rival : Hi Veteran")));
				Assert.Equal(new[] { "Veteran : Hello all", "Rival : Hi Veteran" }, Lines(chat));
			}
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void ASlangWordIsRefusedALineWaitsForNoReplyAndOnlyThePlayersOwnCommandLineRuns()
		{
			using (SecondConnection second = ChatWithARival())
			{
				LobbyChatting chat = Object.FindObjectOfType<LobbyChatting>();
				GameObject send = chat.transform.Find("Send").gameObject;

				// A word of the slang table: a message, nothing sent, the text kept for editing.
				chat.input.value = "You Idiot";
				Click(send);
				Assert.Equal("Cannot use \"idiot\".", Boxes().Single().message.text);
				Assert.Equal("You Idiot", chat.input.value);
				Click(Boxes().Single().yesButton);

				// A line waits for no reply: with none coming, the queue is free at once and the next line goes out.
				server.IgnoreNext(Servers.GameHandlers.Chat);
				chat.input.value = "Anyone there?";
				Click(send);
				Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));

				// A command line under the player's own nickname runs as a console command; under another's it is a line.
				chat.input.value = "dcmd:log on";
				Click(send);
				Assert.True(Until(() => Logged().Contains("[COMMAND] log on")));
				second.Chat("Rival", "dcmd:log off");
				Assert.True(Until(() => Lines(chat).Length > 0));
				Assert.Equal(new[] { "Rival : dcmd:log off" }, Lines(chat));
				Assert.DoesNotContain("[COMMAND] log off", Logged());
			}
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AnotherPlayersProfileShowsTheirAccountAbilitiesAndCar()
		{
			StartUpToTheRefusal();
			Servers.Account rival = server.State.Create();
			rival.nickname = "Rival";
			rival.rankscore = 98765;
			rival.characters.Add(new Servers.CharacterRec { id = "ch_jina", level = 5 });
			rival.curcharacter = "ch_jina";
			rival.cars.Add(new Servers.CarRec { gid = server.State.NewGid(), id = "car_sport01", level = 3 });
			rival.curcar = rival.cars[0].gid;
			rival.items.Add(new Servers.ItemRec { gid = server.State.NewGid(), id = "item_paint_Red", cargid = rival.curcar, carslot = 8 });
			Servers.Account veteran = Veteran();
			veteran.friends[rival.UserNo] = 1;
			rival.friends[veteran.UserNo] = 1;
			MoveOnAsLauncherWould();
			EnterTheLobby();

			// The rival's row in the friend list tapped: the profile view loads, asks for that player and opens with the reply.
			ClickLobbyButton(Define.LobbyAction.FriendOpen);
			Click(Object.FindObjectsOfType<FriendNode>().Single(n => n.accountName.text == "Rival").gameObject);
			Assert.True(Until(() => UserInfoViewer.IsLocked()));
			Assert.True(UserInfoViewer.Inst.gameObject.activeSelf);
			AbilityPage page = Page(Define.AbilityPage.AccountInfo);
			Assert.Equal("Rival", page.character.licence.accountName.text);
			Assert.Equal("5", page.character.licence.level.text);
			Assert.True(((UISlider)page.character.ability.speed).value > 0);
			Assert.Equal("Arrow GT", page.vehicle.vehicleName.text);
			Assert.Equal("Lv. 3", page.vehicle.vehicleLevel.text);
			Assert.Equal("98,765", page.rank.bestScore.lbPoint.text);
			// That player's car and its parts, in the multiplayer bags.
			Assert.Equal("car_sport01", RALNEZO.Content.Instance.Bag.MultiPlayerVehicle.Inst.Get(rival.curcar).stock.flyweight.ID);
			var parts = RALNEZO.Content.Instance.Bag.MultiPlayerItem.Inst.GetEnumerator();
			Assert.True(parts.MoveNext());
			Assert.Equal(rival.items[0].gid, parts.Current.stock.GID);
			Assert.False(parts.MoveNext());
			// Once that car's model is built, the 3D camera draws it into the profile's texture, which then shows.
			UITexture carView = UserInfoViewer.Inst.renderTex;
			Assert.True(Until(() => carView.gameObject.activeSelf));
			Assert.IsType<RenderTexture>(carView.mainTexture);
			Assert.NotNull(ViewCar.Inst.transform.Find("car_sport01(Clone)"));
			// The player's own data stays as it was.
			Assert.Equal("Veteran", MyAccount.Inst.stock.nickName);

			Click(UserInfoViewer.Inst.closeButton);
			Assert.True(Until(() => UserInfoViewer.Inst == null));
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheFullScreenViewerShowsACharacterZoomsOnAPinchAndClosesAndShowsACar()
		{
			EnterTheLobbyAsVeteran();

			// The shop's characters: Jina tapped comes to the middle, then Miki, then Jina again; tapped again there, the
			// viewer loads and opens with her full-size portrait.
			ClickLobbyButton(Define.LobbyAction.ShopOpen);
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));
			Click(Object.FindObjectOfType<ShopUIManager>().transform.Find("Tabs/Character").gameObject);
			Host.Frame();
			Assert.True(Until(() => Zenbeto.Network.Manager.INST.isQueueEmpty));
			ShopCharacters characters = Object.FindObjectOfType<ShopCharacters>();
			Transform[] tapped = new[] { "ch_jina", "ch_miki", "ch_jina" }.Select(id => characters.grid.GetComponentsInChildren<ShopCharWdiget>().Single(w => w.Flyweight.ID == id).transform).ToArray();
			foreach (Transform t in tapped)
			{
				Click(t.gameObject);
				Assert.True(Until(() => Mathf.Abs(t.position.x - characters.transform.position.x) < 1f));
			}
			Click(tapped[2].gameObject);
			Assert.True(Until(() => FullScreenViewer.IsLocked()));
			FullScreenViewer viewer = FullScreenViewer.Inst;
			Assert.True(viewer.charPanel.gameObject.activeSelf);
			Assert.True(Until(() => viewer.charUITexture.mainTexture != null));
			Assert.Equal("ch_jina", viewer.charUITexture.mainTexture.name);
			Assert.False(viewer.vehicleDisplay.gameObject.activeSelf);

			// Two fingers move 50 apart: the portrait grows by a tenth.
			GameObject zoom = viewer.charPanel.transform.Find("Zoom").gameObject;
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(100, 100) }, new Touch { fingerId = 1, position = new Vector2(200, 100) });
			zoom.SendMessage("OnPress");
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(75, 100) }, new Touch { fingerId = 1, position = new Vector2(225, 100) });
			zoom.SendMessage("OnDrag");
			Input.SetTouches();
			Assert.Equal(563, viewer.charUITexture.width);

			Click(viewer.closeButton);
			Assert.True(Until(() => FullScreenViewer.Inst == null));

			// The garage's car view tapped: the viewer opens on the car, which the 3D camera draws into the viewer's texture.
			ClickLobbyButton(Define.LobbyAction.GarageOpen);
			UITexture garageView = Object.FindObjectOfType<GarageCar>().garageRenTex;
			Click(garageView.gameObject);
			Assert.True(Until(() => FullScreenViewer.IsLocked()));
			viewer = FullScreenViewer.Inst;
			Assert.Same(MyAccount.Inst.vehicle, ViewCar.Inst.viewingInst);
			Assert.True(viewer.vehicleDisplay.gameObject.activeSelf);
			Assert.False(viewer.charPanel.gameObject.activeSelf);
			Assert.IsType<RenderTexture>(viewer.vehicleDisplay.mainTexture);
			Assert.Same(viewer.vehicleDisplay.mainTexture, RTCamera.Inst.camera.targetTexture);

			// Closed, the camera draws into the garage's view again.
			Click(viewer.closeButton);
			Assert.True(Until(() => FullScreenViewer.Inst == null));
			Assert.Same(garageView.mainTexture, RTCamera.Inst.camera.targetTexture);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void TheRankButtonShowsTheRankingPanelAndThePlayersOwnRankComesWithTheirProfile()
		{
			StartUpToTheRefusal();
			Servers.Account veteran = Veteran();
			veteran.rankscore = 4321;
			veteran.rankdistance = 12345;
			MoveOnAsLauncherWould();
			EnterTheLobby();

			ClickLobbyButton(Define.LobbyAction.RankOpen);
			Assert.Equal("05Title_Rank", Object.FindObjectOfType<MainFrameUIManager>().panelNameImage.spriteName);
			Assert.NotNull(LobbyUIRoot.Inst.transform.Find("RankingPanel.prefab"));

			// No request asks for a ranking list; the player's own rank arrives in the reply to their own profile.
			Assert.Null(MyAccount.Inst.rank);
			UserInfoViewer.Create(veteran.UserNo);
			Assert.True(Until(() => UserInfoViewer.IsLocked()));
			Assert.Equal(4321, MyAccount.Inst.rank.stock.score.point);
			Assert.Equal(12345, MyAccount.Inst.rank.stock.distance.point);
			AbilityPage page = Page(Define.AbilityPage.AccountInfo);
			Assert.Equal("4,321", page.rank.bestScore.lbPoint.text);
			Assert.Equal("12,345", page.rank.bestDistance.lbPoint.text);
			Assert.Equal("Veteran", page.character.licence.accountName.text);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void AServerBannerScrollsAcrossTheLobby()
		{
			EnterTheLobbyAsVeteran();
			BannerControl ticker = Object.FindObjectOfType<BannerControl>();

			server.Push(new JObject { ["type"] = Servers.GameHandlers.NotifyEventRes, ["eventtype"] = (int)Define.NotifyEventType.Banner, ["text"] = "Double mito weekend" });

			UILabel line = null;
			Assert.True(Until(() => (line = ticker.GetComponentsInChildren<UILabel>().FirstOrDefault(l => l.text.StartsWith("Double mito weekend"))) != null));
			Assert.True(RALNEZO.Content.Instance.Bag.Banner.Inst.IsExist("Double mito weekend"));
			// It comes in at the right edge of the 800-wide ticker and moves left at 100 a second.
			float x = line.transform.localPosition.x;
			Assert.InRange(x, 390f, 400f);
			Host.Frames(30);
			Assert.Equal(x - 100f, line.transform.localPosition.x, 0);
			Assert.Empty(Host.Exceptions);
		}

		[Fact]
		public void BannersStockedBeforeTheLobbyOpensComeInAtTheRightEdge()
		{
			StartUpToTheRefusal();
			Veteran();
			MoveOnAsLauncherWould();
			// The server gives a banner at login, before the lobby opens: the ticker starts with it stocked, behind the
			// game's own welcome line.
			Assert.True(Until(() => Zenbeto.Network.Manager.INST != null && Zenbeto.Network.Manager.INST.isConnected, 20));
			server.Push(new JObject { ["type"] = Servers.GameHandlers.NotifyEventRes, ["eventtype"] = (int)Define.NotifyEventType.Banner, ["text"] = "Double mito weekend" });

			UILabel[] lines = null;
			Assert.True(Until(() => (lines = Object.FindObjectOfType<BannerControl>()?.GetComponentsInChildren<UILabel>())?.Any(l => l.text.StartsWith("Double mito weekend")) == true, 20));
			// The first comes in at the right edge of the 800-wide ticker, not mid-screen, and the server's right behind it.
			float x = lines[0].transform.localPosition.x;
			Assert.InRange(x, 390f, 400f);
			Assert.Equal(x + lines[0].width, lines.Single(l => l.text.StartsWith("Double mito weekend")).transform.localPosition.x, 0);
			EnterTheLobby();
			Assert.Empty(Host.Exceptions);
		}

		// The returning account in the lobby with its chat panel open, and a second account, Rival, connected.
		SecondConnection ChatWithARival()
		{
			StartUpToTheRefusal();
			Servers.Account rival = server.State.Create();
			rival.nickname = "Rival";
			Veteran();
			MoveOnAsLauncherWould();
			EnterTheLobby();
			ClickLobbyButton(Define.LobbyAction.ChattingOpen);
			return new SecondConnection(server.Port, rival);
		}

		// The lines of the chat panel's list.
		static string[] Lines(LobbyChatting chat)
		{
			return ((System.Collections.Generic.List<string>)typeof(UITextList).GetField("paragraphs", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chat.textList)).ToArray();
		}

		// A second account's socket.io connection to the game-server stand-in, logged in by its userid.
		sealed class SecondConnection : IDisposable
		{
			readonly ClientWebSocket socket = new ClientWebSocket();
			readonly CancellationTokenSource stop = new CancellationTokenSource(TimeSpan.FromSeconds(20));

			public SecondConnection(int port, Servers.Account account)
			{
				string sid;
				using (HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false }))
					sid = http.GetStringAsync("http://127.0.0.1:" + port + "/socket.io/1/").Result.Split(':')[0];
				socket.Options.Proxy = null;
				socket.ConnectAsync(new Uri("ws://127.0.0.1:" + port + "/socket.io/1/websocket/" + sid), stop.Token).Wait();
				Task<JObject> login = Next(112);
				Send(new JObject { ["type"] = 111, ["context"] = 0, ["userid"] = account.userid });
				Assert.Equal(0, (int)login.Result["errorcode"]);
			}

			public void Chat(string nickname, string text)
			{
				Send(new JObject { ["type"] = 403, ["context"] = 1, ["chattype"] = 0, ["nickname"] = nickname, ["chattext"] = text });
			}

			void Send(JObject message)
			{
				byte[] frame = Encoding.UTF8.GetBytes("4:::" + message.ToString(Formatting.None));
				socket.SendAsync(new ArraySegment<byte>(frame), WebSocketMessageType.Text, true, stop.Token).Wait();
			}

			// The next message of this type that the server sends.
			public async Task<JObject> Next(int type)
			{
				byte[] buffer = new byte[65536];
				while (true)
				{
					WebSocketReceiveResult r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), stop.Token);
					string frame = Encoding.UTF8.GetString(buffer, 0, r.Count);
					if (frame.StartsWith("4:::"))
					{
						JObject message = JObject.Parse(frame.Substring(4));
						if ((int)message["type"] == type)
							return message;
					}
				}
			}

			public void Dispose()
			{
				socket.Abort();
				socket.Dispose();
			}
		}

		static int Seconds(string timer)
		{
			string[] mmss = timer.Split(':');
			return int.Parse(mmss[0]) * 60 + int.Parse(mmss[1]);
		}

		static AbilityPage Page(Define.AbilityPage page)
		{
			return Object.FindObjectsOfType<AbilityPage>().Single(p => p.page == page);
		}
	}
}
