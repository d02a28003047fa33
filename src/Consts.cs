/*
 * Gathers compile-time values shared across the game: string keys for network fields and table
 * columns, integer packet IDs, error, friend, message and equipment slot codes, UI panel names,
 * and folder-style paths under Table/ and Prefab/. Almost everything is a const on the static
 * Consts class or on classes nested in it, so callers read values by name and no state is shared,
 * apart from the static Color field invisible. C# copies a const's value into each place that
 * reads it at compile time, so a change reaches only code that is rebuilt. Nested classes reuse
 * the same integers, for example 101 is both googleID and PacketID.RegisterReq, so the class a
 * value is read through fixes its meaning. Three empty MonoBehaviour subclasses are declared
 * alongside.
 */
using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Partial_pioh, Partial_rrhoi and Partial_hadaewoo declare no members, so attaching one adds
	/// nothing beyond what MonoBehaviour itself provides.
	/// </summary>
	public class Partial_pioh:MonoBehaviour{}
	public class Partial_rrhoi:MonoBehaviour{}
	public class Partial_hadaewoo:MonoBehaviour{}
	/// <summary>
	/// 디자인 중 버전에 상관 없이 자주 변경되는 수치들 모음
	/// </summary>
	public static class Consts
	{
		/// <summary>
		/// invalidSessionID shares the value -1 with initContext and ErrorCode.Undefined, so the
		/// number alone does not show which of them a variable holds.
		/// </summary>
		public const int invalidSessionID = -1;

		// 코드 상에서 초기화하지 않고 0으로 초기화 되었을 때 문제를 방지하기 위해 쓰는 상수
		public const int initContext = -1;
		/// <summary>
		/// Success equals an int's default of 0, so an int field that was never assigned already
		/// compares equal to it.
		/// </summary>
		public const int Success = 0;
		#region constant : network code
		/// <summary>
		/// carNormalSize is a float, unlike the strings around it in this region, and no unit is
		/// given for it here.
		/// </summary>
		public const float carNormalSize = 4.3f;
		/// <summary>
		/// Each string in this run spells its own name. Reading the constant instead of writing the
		/// literal turns a misspelling into a compile error rather than a silent mismatch.
		/// </summary>
		public const string classInfo = "class";
		public const string skill = "skill";
		public const string paint_id = "paint_id";
		public const string decal_id = "decal_id";
		public const string light_id = "light_id";
		public const string booster_id = "booster_id";
		/// <summary>
		/// up_speed through up_boost cover the same four stats, speed, accel, crash and boost, that
		/// each of the first two EquipSlot rows holds.
		/// </summary>
		public const string up_speed = "up_speed";
		public const string up_accel = "up_accel";
		public const string up_crash = "up_crash";
		public const string up_boost = "up_boost";
		
		/// <summary>
		/// gachaMachine10Cash (50) is exactly ten times gachaMachineCash (5).
		/// </summary>
		public const int gachaMachineCash = 5;
		public const int gachaMachineMito = 10;
		public const int gachaMachine10Cash = 50;

		/// <summary>
		/// googleID (101) and appleID (201) are plain ints with no type of their own, so nothing
		/// stops one being passed where a packet ID or error code is expected.
		/// </summary>
		public const int googleID = 101;
		public const int appleID = 201;
		
		public const string nickname = "nickname";
		/// <summary>
		/// These strings share their names with ints in PacketID. Consts.RegisterReq gives the text
		/// "RegisterReq", while PacketID.RegisterReq gives 101.
		/// </summary>
		public const string RegisterReq = "RegisterReq";
		public const string LoginReq = "LoginReq";
		public const string UserInfoReq = "UserInfoReq";
		public const string store = "store";
		public const string appid = "appid";
		public const string clientver = "clientver";
		public const string osver = "osver";
		public const string errorcode = "errorcode";
		public const string userid = "userid";
		public const string status = "status";
		public const string push = "push";
		public const string sessionid = "sessionid";
		public const string time = "time";
		public const string exp = "exp";
		public const string gold = "gold";
		public const string diamond = "diamond";
		public const string staminagen = "staminagen";
		
		public const string context = "context";
		public const string shape = "shape";
		public const string param = "param";
		public const string errormsg = "errormsg";
		public const string page = "page";
		public const string pagemax = "pagemax";
		public const string pagesize = "pagesize";
		public const string item = "item";
		public const string cmd = "cmd";
		public const string result = "result";

		public const float resPacketTime = 0.3f;
			
		public const string gid = "gid";
		public const string stack = "stack";
		/// <summary>
		/// Command, Tags, Args and the other nested classes here are ordinary non-static classes
		/// that hold only consts, so an instance can be created but carries nothing. GoogleLicense
		/// and TablePath further down are declared static and cannot be instantiated.
		/// </summary>
		public class Command
		{
			public const string traffic = "traffic";
			public const string admin = "admin";
			public const string log = "log";
			public const string net = "net";
			public const string drift = "drift";
			public const string api = "api";
		}
		public class Tags
		{
			/// <summary>
			/// Each tag is text wrapped in angle brackets, suited to string.Replace. For example,
			/// replacing carName in "Buy &lt;CarName&gt;?" with "GT" gives "Buy GT?".
			/// </summary>
			public const string carName = "<CarName>";
			public const string itemName = "<ItemName>";
			public const string characterName = "<CharacterName>";
			public const string characterNickname = "<CharacterNickname>";

			public const string messageBoxString = "<MessageBoxString>";
		}
		public class Args
		{
			/// <summary>
			/// Some Args values begin with a slash, from addmito through db, and others do not, so
			/// a comparison must use the constant's exact text. db's value is "/dbquery", not its
			/// name.
			/// </summary>
			public const string off = "off";
			public const string on = "on";
			public const string network = "network";
			public const string addmito = "/addmito";
			public const string addcash = "/addcash";
			public const string addstamina = "/addstamina";
			public const string userstamina = "/userstamina";
			public const string getitem = "/getitem";
			public const string db = "/dbquery";
			public const string disconnect = "disconnect";
			public const string keepConnect = "keepConnect";
			public const string auto = "auto";
			public const string parallel = "parallel";
			public const string find = "find";
		}

		public class ErrorCode
		{
			/// <summary>
			/// ErrorReq (9) and ErrorRes (10) are the only positive ErrorCode values; every other
			/// code in this class is negative.
			/// </summary>
			public const int ErrorReq = 9;
			public const int ErrorRes = 10;
			public const int Undefined = -1;

			/// <summary>
			/// InvalidPacket through UserDeleted run from -10 down to -14 in steps of one.
			/// </summary>
			public const int InvalidPacket = -10; //잘못된 패킷
			public const int InvalidSession = -11;
			public const int DuplicateLogin = -12;
			public const int UserNotExist = -13;
			public const int UserDeleted = -14;

			//가입 관련 에러
			public const int RegisterFail = -401;
			/// <summary>
			/// RegisterFail is -401 and RegisterFailNickname is -402. The purchase failures start
			/// at -410, so -403 to -409 are unassigned.
			/// </summary>
			public const int RegisterFailNickname = -402;
			#region item buy fail error
			public const int NotEnoughMito = -410;
			public const int NotEnoughtStamina = -411;
			#endregion
			/// <summary>
			/// Max (-1000) is the lowest ErrorCode value. NotEnoughGarage (-465) is declared after
			/// it but lies between Max and the purchase codes, so source order and value order
			/// differ.
			/// </summary>
			public const int Max = -1000;

			public const int NotEnoughGarage = -465;
		}
		public class Facebook
		{
			/// <summary>
			/// APIMyID is a relative Graph API path whose query string asks for only the id field.
			/// </summary>
			public const string APIMyID = "/me?fields=id";
		}
		public class PacketID
		{
			/// <summary>
			/// Every request ID here is odd, and its response is the next number (RegisterReq 101,
			/// RegisterRes 102), so response = request + 1. DisConnect (999) and ChatReq (403) have
			/// no partner.
			/// </summary>
			public const int RegisterReq = 101;
			public const int RegisterRes = 102;
			public const int LoginReq = 111;
			public const int LoginRes = 112;
			public const int UcubeLoginReq = 113;
			public const int UcubeLoginRes = 114;
			public const int UcubeRegisterNicknameReq = 115;
			public const int UcubeRegisterNicknameRes = 116;
			public const int UserInfoReq = 131;
			public const int UserInfoRes = 132;
			public const int UserItemReq = 133;
			public const int UserItemRes = 134;
			public const int FindNickNameReq = 151;
			public const int FindNickNameRes = 152;
			public const int ListFriendReq = 155;
			public const int ListFriendRes = 156;
			public const int ListCharacterReq = 161;
			public const int ListCharacterRes = 162;
			public const int SelectCharacterReq = 163;
			public const int SelectCharacterRes = 164;
			public const int BuyCharacterReq = 165;
			public const int BuyCharacterRes = 166;
			public const int ListCarReq = 171;
			public const int ListCarRes = 172;
			public const int SelectCarReq = 173;
			public const int SelectCarRes = 174;
			public const int BuyCarReq = 175;
			public const int BuyCarRes = 176;
			public const int GochaCarReq = 177;
			public const int GochaCarRes = 178;
			public const int DisConnect = 999;	

			/// <summary>
			/// GeneralCmdReq/Res (501/502) and the Facebook IDs (701 to 704) sit in different
			/// hundreds from the account and item IDs above.
			/// </summary>
			public const int GeneralCmdReq = 501;
			public const int GeneralCmdRes = 502;

			public const int ChatReq = 403;
			public const int FBMyIDReq = 701;
			public const int FBMyIDRes = 702;
			public const int FBAppFriendReq = 703;
			public const int FBAppFriendRes = 704;
		}

		public class FriendState
		{
			/// <summary>
			/// FriendState runs 1 to 5 and then jumps to 16 through 19. No state uses 0, so an
			/// unset int field matches none of them.
			/// </summary>
			public const int Both = 1;
			public const int SendReq = 2;
			public const int RecvReq = 3;
			public const int Reject = 4;
			public const int Delete = 5;

			public const int Block = 16;
			public const int UnBlock = 17;
			public const int Memo = 18;
			public const int DoNothing = 19;
		}		
		public class MessageState
		{
			/// <summary>
			/// MessageState starts at 0 with TookItemAndDelete, so a message field that was never
			/// assigned reads as that state, not NotReaded.
			/// </summary>
			public const int TookItemAndDelete = 0;
			public const int NotReaded = 1;
			public const int Readed = 2;
			public const int TookItem = 3;
		}
		public class MessageSendType
		{
			public const int Mitron = 0;
		}

		public class EquipSlot
		{
			/// <summary>
			/// EquipOff shares the value 0 with Speed1 and FirstRowBegin.
			/// </summary>
			public const int EquipOff = 0;
						
			/// <summary>
			/// Each RowBegin constant refers to a slot declared after it, which C# allows for
			/// consts in one class. Rows hold four slots each, so row r (0 to 2) covers r*4 to
			/// r*4+3; for example, SecondRowBegin 4 runs through Boost2 7.
			/// </summary>
			public const int FirstRowBegin = Speed1;
			public const int Speed1 = 0;
			public const int Accel1 = 1;
			public const int Crash1 = 2;
			public const int Boost1 = 3;

			public const int SecondRowBegin = Speed2;
			public const int Speed2 = 4;
			public const int Accel2 = 5;
			public const int Crash2 = 6;
			public const int Boost2 = 7;

			public const int ThirdRowBegin = Paint;
			public const int Paint = 8;
			public const int Decal = 9;
			public const int Light = 10;
			public const int Muffler = 11;

			/// <summary>
			/// Count is derived as Muffler + 1 = 12, so it stays one past the highest slot only
			/// while Muffler remains the highest slot value.
			/// </summary>
			public const int Count = Muffler + 1;
		}
		#endregion
		
		#region constant : Panel, PanelDown, PanelTooltip ID
		public class PanelID
		{
			/// <summary>
			/// PanelID and SubPanelID values equal their names, including the spelling Invate.
			/// </summary>
			public const string LobbyMain = "LobbyMain";
			public const string Stage = "Stage";
			public const string Garage = "Garage";
			public const string Shop = "Shop";
			
			public const string Achievement = "Achievement";
			public const string Ranking = "Ranking";
			public const string Friend = "Friend";
			public const string Chatting = "Chatting";
			public const string Message = "Message";
			public const string Option = "Option";
			
			public const string InGame = "InGame";
		}

		public class SubPanelID
		{
			public const string Character = "Character";
			public const string Vehicle = "Vehicle";
			public const string Manufacture = "Manufacture";
			public const string Gacha = "Gacha";
			public const string Decoration = "Decoration";
			public const string Item = "Item";
			public const string Cash = "Cash";
			public const string DailyMission = "DailyMission";
			public const string MainMission = "MainMission";
			public const string FriendList = "FriendList";
			public const string AddUser = "AddUser";
			public const string Request = "Request";
			public const string Recommender = "Recommender";
			public const string Invate = "Invate";
			public const string Nations = "Nations";
			public const string Citys = "Citys";
			public const string PrepareStage = "PrepareStage";
		}
		#endregion
		
		#region constant : tag
		/// <summary>
		/// RESULT holds the same text as the lower-case result constant, so both compare equal to
		/// "result".
		/// </summary>
		public const string RESULT = "result";
		#endregion
		
		#region constant : localize text edit
		/// <summary>
		/// invisible is a static field, not a const, because C# cannot make a Color struct a
		/// compile-time constant. Its alpha of 0 makes it fully transparent whatever the red
		/// channel, and as a plain static field it is one value shared by every reader.
		/// </summary>
		public static Color invisible = new Color(1, 0, 0, 0);
		#endregion
		
		#region constant resource paths		
		// message packet type
		public class Attendance
		{
			public class Type
			{
				/// <summary>
				/// Attendance.Type uses 4 and 5, while Reward counts from Stemina 0 to Cash 4, so
				/// the two classes overlap at 4.
				/// </summary>
				public const int attendanceStreak = 4;
				public const int attendanceEvent = 5;
			}
			public class Reward
			{
				public const int Stemina = 0;
				public const int Item = 1;
				public const int Vehicle = 2;
				public const int Mito = 3;
				public const int Cash = 4;
			}
		}
		public static class GoogleLicense
		{
			/// <summary>
			/// NOTLICENSED drops the underscore that its value NOT_LICENSED keeps, so matching must
			/// go by the value, not the name.
			/// </summary>
			public const string Result = "Result";
			public const string CheckAgain = "CheckAgain";
			public const string LICENSED = "LICENSED";
			public const string NOTLICENSED = "NOT_LICENSED";
			public const string RETRY = "RETRY";
		}
		public static class TablePath
		{
			/// <summary>
			/// Every TablePath entry begins with Table/Server/ and carries no file extension; the
			/// eight character tables share that folder with the rest.
			/// </summary>
			public const string characterMiki = "Table/Server/Miki";
			public const string characterJina = "Table/Server/Jina";
			public const string characterMartin = "Table/Server/Martin";
			public const string characterDana = "Table/Server/Dana";
			public const string characterBrian = "Table/Server/Brian";
			public const string characterNatasha = "Table/Server/Natasha";
			public const string characterZio = "Table/Server/Zio";
			public const string characterDorosi = "Table/Server/Dorosi";
			
			public const string dailyMission = "Table/Server/DailyMission";
			public const string eventStage = "Table/Server/EventStageList";
			public const string mainMission = "Table/Server/Mission";
			public const string levelCap = "Table/Server/ExpLevel";
			public const string loadingTip = "Table/Server/LoadingTip";
			public const string huv = "Table/Server/HuvList";
			public const string huvGroup = "Table/Server/HuvGroup";
			public const string item = "Table/Server/Item";
			public const string itemSet = "Table/Server/ItemSet";
			public const string making = "Table/Server/Making";
			public const string opening = "Table/Server/opening";
			public const string option = "Table/Server/Option";
			public const string packetError = "Table/Server/PacketError";
			public const string quest = "Table/Server/Quest";
			public const string shop = "Table/Server/Shop";
			public const string randombox = "Table/Server/RandomBox";
			public const string scenario = "Table/Server/scenario";
			public const string normalStage = "Table/Server/StageList";
			public const string traffic = "Table/Server/TrafficCarList";
			public const string track = "Table/Server/TrackList";
			public const string tutorial = "Table/Server/Tutorial";
			public const string vehicle = "Table/Server/UserCarList";
			public const string vehicleUpgrade = "Table/Server/CarUpgrade";
			public const string nation = "Table/Server/WorldList";
		}

		/// <summary>
		/// Ingame differs from PanelID.InGame only by case, so an ordinal string comparison between
		/// the two fails.
		/// </summary>
		public const string Lobby = "Lobby";
		public const string Login = "Login";
		public const string Ingame = "Ingame";
		public const string Patch = "Patch";
		public const string texture = "texture";
		public const string duration = "duration";
		public const string Booster = "Booster";
		public const string Light = "Light";
		public const string Paint = "Paint";
		public const string Decal = "Decal";
		public const string Material = "Material";
		public const string UseItem = "UseItem";
		public const string MakeAdd = "MakeAdd";
		public const string Expand = "Expand";
		public const string MitoGift = "MitoGift";
		public const string CashGift = "CashGift";
		public const string GiftBox = "GiftBox";
		public const string InstantItem = "InstantItem";
		public const string friend = "friend";
		public const string FriendUserNo = "FriendUserNo";
		public const string state = "state";
		public const string memo = "memo";
		public const string character = "character";
		public const string first = "first";
		public const string user = "user";
		public const string UserNo = "UserNo";
		public const string car = "car";
		public const string curcharacter = "curcharacter";
		public const string curcar = "curcar";
		public const string info = "info";
		public const string Coin_cash = "Coin_cash";
		public const string Coin_mito = "Coin_mito";
		public const string P_01 = "P_01";
		public const string P_02 = "P_02";
		public const string _MainTex = "_MainTex";
		public const string page_title = "page_title";
		public const string row_btn_text = "row_btn_text";
		public const string row_desc = "row_desc";
		public const string row_title = "row_title";
		public const string row_text = "row_text";
		public const string row_reward_title = "row_reward_title";
		public const string row_reward = "row_reward";
		public const string rowno = "rowno";
		/// <summary>
		/// row_reward_ is the prefix of the five numbered keys that follow: row_reward_ + 3 gives
		/// "row_reward_3", equal to row_reward_3.
		/// </summary>
		public const string row_reward_ = "row_reward_";
		public const string row_reward_1 = "row_reward_1";
		public const string row_reward_2 = "row_reward_2";
		public const string row_reward_3 = "row_reward_3";
		public const string row_reward_4 = "row_reward_4";
		public const string row_reward_5 = "row_reward_5";
		public const string local = "local";
		public const string eng = "eng";
		/// <summary>
		/// paintSlot, decalSlot and lightSlot (8, 9, 10) hold the same values as EquipSlot.Paint,
		/// Decal and Light.
		/// </summary>
		public const int paintSlot = 8;
		public const int decalSlot = 9;
		public const int lightSlot = 10;
		public const int boostSlot = 11;
		public const string carId = "carId";
		public const string decalId = "decalId";
		public const string stickerCount = "stickerCount";
		public const string stickerName = "stickerName";
		public const string stickerPart = "stickerPart";
		public const string flip = "flip";
		public const string scale = "scale";
		public const string rotation = "rotation";
		public const string translate = "translate";
		public const string request = "request";
		public const string to = "to";
		public const string unknownCommand = "Unknown Command";
		public const string invalidArguments = "Invalid Arguments";
		/// <summary>
		/// These item attribute paths share TablePath's Table/Server/ prefix, while decalInfoPath
		/// reads from Table/Local/ and the localize paths from Table/Localize/.
		/// </summary>
		public const string boosterPath = "Table/Server/ItemBoosterAttb";
		public const string lightPath = "Table/Server/ItemLightAttb";
		public const string decalPath = "Table/Server/ItemDecalAttb";
		public const string paintPath = "Table/Server/ItemPaintAttb";
		public const string noticePath = "Table/Server/notice";
		public const string messageBoxPath = "Table/Server/MessageBox";
		public const string decalCarIDPath = "Table/Server/DecalCarIDHelper";
		public const string decalIDPath = "Table/Server/DecalIDHelper";
		public const string decalInfoPath = "Table/Local/DecalInfo";
		public const string localizeStagePath = "Table/Localize/Stage";
		public const string localizeQuestPath = "Table/Localize/Quest";
		public const string localizeMissionPath = "Table/Localize/Mission";
		public const string localizeTutorialPath = "Table/Localize/Tutorial";
		public const string localizeScenarioPath = "Table/Localize/Scenario";
		public const string localizeMessageBoxPath = "Table/Localize/MessageBox";
		public const string localizeItemPath = "Table/Localize/Item";
		public const string localizeOptionPath = "Table/Localize/Option";
		public const string localizeCharacterPath = "Table/Localize/Character";
		public const string localizeLodingTipPath = "Table/Localize/LodingTip";
		public const string achievePath = "Table/Server/Achieve";
		public const string contents = "contents";
		public const string reward_mito = "reward_mito";
		public const string reward_cash = "reward_cash";
		public const string reward_item = "reward_item";
		public const string price_mito = "price_mito";
		public const string exception_ignore = "exception_ignore";
		public const string compareID = "compareID";
		public const string contentsID = "contentsID";
		public const string rewardtype = "rewardtype";
		public const string item_image = "item_image";
		public const string icon_image = "icon_image";
		public const string I_expand_inven = "I_expand_inven";
		public const string I_expand_friend = "I_expand_friend";
		public const string I_expand_garage = "I_expand_garage";
		public const string subpage = "subpage";
		public const string Class = "Class";
		public const string stage = "stage";
		/// <summary>
		/// The gap between each Basic and Max capacity is 20 for inventory (30 to 50), 40 for the
		/// garage (10 to 50) and 20 for friends (30 to 50).
		/// </summary>
		public const int BasicInvenCapacity = 30;
		public const int BasicGarageCapacity = 10;
		public const int BasicFriendCapacity = 30;
		public const int MaxInvenCapacity = 50;
		public const int MaxGarageCapacity = 50;
		public const int MaxFriendCapcity = 50;
		/// <summary>
		/// databaseVersion is stored as a string beside its key name, so any comparison with a
		/// saved value is a text comparison.
		/// </summary>
		public const string databaseVersionKey = "databaseVersion";
		public const string databaseVersion = "20140828";
		// plain file
		public const float speedMeterToKM = 3.6f;
		/// <summary>
		/// speedMeterToKM just above turns metres per second into kilometres per hour, so 20 m/s ×
		/// 3.6 = 72 km/h. defaultMaterial carries the " (Instance)" suffix Unity adds to a
		/// material's name when a renderer's material property makes a per-object copy.
		/// </summary>
		public const string defaultMaterial = "Default-Diffuse (Instance)";
		public const int sessionTimeoutSec = 50;
		/// <summary>
		/// staminaChargeIntervalSec is computed from the minute value, 60 × 10 = 600, so changing
		/// staminaChargeIntervalMin alone keeps the two in step.
		/// </summary>
		public const int staminaChargeIntervalMin = 10;
		public const int staminaChargeIntervalSec = 60*staminaChargeIntervalMin;
		/// <summary>
		/// _false is the lower-case text "false", while bool.ToString() gives "False", so an
		/// ordinal comparison between them fails.
		/// </summary>
		public const string _false = "false";
		public const string dev = "dev";
		public const string seoul = "seoul";
		public const string ingameRandomBox = "rb_itembox";
		public const string dailyMissionRandomBox = "rb_dailymission";
		/// <summary>
		/// assetVersionFile and binaryPropertyFile are bare file names. propertyServerUrl ends in a
		/// slash, so a name appended to it needs no separator.
		/// </summary>
		public const string assetVersionFile = "AssetVersions.txt";
		public const string binaryPropertyFile = "BinaryProperty.txt";
		/// <summary>
		/// cheatChatHeader is five characters ending in a colon, so
		/// Substring(cheatChatHeader.Length) on text that starts with it yields what follows the
		/// prefix.
		/// </summary>
		public const string cheatChatHeader = "dcmd:";
		public const string propertyServerUrl = "http://patch.example/sr_mobile/Binary/";
		// envRandom 기본 위치
		public const string Android = "Android";
		/// <summary>
		/// These are bare words with no slashes, unlike envRandomPath, which ends in a slash so a
		/// name can be appended to it directly.
		/// </summary>
		public const string IOS = "IOS";
		public const string Desktop = "Desktop";
		public const string Table = "Table";
		public const string Vehicle = "Vehicle";
		public const string Environment = "Environment";
		public const string FX = "FX";
		public const string UI = "UI";
		public const string Other = "Other";
		public const string envRandomPath = "Prefab/Environment/Random/";



		/// <summary>
		/// characterPath names the UserCharacterList table, not one of the per-character tables
		/// listed in TablePath.
		/// </summary>
		public const string buildingGroupPath = "Table/Server/BuildingGroup";
		public const string characterPath = "Table/Server/UserCharacterList";
		#region Game Option File Path
		/// <summary>
		/// The word filter paths nest by region code, TW or US, and then by list type, slang or
		/// nickname.
		/// </summary>
		public const string wordFilterTWslang = "Table/Local/WordFilter/TW/slang";
		public const string wordFilterTWnickname = "Table/Local/WordFilter/TW/nickname";
		public const string wordFilterUSslang = "Table/Local/WordFilter/US/slang";
		public const string wordFilterUSnickname = "Table/Local/WordFilter/US/nickname";
		#endregion
		
		#region constant table field name
		/// <summary>
		/// Most field-name constants spell their own names, but some do not. all_stat holds "all
		/// stat" with a space and DailyMission holds "Daily Mission", while checkPointDist,
		/// coinBoxSpawn, objectSpawn and trafficSpawn hold snake_case text. Lookups must therefore
		/// go through the constant, not the name.
		/// </summary>
		public const string accel = "accel";
		public const string accumulate = "accumulate";
		public const string all_stat = "all stat";
		public const string boost = "boost";
		public const string boostercharge = "boostercharge";
		public const string boosterFull = "boosterFull";
		public const string boss_group = "boss_group";
		public const string building_group = "building_group";
		public const string cash = "cash";
		public const string cell_radius = "cell_radius";
		public const string chance = "chance";
		public const string charge_min_time = "charge_min_time";
		public const string charge_max_time = "charge_max_time";
		public const string check_point = "check_point";
		public const string checkPointDist = "check_point_dist";
		public const string choice = "choice";
		public const string count = "count";
		public const string clear = "clear";
		public const string clone = "clone";
		public const string coinBoxSpawn = "coin_box_spawn";
		public const string color = "color";
		public const string comboup = "comboup";
		public const string comment = "comment";
		public const string condition_type = "condition_type";
		public const string crash = "crash";
		public const string cross = "cross";
		public const string day = "day";
		public const string DailyMission = "Daily Mission";
		public const string defence = "defence";
		public const string desc = "desc";
		public const string difficulty = "difficulty";
		public const string edge = "edge";
		public const string endfuel = "endfuel";
		public const string Exp_table = "Exp_table";
		public const string far = "far";
		public const string huv_group = "huv_group";
		public const string hp = "hp";
		public const string icon = "icon";
		public const string id = "id";
		public const string lobbyscale = "lobbyscale";
		public const string LOCALIZE = "LOCALIZE";
		public const string idnum = "idnum";
		public const string image = "image";
		public const string item_id = "item_id";
		public const string item_count = "item_count";
		public const string driver = "driver";
		public const string landmark = "landmark";
		public const string level = "level";
		public const string line_arc_depth = "line_arc_depth";
		public const string magnet = "magnet";
		public const string maxspeed = "maxspeed";
		public const string mito = "mito";
		public const string mitoup = "mitoup";
		public const string min_curve_count = "min_curve_count";
		public const string max_curve_count = "max_curve_count";
		public const string max_straight_count = "max_straight_count";
		public const string min_level = "min_level";
		public const string reqlevel = "reqlevel";
		public const string min_straight_count = "min_straight_count";
		public const string model = "model";
		public const string name = "name";
		public const string nation_name = "nation_name";
		public const string nation_id = "nation_id";
		public const string near = "near";
		public const string need_exp = "need_exp";
		public const string objectSpawn = "object_spawn";
		public const string option = "option";
		public const string outside_texture = "outside_texture";
		public const string outside_width = "outside_width";
		public const string per_lane_width = "per_lane_width";
		public const string play_once = "play_once";
		public const string position = "position";
		public const string price = "price";
		public const string price_cash = "price_cash";
		public const string profile = "profile";
		public const string prop_period = "prop_period";
		public const string prop_etc = "prop_etc";
		public const string firstfree = "firstfree";
		public const string quest = "quest";
		public const string quest_id = "quest_id";
		public const string random = "random";
		public const string Ranking = "Ranking";
		public const string req_clear_id = "req_clear_id";
		public const string resell = "resell";
		public const string result_id = "result_id";
		public const string result_desc = "result_desc";
		public const string scoreup = "scoreup";
		public const string sell = "sell";
		public const string shield = "shield";
		public const string shop_name = "shop_name";
		public const string shop_type = "shop_type";
		public const string shop_desc = "shop_desc";
		public const string speed = "speed";
		public const string stamina = "stamina";
		public const string locked = "locked";
		public const string setid = "setid";
		public const string skill1 = "skill1";
		public const string skill2 = "skill2";
		public const string stat_accel = "stat_accel";
		public const string stat_boost = "stat_boost";
		public const string stat_crash = "stat_crash";
		public const string stat_speed = "stat_speed";
		public const string startfuel = "startfuel";
		public const string support = "support";
		public const string System = "System";
		public const string total_lane_count = "total_lane_count";
		public const string total_exp = "total_exp";
		public const string track_id = "track_id";
		public const string track_texture = "track_texture";
		public const string trafficSpawn = "traffic_spawn";
		public const string turbo = "turbo";
		public const string type = "type";
		public const string unbeatable = "unbeatable";
		public const string upgrade = "upgrade";
		public const string upgrade_id = "upgrade_id";
		public const string value = "value";
		public const string vehicle = "vehicle";
		public const string word = "word";
		/// <summary>
		/// zero holds the text "0", the same value as _0 further down.
		/// </summary>
		public const string zero = "0";

		public const string human = "human";

		
		/// <summary>
		/// tableStageList has the same value as TablePath.normalStage, so both name one table.
		/// </summary>
		public const string tableStageList = "Table/Server/StageList";
		#endregion
		#endregion

		#region paths
		/// <summary>
		/// uiPrefabFolder ends in a slash, so uiPrefabFolder + PanelID.Shop gives "Prefab/UI/Shop".
		/// </summary>
		public const string uiPrefabFolder = "Prefab/UI/";
		#endregion
		/// <summary>
		/// These upper-case words are plain text. In the values of SUB_NAME, SUB_FIELD and SUB_INIT
		/// a dot stands where their names use an underscore.
		/// </summary>
		public const string ACTION = "ACTION";
		public const string NAME = "NAME";
		public const string FIELD = "FIELD";
		public const string PATH = "PATH";
		public const string INIT = "INIT";
		public const string VALUE = "VALUE";
		public const string EVENT = "EVENT";
		public const string EXEC = "EXEC";
		public const string SUB_NAME = "SUB.NAME";
		public const string SUB_FIELD = "SUB.FIELD";
		public const string SUB_INIT = "SUB.INIT";
		/// <summary>
		/// TAB holds a single tab character and lineCommentStart holds two slashes. _0 through _3
		/// are digit strings, not ints.
		/// </summary>
		public const string TAB = "\t";
		public const string _0 = "0";
		public const string _1 = "1";
		public const string _2 = "2";
		public const string _3 = "3";
		public const string lineCommentStart = "//";
		/// <summary>
		/// none is the lower-case word "none", distinct from both the empty string and null.
		/// </summary>
		public const string none = "none";
	}
}
