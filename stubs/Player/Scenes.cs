// Stand-in for the Unity player's scene files: for each scene name the code loads, the project's root components
// that the scene holds and that nothing in src/ creates.
using System;
using UnityEngine;
using RALNEZO;
using FSM = RALNEZO.FSM;

namespace Player
{
	public static class Scenes
	{
		public const string First = "Launcher";

		public static void Register()
		{
			Host.RegisterScene(First, () =>
			{
				Root("Launcher", typeof(Launcher));
				Root("GoogleLicenseChecker", typeof(GoogleLicenseChecker));
				Root("DevSetup", typeof(DevSetup)).tag = "SYS_DevSetup";
				Root("PacketSchema", typeof(RALNEZO.Network.PacketSchema.Parser), typeof(DontDestroy));
				Root("GPManager", typeof(GPManager));
				Root("FSM",
					typeof(FSM.LoadABScene), typeof(FSM.StartNet), typeof(FSM.OpenFirstGameScene),
					typeof(FSM.SendUserInfoPacket), typeof(FSM.IdleState), typeof(FSM.Disconnected),
					typeof(FSM.UCB.GetUCBSession), typeof(FSM.UCB.ConnectToServer), typeof(FSM.UCB.SendUCBLoginPacket),
					typeof(FSM.UCB.OpenLoginUI), typeof(FSM.UCB.WaitNickname), typeof(FSM.UCB.SendUCBNicknamePacket),
					typeof(FSM.Legacy.ConnectToServer), typeof(FSM.Legacy.StartLogin), typeof(FSM.Legacy.SendLoginPacket),
					typeof(FSM.Legacy.OpenLoginUI), typeof(FSM.Legacy.WaitNickname), typeof(FSM.Legacy.SendRegisterPacket),
					typeof(DontDestroy));
			});
			Host.RegisterScene("Patch", () =>
			{
				Root("ABManager", typeof(ABManager));
				// The download screen; its Download button sits beside it, as the screen hides itself.
				UIAssetBundleProgress progress = Root("AssetBundleProgress").AddComponent<UIAssetBundleProgress>();
				progress.slSlider = Child(progress, "Slider").AddComponent<UISlider>();
				progress.lbPercent = Child(progress, "Percent").AddComponent<UILabel>();
				progress.lbBytes = Child(progress, "Bytes").AddComponent<UILabel>();
				progress.lbMessage = Root("Message").AddComponent<UILabel>();
				progress.btnDownload = Root("Download");
			});
			Host.RegisterScene("ABDestroyer", () => Root("ABDestroyer", typeof(DestroyAB)));
			Host.RegisterScene("Login", () => Root("LoginUIRoot", typeof(DCLoginUIRoot)));
			// The lobby's UI root, which loads the lobby panels and the PauseMenuScene beside itself, and the back key's
			// reader (LobbyMain answers its EscapeState).
			Host.RegisterScene("Lobby", () =>
			{
				Root("LobbyUIRoot", typeof(LobbyUIRoot));
				Root("EscapeStateController", typeof(EscapeStateController));
				// The interface camera, and the developer console's commands ("dcmd:" lines of the lobby chat).
				Root("UICamera", typeof(Camera), typeof(UICamera));
				Root("Console", typeof(RALNEZO.Console.Admin), typeof(RALNEZO.Console.CheatChat), typeof(RALNEZO.Console.CmdFBAPI), typeof(RALNEZO.Console.CmdTest));
				// The effects, e.g. the gacha machine's sounds.
				Effects(typeof(FXManager));
				// The frame-rate display, which stays only with BinaryProperty's ShowFPS.
				Root("Performance", typeof(GUIText), typeof(FrameRate), typeof(MemoryUsage), typeof(Performance));
			});
			// The race: the in-game UI root (it loads the in-game panels and the PauseMenuScene beside itself), the
			// player's car (its model is built under Geometry/Body), the race buddy's car, and the race's managers,
			// each of which sets its Inst in Awake.
			Host.RegisterScene("Ingame", () =>
			{
				// The UI root's camera sees the UI layer, from its near plane in front of the panels to its far plane.
				Camera ui = Child(Root("IngameUIRoot", typeof(UIRoot), typeof(IngameUIRoot)), "Camera").AddComponent<Camera>();
				ui.orthographic = true;
				ui.orthographicSize = 1f;
				ui.nearClipPlane = -10f;
				ui.farClipPlane = 10f;
				ui.cullingMask = 1 << 5;
				ui.gameObject.AddComponent<UICamera>();
				GameObject player = Root("Player", typeof(Rigidbody), typeof(PlayerStock), typeof(RALNEZO.Player), typeof(MoveController),
					typeof(FuelController), typeof(RALNEZO.Wheel), typeof(WheelGeom), typeof(NeonController), typeof(AccelPedalController));
				player.tag = "SYS_Player";
				player.layer = LayerMask.NameToLayer("Player");
				// The car's body, above the road; its contacts raise PlayerCollision.
				BoxCollider body = player.AddComponent<BoxCollider>();
				body.size = new Vector3(2f, 1.5f, 4f);
				body.center = new Vector3(0f, 1f, 0f);
				player.AddComponent<CollisionController>();
				// The car's booster flames, which start the boost once they burn (BoostWarmUp, then BoostStart).
				player.AddComponent<BoosterVFX>();
				Pivot(player, Define.Car.Player);
				// The engine's sound, its clip (blank art) as the inspector holds it.
				player.AddComponent<EngineSoundCon>().clip = new AudioClip();
				Child(player, "FX").AddComponent<PlayerRootFXHolder>();
				Child(Child(player, "Geometry"), "Body").AddComponent<PlayerGeometryFXHolder>();
				GameObject buddy = new GameObject("Friend");
				buddy.SetActive(false);
				buddy.AddComponent<Rigidbody>();
				buddy.AddComponent<FriendStock>();
				Child(buddy, "FX");
				Child(Child(buddy, "Geometry"), "Body");
				Pivot(buddy, Define.Car.Friend);
				buddy.AddComponent<Friend>();
				buddy.SetActive(true);
				Root("CellManager", typeof(CellManager));
				// The cell factory keeps its prototype cells under Flyweight.
				GameObject cellFactory = new GameObject("CellFactory");
				cellFactory.tag = "SYS_CellFactory";
				Child(cellFactory, "Flyweight");
				cellFactory.AddComponent<CellFactory>();
				GameObject buildings = Root("Buildings", typeof(BuildingAllocator), typeof(BuildingFactory));
				buildings.SetActive(false);
				buildings.AddComponent<BuildingPool>().holder = Child(buildings, "Pool").transform;
				buildings.SetActive(true);
				Root("Traffic", typeof(TrafficManager));
				Root("HUV", typeof(HUVManager));
				GameObject boxes = new GameObject("RandomBoxes");
				Child(boxes, "RecycleBinRandBox");
				Child(boxes, "RecycleBinCoinBox");
				boxes.AddComponent<RandomBoxManager>();
				Root("UserInterface", typeof(UserInterface));
				Root("Booster", typeof(BoosterController));
				Root("Combo", typeof(ComboController));
				Effects(typeof(FXFactory));
				Effects(typeof(FXManager));
				// The main camera (the chase camera), with the weather under it: the presets (Weather) and the controls WeatherControl
				// collects from its children; rain and snow hang on the camera.
				GameObject cam = Root("Main Camera", typeof(Camera), typeof(LensFlare), typeof(Glow11.Glow11));
				cam.tag = "MainCamera";
				Root("Clear", typeof(WeatherSky), typeof(WeatherLandmark), typeof(WeatherAmbient), typeof(WeatherLight), typeof(WeatherHeadLight),
					typeof(WeatherFog), typeof(WeatherSnow), typeof(WeatherRain), typeof(WeatherTrack), typeof(Weather)).transform.parent = cam.transform;
				Child(cam, "Light").AddComponent<Light>().gameObject.AddComponent<LightControl>();
				GameObject headlight = Child(cam, "Headlight");
				Child(headlight, "Light").AddComponent<Light>();
				headlight.AddComponent<HeadlightControl>();
				Child(cam, "Sky").AddComponent<MeshRenderer>().sharedMaterial = new Material();
				cam.transform.Find("Sky").gameObject.AddComponent<SkyControl>();
				Child(cam, "Landmark").AddComponent<LandmarkControl>();
				Child(cam, "Rain").AddComponent<RainControl>();
				Child(cam, "Snow").AddComponent<SnowControl>();
				cam.AddComponent<WeatherControl>();
				// The booster's tunnel streaks before the camera: two rings of streaks (their meshes BoosterScreen builds), the
				// first boostCount of them shown only while boosting.
				GameObject streaks = Child(cam, "BoosterScreen");
				foreach (string ring in new[] { "Ring0", "Ring1" })
					Child(streaks, ring).AddComponent<MeshFilter>().gameObject.AddComponent<MeshRenderer>();
				streaks.AddComponent<BoosterScreen>();
				cam.AddComponent<CameraControl2>();
				Root("DepthManager", typeof(DepthManager));
				Root("RTCamera", typeof(Camera), typeof(RTCamera));
				Root("CarVisualSetting", typeof(CarVisualSetting));
				// The frame-rate display, which stays only with BinaryProperty's ShowFPS.
				Root("Performance", typeof(GUIText), typeof(FrameRate), typeof(MemoryUsage), typeof(Performance));
			});
			// Pause (Pause.Inst) and the pause menu, which shows on PauseGame Open and holds the log-out button.
			Host.RegisterScene("PauseMenuScene", () =>
			{
				Root("Pause", typeof(Pause));
				GameObject menu = Root("PauseMenu", typeof(PauseMenu));
				Child(menu.transform, "Logout").AddComponent<LogoutButton>();
				Quality(menu.transform);
				// The support links (src/PopUpPanel.cs, GPP MISC), with the addresses their inspector would hold.
				Child(menu.transform, "Mail").AddComponent<SendEmailButton>().mailTo = "support@example.com";
				Child(menu.transform, "Homepage").AddComponent<OpenURLButton>().url = "http://www.example.com/";
				// Its coupon button (UIOpenCouponDlg opens the coupon popup).
				Child(menu.transform, "Coupon").AddComponent<UIOpenCouponDlg>();
				// In a race: resume, and abort (back to the lobby).
				Child(menu, "Resume").AddComponent<ClickRestartButton>();
				Child(menu, "Abort").AddComponent<UIWidget>().gameObject.AddComponent<AbortGameButton>();
				Options(menu.GetComponent<PauseMenu>());
			});
		}

		// The pause menu's quality part (src/PopUpPanel.cs, GPP QUALITY_OPTION): Low and High with their marks; the
		// quality buttons (the panel's toggle with its click sound, a level up, a level down) and the quality panel they drive, a widget for
		// each of its controls, the glow and shadow choices wired to their switches.
		static void Quality(Transform menu)
		{
			GameQuality quality = Child(menu, "GameQuality").AddComponent<GameQuality>();
			quality.lowBtn = Child(quality, "Low");
			quality.highBtn = Child(quality, "High");
			quality.lowMark = Child(quality.lowBtn.transform, "Mark");
			quality.highMark = Child(quality.highBtn.transform, "Mark");
			GameObject toggle = Child(menu, "QualityToggle");
			toggle.AddComponent<QualityButton>().toggleBtn = true;
			toggle.AddComponent<UIPlaySound>().audioClip = new AudioClip();
			Child(menu, "QualityUp").AddComponent<QualityButton>().incBtn = true;
			Child(menu, "QualityDown").AddComponent<QualityButton>().decBtn = true;
			QualitySetting panel = Child(menu, "QualitySetting").AddComponent<QualitySetting>();
			panel.title = Child(panel, "Title").AddComponent<UILabel>();
			foreach (object group in new object[] { panel.rendering, panel.shadows, panel.other, panel.game })
				foreach (System.Reflection.FieldInfo f in group.GetType().GetFields())
					if (typeof(Component).IsAssignableFrom(f.FieldType))
					{
						GameObject widget = Child(panel, f.Name);
						if (f.FieldType == typeof(DCLabel))
							widget.AddComponent<UILabel>();
						f.SetValue(group, widget.AddComponent(f.FieldType));
					}
			panel.rendering.glow.onChange.Add(new EventDelegate(panel.Glow));
			panel.shadows.shadows.onChange.Add(new EventDelegate(panel.ShadowQuality));
		}

		// The option window (src/PopUpPanel.cs, GPP MISC) beside the menu, which the menu's Option button opens: a slider each
		// for the effects and the music volume, and Back.
		static void Options(PauseMenu menu)
		{
			OptionWindow window = Root("OptionWindow").AddComponent<OptionWindow>();
			window.menuWin = menu;
			Child(menu, "Option").AddComponent<ClickOptionButton>().optionWin = window;
			Child(window, "Back").AddComponent<ClickBackButton>();
			foreach (Define.OptionAction action in new[] { Define.OptionAction.SFXVolume, Define.OptionAction.BGMVolume })
			{
				OptionButton control = Child(window, action.ToString()).AddComponent<OptionButton>();
				control.action = action;
				control.gameObject.AddComponent<UISlider>().onChange.Add(new EventDelegate(control.OnChange));
			}
			window.gameObject.SetActive(false);
		}

		// A root object of the scene; the states and the packet registry carry DontDestroy to outlive it.
		static GameObject Root(string name, params Type[] components)
		{
			return new GameObject(name, components);
		}

		// An effects holder (FXManager, FXFactory) with the FX/Prefab, FX/Instance and FX/Cache children its Awake looks up.
		static void Effects(Type holder)
		{
			GameObject root = new GameObject(holder.Name);
			Transform fx = Child(root, "FX").transform;
			foreach (string part in new[] { "Prefab", "Instance", "Cache" })
				Child(fx, part);
			root.AddComponent(holder);
		}

		// The trigger that meets the cells' gates and moves the car from cell to cell (PivotController), as long as the
		// car, so that a fast car (a buddy sent off ahead runs at 1.1 times the player's speed) meets each gate in a step.
		static void Pivot(GameObject car, Define.Car type)
		{
			GameObject pivot = Child(car, "Pivot");
			pivot.layer = car.layer;
			BoxCollider box = pivot.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(1f, 1f, 4f);
			pivot.AddComponent<PivotController>().carType = type;
		}

		static GameObject Child(GameObject parent, string name)
		{
			return Child(parent.transform, name);
		}

		static GameObject Child(Component parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}
	}
}
