/*
 * Boots the game. It caches and logs device info and forces player settings over the inspector
 * values. It then fills GameStartingInfo and picks a quality level, and waits for BinaryProperty
 * to be ready. After that it creates the global singletons and table loaders, and waits for the
 * license check. Last, it starts the state machine in the asset-bundle, online or offline entry
 * state. Every later state depends on the singletons created here, so they are created before any
 * IFSM.ChangeTo call.
 */
using UnityEngine;
using RALNEZO.Content.Flyweight;
using ItemAttrib = RALNEZO.Content.Flyweight.ItemAttrib;
using RALNEZO;
using Zenbeto.Network;
using RALNEZO.Network;
using RALNEZO.Android;
using RALNEZO.Content.Instance;

namespace RALNEZO
{
    public class Launcher : MonoBehaviour
    {
        /// <summary>
        /// InitAsPlayer overwrites these inspector values (except disableTutorial) at the start of
        /// Start, so the values set here do not reach GameStartingInfo.
        /// </summary>
        public bool useAssetBundle;
        public bool onlineMode = true;
        public bool clearAccount;
        private bool legacyLogin;
        public bool disableTutorial;
        public int vehicleLevel = 1;
        public int characterLevel = 1;

        private void Awake()
        {
            // Runs in Awake, before the Start coroutine begins.
            ABManager.TraceFontTexture();
        }

        // for MonoSingletons are created and destroyed at this point
        System.Collections.IEnumerator Start()
        {
            DeviceInfo.Cache();
            DeviceInfo.Log();

            // Must come before GameStartingInfo is filled, because it rewrites the fields copied
            // just below.
            InitAsPlayer();

            GameStartingInfo.useAssetBundle = useAssetBundle;
            GameStartingInfo.onlineMode = onlineMode;
            GameStartingInfo.clearAccount = clearAccount;
            GameStartingInfo.disableTutorial = legacyLogin;
            GameStartingInfo.vehicleLevel = vehicleLevel;
            GameStartingInfo.characterLevel = characterLevel;

            // High is the default. Under 256 MB VRAM it drops to Low: for example, 128 gives Low
            // and 256 keeps High. A saved "LOW" preference also forces Low, but no saved value can
            // raise a low-VRAM device back to High.
            GameStartingInfo.quality = Define.Quality.High;
            if (DeviceInfo.graphic.VRAM < 256)
            {
                Dev.Log.Warning("Game quality being Forced to LOW cause VRAM size.");
                GameStartingInfo.quality = Define.Quality.Low;
            }

            var quality = PlayerPrefs.GetString("GameQuality");
            if ("LOW" == quality)
                GameStartingInfo.quality = Define.Quality.Low;

            // CreateSingletones reads BinaryProperty.useInGameLog, so this wait must finish before
            // it runs.
            MonoSingletonUndyingPassive<BinaryProperty>.CREATE();
            while (false == BinaryProperty.isReady)
                yield return null;

            CreateSingletones();

            // There is no timeout: while licensed stays false, the coroutine keeps yielding and no
            // state is ever entered.
            GoogleLicenseChecker.Inst.Check();
            while (false == GoogleLicenseChecker.Inst.licensed)
                yield return null;

            if (DevSetup.Inst.packetAlarms.Count > 0)
            {
                GameObject go = new GameObject("PacketAlarm");
                go.AddComponent<PacketAlarm>();
            }

            // Because InitAsPlayer has just set useAssetBundle, this branch is the one taken in
            // this code. LoadABScene then leads on to StartNet.
            if (useAssetBundle)
            {
                IFSM.ChangeTo(FSM.LoadABScene.Inst);
                yield break;
            }
            else if (onlineMode)
            {
                IFSM.ChangeTo(FSM.StartNet.Inst);
                yield break;
            }
            else
            {
                // Offline start: OpenFirstGameScene sees onlineMode false and goes to IdleState
                // without any login.
                IFSM.ChangeTo(FSM.OpenFirstGameScene.Inst);
                yield break;
            }
        }

        /// <summary>
        /// Editor-style setup. With clearAccount set, it wipes all PlayerPrefs and then writes the
        /// DEV nickname prefix back. It also stores the disableTutorial flag as 1 or 0.
        /// </summary>
        void InitAsUnityEditor()
        {
            legacyLogin = true;

            if (clearAccount)
            {
                PlayerPrefs.DeleteAll();
                PlayerPrefs.SetString("DevNicPrefix", "DEV");
            }

            PlayerPrefs.SetInt("DisableTutorial", disableTutorial ? 1 : 0);
        }

        /// <summary>
        /// Fixes the player-build settings: asset bundles and online mode on, account clearing and
        /// legacy login off, and both levels at 1. It also removes the developer nickname prefix
        /// and turns the tutorial-disable preference off.
        /// </summary>
        void InitAsPlayer()
        {
            useAssetBundle = true;
            onlineMode = true;
            clearAccount = false;
            legacyLogin = false;
            vehicleLevel = 1;
            characterLevel = 1;

            PlayerPrefs.DeleteKey("DevNicPrefix");
            PlayerPrefs.SetInt("DisableTutorial", 0);
        }

        void CreateSingletones()
        {
            // The in-game log is created only when BinaryProperty enables it, which is why this
            // runs after BinaryProperty is ready.
            if (BinaryProperty.useInGameLog)
                MonoSingletonUndyingPassive<InGameLog>.CREATE();
            MonoSingletonUndyingPassive<Timer>.CREATE();
            MonoSingletonUndying<Loader>.INST();
            MonoSingletonUndying<Pref>.INST();
            Singleton<Chatting>.INST();

            // LoadingCon is created here. LoadABScene, OpenLoginUI and SendUserInfoPacket later
            // use LoadingCon.Inst for loading and for the table-load state.
            LoadingCon.CREATE();
            MonoSingletonUndyingPassive<FacebookHelper>.CREATE();

            MonoSingletonUndyingPassive<SoundManager>.CREATE();
            MonoSingletonUndyingPassive<ScenePrefabLoader>.CREATE();
            MonoSingletonUndyingPassive<PopupPrefabLoader>.CREATE();

            AndroidManager.CREATE();

            TableLoaderSingle<MainMissionPool>.CREATE();
            TableLoaderSingle<DailyMissionPool>.CREATE();
            TableLoaderSingle<PacketErrorPool>.CREATE();
            TableLoaderSingle<CharacterUpgradePool>.CREATE();
            TableLoaderSingle<CharacterPool>.CREATE();
            TableLoaderSingle<LevelCapPool>.CREATE();
            TableLoaderSingle<HUVPool>.CREATE();
            TableLoaderSingle<ItemPool>.CREATE();
            TableLoaderSingle<Making>.CREATE();
            TableLoaderSingle<OptionPool>.CREATE();
            TableLoaderSingle<QuestPool>.CREATE();
            TableLoaderSingle<RandomBoxPool>.CREATE();
            TableLoaderSingle<NormalStagePool>.CREATE();
            TableLoaderSingle<EventStagePool>.CREATE();
            TableLoaderSingle<ShopPool>.CREATE();
            TableLoaderSingle<TrackPool>.CREATE();
            TableLoaderSingle<TrafficPool>.CREATE();
            TableLoaderSingle<VehicleUpgradePool>.CREATE();
            TableLoaderSingle<VehiclePool>.CREATE();
            TableLoaderSingle<LoadingTipPool>.CREATE();
            TableLoaderSingle<NormalNationPool>.CREATE();
            TableLoaderSingle<EventNationPool>.CREATE();
            TableLoaderSingle<BuildingGroupPool>.CREATE();
            TableLoaderSingle<HUVGroupPool>.CREATE();
            TableLoaderSingle<AchievePool>.CREATE();
            TableLoaderSingle<OpeningPool>.CREATE();
            TableLoaderSingle<TutorialPool>.CREATE();
            TableLoaderSingle<ScenarioPool>.CREATE();
            TableLoaderSingle<ItemAttrib.BoosterPool>.CREATE();
            TableLoaderSingle<ItemAttrib.LightPool>.CREATE();
            TableLoaderSingle<ItemAttrib.DecalPool>.CREATE();
            TableLoaderSingle<ItemAttrib.PaintPool>.CREATE();
            TableLoaderSingle<SlangFilterPool>.CREATE();
            TableLoaderSingle<NickFilterPool>.CREATE();
            TableLoaderSingle<LocalizePool>.CREATE();

            // A MyAccount is created only when none exists, so SendUCBLoginPacket and
            // SendUCBNicknamePacket can write to MyAccount.Inst.stock.
            if (MyAccount.Inst == null)
                new MyAccount();
        }
    }
}
