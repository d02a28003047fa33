using System.Collections;
using UnityEngine;

namespace RALNEZO
{
[RequireComponent(typeof(UIRoot))]
public class IngameUIRoot : DCUIRoot, EventManager.IHandler
{
	/// <summary>
	/// Only valid while the in-game scene is loaded; cleared on destroy.
	/// </summary>
	public static IngameUIRoot Inst;
	private UIRoot uiRoot;
	
	public int manualWidth = 1280;
	public float maxAcceptAspectRatio = 0.625f; // ipad 1024 width on landscape x 640 (target 768), 5:8
	
    protected override void _Awake()
	{
		Inst = this;
		sceneType = Define.Scene.Ingame;
		
		CinematicCamActions.Register(this);
	}
	
	void OnDestroy()
	{
		CinematicCamActions.Unregister(this);
		
		Inst = null;
	}
    	
	public void OnEvent(IEvent iEvent)
	{
		if(iEvent as CinematicCamActions != null)
		{
			CinematicCamActions cca = iEvent as CinematicCamActions;
			if(cca.action == Define.CinematicAction.Play)
			{
				// The whole in-game UI hides during cinematic camera shots.
				gameObject.SetActive(false);
			}
			else if(cca.action == Define.CinematicAction.End)
			{
				gameObject.SetActive(true);
			}
		}
	}

    void OnApplicationPause(bool paused) 
	{
		// it should be a must to pause the game and turn off the pause control buttons.
		if(false == paused) return;
		
		{   
			PauseGame pg = PauseGame.Instance();
			pg.pauseType = Define.PauseAction.Open;
			// Marked not manual, as the system raised it and not a button.
			pg.manual = false;
			pg.pause = true;
			pg.Execute();
	    }
    }

	void Start() 
	{
		// The pause menu lives in its own scene added on top, not replacing this one.
		Application.LoadLevelAdditive("PauseMenuScene");

		uiRoot = GetComponent<UIRoot>();

		// kidding 1/2
		AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/00InGamePlay/IngamePanel", "IngameUI");

		// kidding 2/2
		AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/00InGamePlay/GameResultPanel", "GameResult");

        // bgm
        if(null == BGMTest.Inst)
        {
            AppendSimplePanel(ABType.Prefab_BGM, "Prefab/BGM/BGM", "BGM", true);
        }

		// tutorials for first play
		AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/02Tutorial/TutorialManager", "TutorialManager");
		AppendSimplePanel(ABType.Prefab_UI, "Prefab/UI/02Tutorial/NPCDialog", "NPCDialog");
		
		// decals for car (dayone), ..hotfix release 꺼짐 현상. 
        AppendSimplePanel(ABType.Prefab_Vehicle, "Prefab/Vehicle/DecalRenderTex/DecalRenTexRoot", "DecalRenTex", true);

		// Starts loading after every panel is queued.
		DoLoad(Loading.Cat.Ingame);
		
		// quality setting
		QualitySettings.SetQualityLevel(3); // the fastest.		

		StartCoroutine(StartRace());
	}

	// A frame after the race has loaded, when the cars have registered for EngineStart (DcStart): the intro's end
	// (its cinematic shots are not in the tree), which starts the tutorial or the stage's story, then the engine.
	IEnumerator StartRace()
	{
		while(!Utility.IsIngameReadyLate())
		{
			yield return null;
		}

		CinematicCamActions cca = Singleton<SimplePool<CinematicCamActions>>.Inst.Create();
		cca.action = Define.CinematicAction.End;
		cca.Execute();

		Singleton<SimplePool<EngineStart>>.Inst.Create().Execute();
	}

	void OnEnable()
	{
	}
	

	// not only pixel rate is dedicate to decide the element size.
	// also the layout of the screen can be adjusted every time, hence.
	// it should consider whether they can be differentiated by theirselves.
	private void UpdateHeight()
	{
		// screenheight_ipad_landscape = (586 * 768) / 1024
		
		// 1024, 768, 0.75
		// 1962, 1100, 0.56
		// 1280, 736, 0.575
		// 2048, 1080, 0.527
		// 2340, 1080, 0.46
		// 2732, 1536, 0.5625
		float ar = (float)Screen.height / (float)Screen.width;
		
		// Screen.width * (height / width) is just Screen.height, bar float rounding: 1280x736
		// gives 736.
		int height = (int)((float)Screen.width * ar);
		
		// do it.
		if(uiRoot.manualHeight != height)
		{
			uiRoot.manualHeight = height;
		}
	}
}
}
