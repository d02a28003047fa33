using UnityEngine;

namespace RALNEZO {
	/// <summary>
	/// The underlying number of each value comes from its position. Inserting a value or changing
	/// the order shifts every value after it.
	/// </summary>
	public class Define : MonoBehaviour {
		public enum Scene {
			None, Login, Lobby, Ingame, Patch
			// An effect bound to no scene (FX.exclusiveScene's default None): usable in every scene.
			, No = None
		}
		
		public enum AbilityPage {
			None, LobbyMainVehicle, LobbyMainCharacter, GarageVehicle, GarageCharacter, ShopVehicle, ShopDecoration,
			ShopCharacter, RankCharacter, RankAccount, ManufactureBaseVehicle, ManufactureMaterialVehicle, ShopItem, RankMyAccount,
			ShopGachaPopup, AccountInfo, ShopDecorationPaint, ShopDecorationDecal, ShopDecorationLight, ShopDecorationBoost,
		}

		public enum Contents {
			None,
			Vehicle,
			Character,
			Item,
			VehicleList,
			MultiPlayerVehicleList,
			CharacterList,
			ItemList,
			MultiPlayerItemList,
			QuestList,
			Quest,
			StageList,
			Stage,
			WorldList,
			World,
			Normal,
			MyAccount,
			OtherAccount,
			Channel,
			CouponCode,
			MainVehicle,
			MainCharacter,
			MainItem,
			Friend,
			FriendList,
			Stranger,
			StrangerList,
			Message,
			MessageList,
			Stamina,
			Mito,
			Cash,
			Random,
			Banner,
			MainMission,
			MainMissionList,
			DailyMission,
			DailyMissionList,
			// No contents chosen yet (DCPopup before its first Open).
			Empty,
		}

		public enum Quest {
			None, Distance, KillHUV, Score, Combo
		}

		public enum ShopAction {
			None, OpenVehicles, OpenCharacters, OpenDecoration, OpenItems, OpenCash, OpenGatha, ClosePanel
		}

		public enum ShopCharAction {
			None, Prev, Next
		}

		public enum BubbleImageType {
			None,
			New,
			InGameEvent,
			DailyMission
		}

		public enum TradeAction {
			None, TrySell, Sell, TryBuy, Buy, TryUpgrade, Upgrade, TryManufactory, Manufactory, Select
		}

		public enum NoticeAction {
			None, ClosePanel
		}

		public enum StageAction {
			None, ClosePanel,
			NormalWorldSelected, NormalStageSelected, OpenNormalWorld, OpenNormalNation, OpenNormalEquipment,
			EventWorldSelected, EventStageSelected, OpenEventWorld, OpenEventNation, OpenEventEquipment,
			CloseNationDialog, CloseEquiqDialog
			, OpenEventWorldLobby, OpenNormalWorldLobby
		}

		public enum StageState {
			None, Played, Cleared
			// Played but not cleared. The same value as Played, so ToClientState keeps it.
			, Active = Played
			// A stage state the server sends for a played, uncleared stage; the stage receiver
			// turns it into Active.
			, Uncleared = 3
		}

		/// <summary>
		/// Stage states as the server numbers them (ListStageRes.Stage.state).
		/// </summary>
		public enum ServerStageState {
			None = 0, Played = 1, Cleared = 2
		}

		/// <summary>
		/// Packet types that are no sign of a lost connection when their send fails (Proxy).
		/// Neither number is one of Consts.PacketID's, nor the disconnect packet 999.
		/// </summary>
		public enum PacketType {
			USER_LOGOUT_REQ = 121,
			PONG_REQ = 901,
		}

		/// <summary>
		/// NotifyEventRes.eventtype values read outside Etc's NotifyEventType switch.
		/// </summary>
		public enum NoticeType {
			DAILY_ATTEND_STREAK_STATE = (int)NotifyEventType.AttendenceChain,
		}

		/// <summary>
		/// A friend's state as the server sends it; the same numbers as Consts.FriendState
		/// (Both, SendReq, RecvReq) and Bag.Friend.
		/// </summary>
		public enum FriendState {
			None, Friend = 1, Request = 2, Receive = 3
		}

		/// <summary>
		/// ModifyFriendReq/Res.operation: accept a received request (3), reject it (4), delete a
		/// friend (5), as RequestFriendNode and FriendNode send them.
		/// </summary>
		public enum FriendOperationType {
			Accept = 3, Reject = 4, Delete = 5
		}

		public enum RankAction {
			None, ClosePanel,
			ScoreSort, DistanceSort, KillHuvSort, KillBossSort,
			FriendRank, TotalRank
		}

		public enum AchieveAction {
			None, ClosePanel, DailyMission, MainMission
		}

		/// <summary>
		/// 선언형 Nation 정렬 방식
		/// </summary>
		public enum ObjectPositionLayer {
			/// <summary>
			/// The order here sets how objects are placed in a Nation.
			/// </summary>
			OnFather, OnFar, OnNear, OnEdge, OnInside, OnCross,
		}

		public enum PauseAction {
			None,
			Open,
			Close
		}

		public enum Car {		
			None, Player, Friend, Traffic, HUV, BOSS, COMMON
		}

		public enum Attachement {
			Root,
			Coordinate,
			HeadlightLeft,
			HeadlightRight,
			RightWheel,
			LeftWheel,
			etc
		}

		[System.Flags]
		public enum Track {
			None = 0x00,
			Right = 0x04, Left = 0x08, Short = 0x10, Long = 0x20, Line = 0x02, Arc = 0x40, LineArc = 0x80,
			/// <summary>
			/// Right and Left are still set in compound values, so test with a mask rather than
			/// checking equality.
			/// </summary>
			Straight = 0x02, ShortRight = Short+Arc+Right, ShortLeft = Short+Arc+Left, LongRight = Long+Arc+Right, LongLeft = Long+Arc+Left, 
			LineShortRight = LineArc+Short+Right, LineShortLeft = LineArc+Short+Left, LineLongRight = LineArc+Long+Right, LineLongLeft = LineArc+Long+Left 
		}

		public enum Drift {
			None, OnEntrance, ShortOnCenter
		}

		public enum DriftDirection {
			None, Right, Left, RightLeft, LeftRight
		}

		public enum ColState {
			None, Enter, Stay, Exit
		}	

		public enum FacebookAction {
			None, Login, Logout, AppRequestFriendList, FeedDialog, ScreenShot, API, LoginRes
		}
		
		public enum UserInput {
			None, Straight, LeftTurn, RightTurn,
			Booster, BadDrift, NormalDrift, PerfectDrift,
			EngineToggle, GamePause
		}

		public enum Quality {
			Low, High
		}

		public enum UserInfoAction {
			None, UserInfo
		}

		public enum LobbyAction {
			None,
			AchieveOpen, AchieveUpdate, BossOpen, CarInfoUpdate, ChattingOpen, ChattingUpdate, CharacterInfoUpdate, FriendOpen, FriendUpdate,
			GarageOpen, GarageUpdate, InventoryOpen, InventoryUpdate, NoticeOpen, NoticeUpdate, MessageOpen, MessageUpdate,
			ManufactureOpen, ManufactureUpdate, OptionOpen, PresentOpen, RankOpen, RackUpdate, ShopOpen, ShopUpdate, StageOpen,
			ClosePanel, OpenNotice
		};

		public enum GachaMachineAction {
			None, MitoMachineButton, CashMachineButton, Cash10MachineButton, CashGachaInfoButton, MitoGachaInfoButton,
			GachaCarInfo, GachaItemInfo, StandCam, AnimationCam, AnimaitonPlay, AnimaitonStop, FailedPopup, SetActiveFalse,
			SetActiveTrue
		}

		public enum LobbyState { None, Register, Login, UserInfo }

		public enum CinematicAction {
			None, Play, Stop, End
		};

		public enum NetworkStateAction {
			None, LoadCompleted, Register, NickNameIsNotRegistered, NicknameRegisterSucceed, NicknameRegisterFailed
		}

		public enum FriendAction {
			None, ClosePanel, FriendList, Recommander, SuggestUser, InviteFriend, AcceptFriend, Delete, Accept, Request, Reward
		}

		public enum BossAction {
			None, ClosePanel
		}

		public enum MessageAction {
			None, ClosePanel
		}

		public enum PresentAction {
			None, ClosePanel
		}
		
		public enum InventoryAction {
			None, ClosePanel, AddInven, UpdateInven
		}

		public enum ScrollSlotAction {
			None,
			SendSlotData,
			AddSlot
		}

		public enum GarageAction {
			None,
			ClosePanel, VehiclePanelOpened, CharacterPanelOpened, EquipCharacter, EquipVehicle, SellCharacter, SellVehicle, PreviewCharacter, PreviewVehicle,
			PartsInventroyOpen, PartsInventroyClose, PartsSelectOn, PartsSelectOff, KeySelect,
			EquipParts, OpenSynthesis, VehicleSelected, StartSynthesis, EndSynthesis
		}

		public enum GarageInfoEvent {
			None,
			UIVehicleButtonLeft, UIVehicleButtonRight, UIGarageInfo, CreateVehicle
		}

		public enum PopupAction {
			None,
			YES, NO
		}

		public enum OptionAction {
			None,
			ClosePanel, OpenPanel, QuickDevSetting,
			SFXVolume, BGMVolume
		}

		public enum RankType {
			None, Distance, Score, HUV, BOSS
		}

		public enum NoticeEventAction {
			None, Button, Close
		}

		public enum NotifyEventType {
			None, DailyMission, MainMission, RankingReward, AttendenceChain, LoginReward, Banner, UpdateMainMission
		}

		public enum ShopColorCustomAction {
			None, DefaultColor, SavedColor, Close, CustomizeColorList
		}

		public enum SetDecorationAction {
			None, CarPaint, CarDecal, CarDecalColor, CarLight, CarMuffler,
		}

		public enum GetDecorationAction {
			None, CarPaint, CarDecal, CarDecalColor, CarLight, CarMuffler,
		}

		public enum BoosterType {
			None, Instant, Manual, SkidRush, UsableItem
		}

		public enum ChatAction {
			None, InLobby, Init, Add
		}

		public enum ChattingAction {
			None, ClosePanel
		}

		public enum ConsoleAction {
			None, Open, Close,
			CommandInput, CommandOutput, RemoteInput
		}

		public enum DailyAttendAction {
			None, Close
		}

		public enum FullScreenAction {
			None,
			CarPanelOpen, CarPanelClose, CarTouchScreen,
			CharacterPanelOpen, CharacterPanelClose, CharacterTouchScreen
			, StartDrag, Dragging, EndDrag
		}

		public enum DecalInfoAction {
			/// <summary>
			/// DrawDecal is sent by DecalRenderTex once its render texture is filled.
			/// </summary>
			None,
			CreateDecal, DrawDecal, SetActive,
		}

		public enum FxType {
			None,
			PlayerSkidSound,
			PlayerBooster,
			HuvWarning,
			HuvEngine,
			HuvSkid,
			TrafficEngine,
			TrafficHonk,
			DriftBad,
			DriftGood,
			DriftPerfect,
			HitVehicle,				//HIT
			HitGuardRailLeft,
			HitGuardRailRight,
			RandomBoxDestroy,		//COIN_GET
			CoinDestroy,			//COIN_GET
			Magnet,
			ShieldStart,
			ShielfDestroy,
			SkidRush,
			LevelUp,
			Combo,
			CallsignRing,
			FuelWarning,
			WindFlow,
			SKIDMARK,
			WHEELSMOKE,
			PlayerJump,		//PLAYER_JUMP
			WHEELSPARK,
		}

		public enum EffectType
		{
			// 이펙트
			NONE,
			DRIFT,				//이펙트, UI, 3D 사운드
			DRIFT_FAIL,			//이펙트, UI, 사운드
			DRIFT_GOOD,			//이펙트, UI, 3D 사운드
			DRIFT_PERFECT,		//이펙트, UI, 3D 사운드
			COMBO,				//이펙트, UI, 사운드
			HIT,				//이펙트, 3D 사운드
			PlayerBoosterSound,	//3D 사운드
			CALLSIGN_RING,		//콜사인 경고
			FUEL_EMPTY,			//이펙트
			LEVELUP,			//UI
			// 사운드
			PLAYER_ENGINE,	//3D 사운드
			TRAFFIC_ENGINE,	//3D 사운드
			HUV_WARNING,	//3D 사운드
			WINDFLOW,		//3D 사운드
			JUMP,			//PLAYER_JUMP_SOUND
			// 배경 음악
			BGM,			//3D 사운드
			SKIDMARK,
			WHEELSMOKE,
			TRAFFIC_HONK,
			COIN_GET,
			ITEMBOX_GET,
			GOGOGO,
			// 가챠
			GACHA_EFFECT,		//이펙트
			GACHA_NORMAL,		//이펙트
			GACHA_RARE,		//이펙트
			GACHA_SUPERRARE,		//이펙트

			SYNTH_UPGRADE_SUCCESS,
			SYNTH_UPGRADE_FAIL,

			COUNTDOWN,
			GAMEOVER,

			GEAR_UP,
			GEAR_DOWN,
			BOOST_READY,
			GATE_PASS,

			VOICE_SKIDRUSH, 
			VOICE_BOOST,

			HIT_HUV
			// 가챠 파츠, 합성
			, GACHA_PARTS_2STAR, GACHA_PARTS_3STAR
			, SYNTH_BASE_FALL, SYNTH_BASE_SUCCESS
		};
	}
}
