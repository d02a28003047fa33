/*
 * Test harness, marked obsolete, that waits for ABManager.INST and its TEST flag, creates every
 * content table loader, then starts lobby loading. Start runs as a coroutine and polls once per
 * frame. The Loading event calls back OnSceleLoadComplete. On the Finished0 step, that callback
 * issues seven async shop and garage UI prefab requests. Each request's OnPrefabLoaded callback
 * attaches the loaded prefab as a child of this object.
 */
using UnityEngine;
using System.Collections;
using System;

[Obsolete("Deprecated")]
public class abtest : MonoBehaviour
{
    /// <summary>
    /// Set to this object's transform when Start begins; null until then.
    /// </summary>
    public static Transform ROOT;

    void Awake()
    {
        RALNEZO.Dev.Log.Normal("??");
    }

	/// <summary>
	/// Returning IEnumerator makes Unity run Start as a coroutine, so the waits below span frames.
	/// </summary>
	IEnumerator Start()
    {
        ROOT = this.transform;

        // Each yield return null resumes on the next frame; this loop ends once ABManager.INST
        // exists, and the next one then waits for its TEST flag.
        while (null == RALNEZO.ABManager.INST)
            yield return null;

        while (false == RALNEZO.ABManager.INST.TEST)
            yield return null;

        // Every table loader type is created here, in one frame, before the Loading event below is
        // raised.
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.MainMissionPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.DailyMissionPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.PacketErrorPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.CharacterUpgradePool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.CharacterPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.LevelCapPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.HUVPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.ItemPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.Making>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.OptionPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.QuestPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.RandomBoxPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.NormalStagePool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.EventStagePool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.ShopPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.TrackPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.TrafficPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.VehicleUpgradePool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.VehiclePool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.NormalNationPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.EventNationPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.BuildingGroupPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.HUVGroupPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.AchievePool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.OpeningPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.TutorialPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.ScenarioPool>.CREATE();
        //Item Attrib 
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.ItemAttrib.BoosterPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.ItemAttrib.LightPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.ItemAttrib.DecalPool>.CREATE();
        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.ItemAttrib.PaintPool>.CREATE();

        RALNEZO.Content.Flyweight.TableLoaderSingle<RALNEZO.Content.Flyweight.LocalizePool>.CREATE();

        // Requests the lobby DoStart step with a progress bar, no loader and a count of 0;
        // OnSceleLoadComplete is the callback that receives a Step.
        RALNEZO.Loading evt = RALNEZO.Loading.Instance();
        evt.cat = RALNEZO.Loading.Cat.Lobby;
        evt.step = RALNEZO.Loading.Step.DoStart;
        evt.count = 0;
        evt.loader = null;
        evt.onComplete = OnSceleLoadComplete;
        evt.progressBar = true;
        evt.Execute();
    }

    void OnSceleLoadComplete(RALNEZO.Loading.Step step)
    {
        // Only Finished0 continues; any other step passed here is ignored.
        if (RALNEZO.Loading.Step.Finished0 != step)
            return;

        // Each panel gets its own AssetRequest, and all seven share the OnPrefabLoaded callback,
        // which handles one asset per call.
        RALNEZO.AssetRequest.Create().LoadAsync(RALNEZO.ABType.Prefab_UI, "Prefab/UI/01Lobby/02Shop/ItemsPanel.prefab", this.OnPrefabLoaded);
        RALNEZO.AssetRequest.Create().LoadAsync(RALNEZO.ABType.Prefab_UI, "Prefab/UI/01Lobby/02Shop/CharacterPanel.prefab", this.OnPrefabLoaded);
        RALNEZO.AssetRequest.Create().LoadAsync(RALNEZO.ABType.Prefab_UI, "Prefab/UI/01Lobby/02Shop/DecorationPanel.prefab", this.OnPrefabLoaded);
        RALNEZO.AssetRequest.Create().LoadAsync(RALNEZO.ABType.Prefab_UI, "Prefab/UI/01Lobby/02Shop/GachaPanel.prefab", this.OnPrefabLoaded);
        RALNEZO.AssetRequest.Create().LoadAsync(RALNEZO.ABType.Prefab_UI, "Prefab/UI/01Lobby/02Shop/CashchargePanel.prefab", this.OnPrefabLoaded);
        RALNEZO.AssetRequest.Create().LoadAsync(RALNEZO.ABType.Prefab_UI, "Prefab/UI/01Lobby/01Garage/GarageMycarPanel.prefab", this.OnPrefabLoaded);
        RALNEZO.AssetRequest.Create().LoadAsync(RALNEZO.ABType.Prefab_UI, "Prefab/UI/01Lobby/01Garage/GarageMycharacterPanel.prefab", this.OnPrefabLoaded);

        // Logged right after the seven requests are issued.
        RALNEZO.Dev.Log.Normal("FIN");
    }

    /// <summary>
    /// Yields once, so it ends on the next frame.
    /// </summary>
    IEnumerator Wait()
    {
        yield return null;
    }

    void LoadPrefabs()
    {
    }

    /// <summary>
    /// Instantiates only GameObject assets that carry an Effect component; renaming removes the
    /// "(Clone)" suffix Unity adds to instantiated copies.
    /// </summary>
    void OnLoadEachPrefab(ref RALNEZO.AssetRequest request)
    {
        GameObject go = request.Asset as GameObject;
        if (null == go)
            return;

        RALNEZO.Dev.Log.Normal("Complete : " + go.name);

        if (null == go.GetComponent<RALNEZO.Effect>())
            return;

        GameObject instance = GameObject.Instantiate(go) as GameObject;
        instance.name = go.name;

        RALNEZO.Effect ef = instance.GetComponent<RALNEZO.Effect>();
    }

    void OnPrefabLoaded(ref RALNEZO.AssetRequest request)
    {
        // Requests that return no asset are ignored.
        if (null == request.Asset)
            return;

        GameObject go = request.Asset as GameObject;

        RALNEZO.Dev.Log.Normal("Complete : " + go.name);

        // NGUITools.AddChild instantiates the prefab under this object, and the "(TEST)" suffix
        // marks the copy.
        GameObject instance = NGUITools.AddChild(this.gameObject, go);
        instance.name = instance.name + "(TEST)";
    }

    void Update()
    {
    }
}
