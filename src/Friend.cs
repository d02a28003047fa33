/*
 * Drives a race-buddy car that joins the player mid-race; FriendStock holds its speed rules. On
 * start it asks the server for the buddy account numbered by Pref.RaceBuddy, builds the vehicle
 * and driver models asynchronously from the answer, and stays inactive. A CallRaceBuddy event
 * places it next to the player, attaches movement and reaction behaviours and activates it; after
 * friendLifetimeSec GoAway lets it leave. FriendPassCell keeps its track cell current while
 * enabled, GameOver removes its behaviours, and missing data at several steps destroys the object.
 */
using System;
using System.Collections;
using UnityEngine;
using Math = System.Math;

using Evt = EventManager;

using RALNEZO;

namespace RALNEZO
{
[SLua.CustomLuaClass]
public class Friend : DCIngameMonoLate, Evt.IHandler
{
////////////////////////////////////////////////////////////////////////////////
//
// 데이터 멤버
//
////////////////////////////////////////////////////////////////////////////////
	public static Friend Inst;
	private FriendStock mStock;

	Transform tx;
	Transform fxHolder;

	Transform model;
	/// <summary>
	/// Rest pose of the Geometry child, recorded in DcStart; FixedUpdate eases the model back to it
	/// after punch tweens.
	/// </summary>
	Vector3 modelLocalPos;
	Quaternion modelLocalRot;

	IContent iBuddyContent;
    Effect engineSfx;
	GameObject driverSeat;
	/// <summary>
	/// Tween names let StopTween cancel these two punches by name; the hashtables are cleared and
	/// reused on each hit.
	/// </summary>
	string posTween = "punchHUVPos";
	string rotTween = "punchHUVRot";
	Hashtable posTweenHash = new Hashtable();
	Hashtable rotTweenHash = new Hashtable();

	//원격지에서 불러오는 데이터
	AssetRequest assetRequest = AssetRequest.Create();


////////////////////////////////////////////////////////////////////////////////
//
// property
//
////////////////////////////////////////////////////////////////////////////////
	public FriendStock stock { get { return mStock; } }
	public Transform FXHolder { get { return fxHolder; } }
	public IContent buddy{ get { return iBuddyContent; } }
	

////////////////////////////////////////////////////////////////////////////////
//
// 내부사용 method
//
////////////////////////////////////////////////////////////////////////////////
	//=========== UNITY EVENT ================//
	void Awake()
	{
		Inst = this;
		tx = transform;
		// 하위 오브잭트를 참조하여 멤버변수를 초기화 해야 할 경우 여기에서 한다.
		// getcomponent에 대한 최적화가 필요할 경우 위 참조를 [SerializeField]로 선언하는 것으로 해결한다.
		fxHolder = tx.FindChild("FX");
		mStock = GetComponent<FriendStock>();

		Evaluation.ASSERT(mStock);
		Evaluation.ASSERT(fxHolder);

		//event
		UserInfo2Res.Register(this);

		//게임이벤트
		CallRaceBuddy.Register(this);
		// These registrations last for the object's life and are undone in OnDestroy, while
		// FriendPassCell is heard only while enabled.
		GameOver.Register(this);
	}
	//=================
	protected override void DcStart()
	{
		model = transform.Find("Geometry");
		Evaluation.ASSERT(model);
		model.gameObject.AddComponent<JiggleNPC>();
		modelLocalPos = model.transform.localPosition;
		modelLocalRot = model.transform.localRotation;

		rigidbody.centerOfMass = Vector3.forward;

		// A RaceBuddy of 0 destroys the object; otherwise the server answer arrives as
		// UserInfo2Res and leads to CreateGeom.
		if (MonoSingletonUndying<Pref>.Inst.RaceBuddy == 0)
			Release();
		else
		{
			UserInfo2Req req = UserInfo2Req.Instance();
			req.infouserno = MonoSingletonUndying<Pref>.Inst.RaceBuddy;
			RALNEZO.Network.Proxy.Send(req);
		}

		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// Physics may move the car only in the horizontal plane and cannot tip or turn it.
		rigidbody.constraints =
			RigidbodyConstraints.FreezePositionY |
			RigidbodyConstraints.FreezeRotationX |
			RigidbodyConstraints.FreezeRotationY |
			RigidbodyConstraints.FreezeRotationZ;

		FriendPassCell.Register(this);
	}
	void OnDisable()
	{
		StopTween();
        StopEngineSfx();
		FriendPassCell.Unregister(this);
	}
	void OnDestroy()
	{
		UserInfo2Res.Unregister(this);

		//게임이벤트
		CallRaceBuddy.Unregister(this);
		GameOver.Unregister(this);
		mStock = null;
		tx = null;	model = null;	fxHolder = null;	DestroyEngineSfx();
		posTweenHash = null;
		rotTweenHash = null;
		Inst = null;

	}

	void Open()
	{
		PlayerStock player = PlayerStock.Inst;
		Cell cell = player.cell;
		// Without a player cell there is nowhere to place the buddy, so it is destroyed.
		if (null == cell)
		{
			Release();
			return;
		}

		InitEngineSfx();

		Cell cell_o;
		// Position is derived from the player's cell with an offset of 15, the same distance
		// StayWithPlayer is given; the resulting cell goes into the stock and rotation copies the
		// player's.
		Vector3 pos = cell.ParallelMoveInverse(player.transform.position, 15f, out cell_o);
		mStock.cell = cell_o;
		tx.position = pos;
		tx.rotation = player.transform.rotation;

		mStock.Open();

		KeepInsideTrack.Create(gameObject);
		SemiParallelMove.Create(gameObject);
		StayWithPlayer.Create(gameObject, 0f, 15f);

		Reactor reactor =
		Reactor.Create(
			gameObject
		  , Reactor.ReactionType.Attack
		  , Reactor.ReactionType.Avoid
		  , Reactor.ReactionType.Avoid
		  , Reactor.ReactionType.Avoid);

		reactor.shiftSpeed = 4f;

		gameObject.SetActive(true);
            

        PlayEngineSfx();

		// If the mission has already finished by then, GoAway returns without changes.
		Invoke("GoAway", MonoSingletonUndying<Pref>.Inst.interAct.friendLifetimeSec);
	}


////////////////////////////////////////////////////////////////////////////////
//
// main
//
////////////////////////////////////////////////////////////////////////////////
	void FixedUpdate()
	{
		// Runs only while on a cell and before GoAway; each physics step closes 1% of the gap, so
		// a 3-unit offset shrinks to about 1.1 after 100 steps.
		if (null == mStock.cell || mStock.missionFinished)
			return;

		model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, modelLocalPos, 0.01f);
		model.transform.localRotation = Quaternion.Slerp(model.transform.localRotation, modelLocalRot, 0.01f);
	}
	
	public void OnEvent(IEvent iEvent)
	{
		if (iEvent is GameOver)
		{
			DisableAllAction();
		}
		else if (iEvent is FriendPassCell)
		{
			FriendPassCell evt = iEvent as FriendPassCell;

			Cell cell = evt.cell;
			if (null == cell)
			{
				Release();
				return;
			}

			if(cell.index == mStock.cellIndex)
				return;

			mStock.cell = cell;
		}
		else if (iEvent is UserInfo2Res)
		{
			UserInfo2Res evt = iEvent as UserInfo2Res;
			if (0 != evt.errorcode)
			{
				Release();
				return;
			}
			
			
			iBuddyContent = new RALNEZO.Content.Instance.OtherAccount(evt.info);

			CreateGeom();
		}
		else if(iEvent is CallRaceBuddy)
		{
			Open();
		}
	}

	void OnCollisionEnter(Collision col)
	{
		Layers layers = MonoSingletonUndying<Layers>.Inst;

		int layer = col.gameObject.layer;
		if (layer == layers.playerLayer || layer == layers.HUVLayer)
		{
			mStock.InstancBoost();
			StartTween();
		}

		// Sound and hit FX play only for traffic, guard rails and the player, so an HUV hit boosts
		// and punches but shows no effects.
		if (layer != layers.trafficLayer && layer != layers.guardRailLayer && layer != layers.playerLayer)
			return;

		//Sound
		Effect sfx = FXManager.Inst.Create(Define.EffectType.HIT);
		EffectInput input;
		input = new EffectInput();
		input.Init();
		input.owner.Target = transform;
		input.location = Define.Attachement.Coordinate;
		input.managed = false;
		input.followOwner = true;
		// The first contact point places both the sound and the hit FX; the FX is parented to the
		// car so it moves with it.
		input.pos = col.contacts[0].point;
		input.rot = Quaternion.LookRotation(Vector3.up);
		sfx.Open(input);
		sfx.Play();

		//FX
		FX fx = FXFactory.CREATE(Define.FxType.HitVehicle, true, true);
		fx.transform.position = col.contacts[0].point;
		fx.transform.rotation = transform.rotation;
		fx.transform.SetParent(transform);
	}

	private void GoAway()
	{
		if (mStock.missionFinished)
			return;

		// Stops following the player and switches the HUV reaction to Avoid; missionFinished then
		// keeps FriendStock at least 10% faster than the player.
		StayWithPlayer.Disable(gameObject);
		Reactor reactor = Reactor.Get(gameObject);
		Reactor.Reaction reaction = reactor.reaction;
		reaction.huv = Reactor.ReactionType.Avoid;
		reactor.reaction = reaction;

		mStock.missionFinished = true;
	}

	private void DisableAllAction()
	{
		SemiParallelMove.Disable(gameObject);
		StayWithPlayer.Disable(gameObject);
		Reactor.Disable(gameObject);
		KeepInsideTrack.Disable(gameObject);

	}

	void Release()
	{
		GameObject.Destroy(gameObject);
	}
		




	#region Effects
	void InitEngineSfx()
	{
		// The engine effect is created once and reused if the buddy is opened again.
		if (null != engineSfx)
			return;

		EffectInput input;
        input = new EffectInput();
        input.Init();
        input.owner.Target = tx;
        input.location = Define.Attachement.Root;
        input.managed = true;
        input.followOwner = true;
        engineSfx = FXManager.Inst.Create(Define.EffectType.TRAFFIC_ENGINE);
        engineSfx.Open(input);
	}

	void PlayEngineSfx()
	{
		if (null == engineSfx)
			return;

		engineSfx.Play();
    }

	void StopEngineSfx()
	{
		if (null == engineSfx)
			return;
	        
        engineSfx.Stop();
    }

	void DestroyEngineSfx()
	{
		if (null == engineSfx)
			return;

		engineSfx.Stop();
		// The effect is returned to FXManager only while that singleton still exists.
		if (null != FXManager.Inst)
			FXManager.Inst.Release(engineSfx);
		engineSfx = null;
    }

	void StartTween()
	{
		// Stopping first means a new hit restarts both punches.
		StopTween();

		// Punch direction is the x offset from the player scaled to 3: at x=5 with the player at
		// x=2 the model is punched 3 units along +x; equal x gives a zero vector and no position
		// punch.
		Vector3 punchPos = tx.position - Player.Inst.transform.position;
		punchPos.y = 0;
		punchPos.z = 0;
		punchPos.Normalize();
		punchPos *= 3f;
		posTweenHash.Clear();
        posTweenHash.Add(iTweenKey.name, posTween);
        posTweenHash.Add(iTweenKey.amount, punchPos);
        posTweenHash.Add(iTweenKey.islocal, true);
        posTweenHash.Add(iTweenKey.time, 5f);
        iTween.PunchPosition(model.gameObject, posTweenHash);

		rotTweenHash.Clear();
        rotTweenHash.Add(iTweenKey.name, rotTween);
		rotTweenHash.Add(iTweenKey.y, 25f);
        rotTweenHash.Add(iTweenKey.islocal, true);
        rotTweenHash.Add(iTweenKey.time, 3f);
        iTween.PunchRotation(model.gameObject, rotTweenHash);
		
	}

	void StopTween()
	{
		iTween.StopByName(posTween);
        iTween.StopByName(rotTween);
	}
	#endregion

	void CreateGeom()
	{

		RALNEZO.Content.Flyweight.Vehicle fwVehicle = RALNEZO.Content.Flyweight.Vehicle.Extract(iBuddyContent);
		// Content without vehicle data destroys the buddy.
		if (null == fwVehicle)
		{
			Release();
			return;
		}

		string modelFile = fwVehicle.Model;

		string prefabFile = string.Format("Prefab/Vehicle/Player/{0}.prefab", modelFile);
		assetRequest.LoadAsync(ABType.Prefab_Vehicle, prefabFile, OnGeomLoaded);
	}

	public void OnGeomLoaded(ref AssetRequest request)
	{
		UnityEngine.Object obj = request.Asset;
		GameObject instance = GameObject.Instantiate(obj) as GameObject;
		SetGeomBody(instance, obj.name);

		//driver
		RALNEZO.Content.Flyweight.Character fwCharacter = RALNEZO.Content.Flyweight.Character.Extract(iBuddyContent);
		// The driver is looked up only when the content has character data; SetDriver asserts
		// this.
		if (null != fwCharacter)
		{
			transform.Recursive(SetDriver);
		}
		CarVisualSetting.Inst.OnCreation(Define.Car.Friend, gameObject);
	}

	public void SetGeomBody(GameObject geom, string prefName)
	{
		Transform geomBody = transform.Find("Geometry/Body");
		Evaluation.ASSERT(geomBody);

		//3Dmodel
		geom.SetParent(geomBody);
		Utility.SetTriggerColliderRootAccessor(gameObject, geom); 
		stock.UpdateBounds();
		stock.PrefabName = prefName;
		
		//differ geometry from body
		ChangeCarBody evt = ChangeCarBody.Instance();
		// Weak references mean listeners holding the event do not keep the car or its geometry
		// alive.
		evt.gameObjRef = new WeakReference(gameObject);
		evt.geomTxRef = new WeakReference(geomBody.parent);
		evt.Execute();

		AppearBody appear = geom.AddComponent<AppearBody>();
		appear.Root = gameObject;
		appear.Geom = geom.transform;
		appear.PrefabName = prefName;

	}

	void SetDriver(GameObject go)
	{
		// Only objects whose names begin with human become the driver seat.
		if (go.name.IndexOf("human") != 0)
			return;

		RALNEZO.Content.Flyweight.Character fw = RALNEZO.Content.Flyweight.Character.Extract(iBuddyContent);
		Evaluation.ASSERT(null != fw, "[DC] CreateGeom의 콜스텍에서 호출하시오");
		// A null or empty Driver leaves the seat without a model.
		if (fw.Driver != null && fw.Driver != string.Empty)
		{
			driverSeat = go;

			//3Dmodel driver
			const string bundlePath = "Prefab/Vehicle/player_character/";
			string path = bundlePath + fw.Driver;

			AssetRequest.Create().LoadAsync(ABType.Prefab_Vehicle, path + ".prefab", OnDriverLoaded);
		}
	}

	void OnDriverLoaded(ref AssetRequest request)
	{
		Evaluation.ASSERT(null != request.Asset);

		GameObject instance = GameObject.Instantiate(request.Asset) as GameObject;
		instance.SetParent(driverSeat);
		// The driver sits at the seat's origin with the seat's rotation, and the seat reference is
		// then released.
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localRotation = Quaternion.identity;
		driverSeat = null;
	}
}
}
