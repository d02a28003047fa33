/*
 * Sets up the lobby scene's UI root and exposes it through the static Inst until it is destroyed.
 * On Awake it tags itself with the Lobby scene type. On Start it additively loads the pause menu
 * scene, queues a fixed list of panel, BGM and decal prefabs through AppendSimplePanel, and then
 * calls DoLoad for the lobby loading category. CreatePanel instantiates an already loaded prefab
 * from the Loader singleton as a named child of this root.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RALNEZO
{
    public class LobbyUIRoot : DCUIRoot
    {
        public static LobbyUIRoot Inst;

        protected override void _Awake()
        {
            // Inst points at the most recent lobby root to run _Awake.
            Inst = this;

            sceneType = Define.Scene.Lobby;
        }

        void OnDestroy()
        {
            // Cleared so that lookups made after the lobby is torn down find null.
            Inst = null;
        }

        void Start()
        {
            // Loaded additively so the pause menu scene sits alongside the lobby instead of
            // replacing it.
            Application.LoadLevelAdditive("PauseMenuScene");

            // The fourth argument is false for every UI panel and true only for the Garage3D, BGM
            // and DecalRenTex entries.
            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/NEW/00Main/00MainPanel_N", "LobbyMain", false);
            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/NEW/00Top/00TopPanel_N", "TopPanel", false);
            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/NEW/00Top/00_1ChattingPanel_N", "ChattingPanel", false);
            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/NEW/00Top/00_2MessagePanel_N", "MessagePanel", false);
            
            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/FriendPoint/FriendGiftBox", "FriendGiftBox", false);
            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/01Lobby/04Achieve/AchievementPanel", "AchievePanel", false);

            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/02Tutorial/TutorialManager", "TutorialManager", false);
            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/02Tutorial/NPCDialog", "NPCDialog", false);
            
            AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/Garage3D/GarageType2", "Garage3D", true);

            // 나중에 로딩하는.
            if (!BinaryProperty.debugVars.ContainsKey("AsyncLoadPanels"))
            {
                // These six panels are queued only when the AsyncLoadPanels debug key is absent.
                // Under that key, StageUIManager destroys its object on close instead of keeping
                // it hidden.
                AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/NEW/01Garage/GaragePanel_N", "GaragePanel", false);
                AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/NEW/02Shop/ShopPanel_N", "ShopPanel", false);
                AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/NEW/05Rank/RankingPanel_N", "RankingPanel", false);
                AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/01Lobby/06Friend/FriendsPanel", "FriendsPanel", false);
                AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/00_1StagePlay/1StageSelectPanel", "StageSelectPanel", false);
                AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/03_Notice_GM/Notice_GMPanel", "NoticePanel", false);

            }

            if (null == BGMTest.Inst)
            {
                // Queued only when no BGMTest instance exists, so a second BGM prefab is not added
                // while one is already present.
                AppendSimplePanel(ABType.Prefab_BGM, "Prefab/BGM/BGM", "BGM", true);
            }

            AppendSimplePanel(
                ABType.Prefab_Vehicle,
                "Prefab/Vehicle/DecalRenderTex/DecalRenTexRoot",
                "DecalRenTex",
                true);

            // Called after every append, so the list of queued prefabs is complete before loading
            // starts.
            DoLoad(Loading.Cat.Lobby);
        }

        public GameObject CreatePanel(ABType abType, string path, string name)
        {
            // The asset must already be loaded under this type and path; the assert checks that a
            // GameObject came back.
            GameObject loadedOne = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(abType, path);
            Evaluation.ASSERT(loadedOne);
            // NGUITools.AddChild instantiates the prefab under this root. The rename lets the
            // panel be found by the given name rather than the clone name.
            GameObject panelOne = NGUITools.AddChild(gameObject, loadedOne);
            panelOne.name = name;
            return panelOne;
        }
    }
}
