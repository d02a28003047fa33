/*
 * Spawns and recycles road pickups: item boxes that grant a random item, and coins. On
 * PlayerMoved, RandomBoxManager deploys a batch ahead of the player whenever total travel passes
 * each kind's threshold, and it parents each object under a cell. On PreCellDeallocation it moves
 * that cell's pickups back to per-kind recycle bins. Each pickup runs its updator every
 * FixedUpdate. Idle waits for the Magnetic ability and a nearby player, then switches to
 * MoveToPlayer. Touching the player layer plays effects, applies the pickup and releases it.
 */
using System;

using Define = RALNEZO.Define;

using UnityEngine;
using RALNEZO;
using RALNEZO.Content.Flyweight;

public class CoinBox : MonoBehaviour
{
	public long cellIndex;
	
	/// <summary>
	/// The current per-step behaviour: it starts as Idle, switches once to MoveToPlayer, and Open
	/// sets it back to Idle.
	/// </summary>
	System.Action updator;

	/// <summary>
	/// Fraction of the remaining gap covered per step, growing from 0 up to 1.
	/// </summary>
	float speed = 0f;
	
	void Awake()
	{
		updator = Idle;
	}

	void FixedUpdate()
	{
		updator();
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Filtering for player.
		if (col.gameObject.layer != MonoSingletonUndying<Layers>.Inst.playerLayer)
			return;
		
		// The effects and the ability use the box while it is still active; Release then hides it
		// and parents it under the coin recycle bin.
		PlayEffect();
		ExecuteAbility(col);

		RandomBoxManager.Inst.Release(this);
	}
	
	/// <summary>
	/// Static, so the pool lookup runs only on the first Open across all coin boxes.
	/// </summary>
	public static RALNEZO.Content.Flyweight.RandomBox boxFly = null;
	
	public bool effectOnPlayer = true;
	/// <summary>
	/// Runs each time the manager places the box; resetting to Idle stops a reused box from still
	/// homing toward the player.
	/// </summary>
	public void Open(long _cellIndex)
	{
		cellIndex = _cellIndex;
		updator = Idle;

		if(boxFly == null)
		{
			RALNEZO.Content.Flyweight.RandomBox.POOL.Get("rb_itembox", out boxFly);
		}
	}
	
	void ExecuteAbility(Collider col)
	{
		// The command receives this coin's GameObject before Execute runs.
		PlayerTouchCoinBox exe = PlayerTouchCoinBox.Instance();
		exe.coin = gameObject;
		exe.Execute();
	}
	
	void PlayEffect()
	{
		var flame = FXFactory.CREATE(Define.FxType.CoinDestroy, true, true);
		if (null != flame)
		{
			flame.gameObject.transform.position = transform.position;
			
			// When set, the destroy effect is parented to the player's FX holder and moves with
			// it.
			if (effectOnPlayer)
				flame.gameObject.SetParent(PlayerGeometryFXHolder.Inst.gameObject);
		}
		
		var fx = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.COIN_GET);
		EffectInput input = new EffectInput();
		input.Init();
		input.owner.Target = PlayerGeometryFXHolder.Inst.transform;
		input.location = Define.Attachement.Coordinate;
		input.managed = false;
		input.followOwner = true;
		input.pos = transform.position;
		input.rot = Quaternion.LookRotation(Vector3.up);
		fx.Open(input);
		fx.Play();
	}
	
	void Idle()
	{
		// Nothing happens without a player or while the Magnetic ability is absent.
		if (null == Player.Inst)
			return;
		
		if (false == PlayerAbilityWrapper.IsExist(RALNEZO.Ability.Type.Magnetic))
			return;
		
		Vector3 pp = Player.Inst.transform.position;
		// Squared distances avoid a square root. With coinToPlayerDist 15, pulling starts when the
		// squared distance drops below 225.
		float dist = (pp - transform.position).sqrMagnitude;
		
		float p = Mathf.Pow(MonoSingletonUndying<Pref>.Inst.interAct.coinToPlayerDist, 2f);
		if (dist < p)
		{
			updator = MoveToPlayer;
			// Acceleration restarts from zero each time the pull begins.
			speed = 0.0f;
		}
	}
	
	void MoveToPlayer()
	{
		Vector3 pp = Player.Inst.transform.position;
		Vector3 dir = pp - transform.position;
		
		// Speed grows by cointSpeedFactor per step and is capped at 1. At 1 the whole gap is
		// covered, so the box lands on the player position.
		speed += MonoSingletonUndying<Pref>.Inst.interAct.cointSpeedFactor;
		if (1.0f < speed)
			speed = 1.0f;
		
		// Scaling the full gap gives an easing approach; at speed 0.05 a 10-unit gap shrinks by
		// 0.5.
		dir *= speed;
		
		transform.position += dir;
	}
}

/// <summary>
/// Item box: it has the same magnet movement as CoinBox, but on touch it grants a random item
/// instead of running the coin command.
/// </summary>
public class RandomBox : MonoBehaviour
{
	public long cellIndex;
	
	System.Action updator;

	float speed = 0f;
	
	void Awake()
	{
		updator = Idle;
	}

	void FixedUpdate()
	{
		updator();
	}
	
	public void OnTriggerEnter(Collider col)
	{
		// Filtering for player.
		if (col.gameObject.layer != MonoSingletonUndying<Layers>.Inst.playerLayer)
			return;

		PlayEffect();
		ExecuteAbility();

		RandomBoxManager.Inst.Release(this);
	}
	
	/// <summary>
	/// Item table shared by all item boxes, fetched from the pool on the first Open; ExecuteAbility
	/// does nothing while it is null.
	/// </summary>
	public static RALNEZO.Content.Flyweight.RandomBox boxFly = null;
	
	public bool effectOnPlayer = true;
	public void Open(long _cellIndex)
	{
		cellIndex = _cellIndex;
		updator = Idle;

		if(boxFly == null)
		{
			RALNEZO.Content.Flyweight.RandomBox.POOL.Get("rb_itembox", out boxFly);
		}
	}
	
	void ExecuteAbility()
	{
		if (null == RandomBox.boxFly)
			return;
		
		// Dice picks an entry. A result that is not an Item gives no reward, but OnTriggerEnter
		// still releases the box.
		var item = (RandomBox.boxFly.Dice() as Item);
		if (null == item)
			return;
		
		// The item is added through the player's FX holder object.
		PlayerAbilityWrapper.Add(item, PlayerGeometryFXHolder.Inst.gameObject);
	}
	
	void PlayEffect()
	{
		var flame = FXFactory.CREATE(Define.FxType.RandomBoxDestroy, true, true);
		if (null != flame)
		{
			flame.gameObject.transform.position = transform.position;
			
			if (effectOnPlayer)
				flame.gameObject.SetParent(PlayerGeometryFXHolder.Inst.gameObject);
		}
		
		var fx = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.ITEMBOX_GET);
		EffectInput input = new EffectInput();
		input.Init();
		input.owner.Target = PlayerGeometryFXHolder.Inst.transform;
		input.location = Define.Attachement.Coordinate;
		input.managed = false;
		input.followOwner = true;
		input.pos = transform.position;
		input.rot = Quaternion.LookRotation(Vector3.up);
		fx.Open(input);
		fx.Play();
	}
	
	void Idle()
	{
		if (null == Player.Inst)
			return;
		
		if (false == PlayerAbilityWrapper.IsExist(RALNEZO.Ability.Type.Magnetic))
			return;
		
		Vector3 pp = Player.Inst.transform.position;
		float dist = (pp - transform.position).sqrMagnitude;
		
		float p = Mathf.Pow(MonoSingletonUndying<Pref>.Inst.interAct.coinToPlayerDist, 2f);
		if (dist < p)
		{
			updator = MoveToPlayer;
			speed = 0.0f;
		}
	}
	
	void MoveToPlayer()
	{
		Vector3 pp = Player.Inst.transform.position;
		Vector3 dir = pp - transform.position;
		
		speed += MonoSingletonUndying<Pref>.Inst.interAct.cointSpeedFactor;
		if (1.0f < speed)
			speed = 1.0f;
		
		dir *= speed;
		
		transform.position += dir;
	}
}

public class RandomBoxManager : MonoBehaviour, EventManager.IHandler
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. The pickups release through it, so the last manager
	/// to run Awake receives every Release.
	/// </summary>
	public static RandomBoxManager Inst;
	
	/// <summary>
	/// Spawn settings and pool for one pickup kind. Being a struct, it is edited in place through
	/// the randBox and coinBox fields.
	/// </summary>
	public struct Box
	{
		public GameObject prefab;
		public Transform recycleBin;
		
		public float interval;
		public float deployDist;
		/// <summary>
		/// Travel distance, compared with PlayerMoved.totalMoved, at which the next batch spawns.
		/// </summary>
		public double nextAt;
		
		/// <summary>
		/// Objects per batch, spaced repeatDist apart along the track.
		/// </summary>
		public int repeat;
		public float repeatDist;
	}
	
	public Box randBox = new Box();
	public Box coinBox = new Box();
	
	void Awake()
	{
		Inst = this;

		randBox.prefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_Object, "Prefab/Object/RandomBox/RandomBox.prefab");
		randBox.recycleBin = transform.Find("RecycleBinRandBox");
		randBox.interval = 800f;
		randBox.deployDist = 80f;
		// The first batch waits one full interval: 800 units for item boxes and 300 units for
		// coins.
		randBox.nextAt = randBox.interval;
		randBox.repeat = 1;
		randBox.repeatDist = 0f;

		coinBox.prefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_Object, "Prefab/Object/RandomBox/Coin.prefab");
		coinBox.recycleBin = transform.Find("RecycleBinCoinBox");
		coinBox.interval = 300f;
		coinBox.deployDist = 80f;
		coinBox.nextAt = coinBox.interval;
		// A coin batch is a line of 15 coins spaced 10 units apart, spanning 140 units.
		coinBox.repeat = 15;
		coinBox.repeatDist = 10f;

		// The deploy and release code calls GetComponent on these prefabs, and Capture reparents
		// from these bins, without further checks.
		Evaluation.ASSERT(randBox.prefab);
		Evaluation.ASSERT(randBox.prefab.GetComponent<Rigidbody>());
		Evaluation.ASSERT(randBox.prefab.GetComponent<RandomBox>());
		Evaluation.ASSERT(randBox.recycleBin);

		Evaluation.ASSERT(coinBox.prefab);
		Evaluation.ASSERT(coinBox.recycleBin);
		Evaluation.ASSERT(coinBox.prefab.GetComponent<Rigidbody>());
		Evaluation.ASSERT(coinBox.prefab.GetComponent<CoinBox>());
	}
	
	void Start()
	{
		// Registered in Start, after Awake has filled both settings.
		PreCellDeallocation.Register(this);
		PlayerMoved.Register(this);
	}
	
	void OnDestroy()
	{
		if (null != randBox.prefab)
		{
		}

		if (null != coinBox.prefab)
		{
		}

		// Unregistering keeps the event lists from holding this destroyed manager.
		PreCellDeallocation.Unregister(this);
		PlayerMoved.Unregister(this);

		Inst = null;
	}
	
	public void OnEvent (IEvent iEvent)
	{
		if (iEvent is PreCellDeallocation)
		{
			var preCellDealloc = iEvent as PreCellDeallocation;
			var holder = preCellDealloc.cell.randomboxHolder;
			
			// Each Release moves the child out of the holder, so the loop keeps taking index 0
			// until the holder is empty. Only one of the two calls finds its component.
			while (0 != holder.childCount)
			{
				var go = holder.GetChild(0).gameObject;
				
				Release(go.GetComponent<RandomBox>());
				Release(go.GetComponent<CoinBox>());
			}
		}
		else if (iEvent is PlayerMoved)
		{
			var playerMoved = iEvent as PlayerMoved;
			
			// The next threshold is counted from the current distance, not the old one, so a big
			// jump spawns one batch: passing 800 at 815 sets 1615.
			if (randBox.nextAt < playerMoved.totalMoved)
			{
				DeployRandBox();
				randBox.nextAt = playerMoved.totalMoved + randBox.interval;
			}

			if (coinBox.nextAt < playerMoved.totalMoved)
			{
				DeployCoinBox();
				coinBox.nextAt = playerMoved.totalMoved + coinBox.interval;
			}
		}
	}
	
	public void DeployRandBox()
	{
		if (false == MonoSingletonUndying<Pref>.Inst.debug.enableRandomBox)
			return;
		
		Cell makingCell = null;
		Vector3 playerPos = PlayerStock.Inst.transform.position;
		// ParallelMove returns a point deployDist ahead and the cell containing it; a null cell
		// ends the batch.
		Vector3 spawnPos = PlayerStock.Inst.cell.ParallelMove(playerPos, randBox.deployDist, out makingCell);

		for (int i = 0; i < randBox.repeat; ++i)
		{
			if (null == makingCell)
				return;

			GameObject go = CaptureRandBox();
			if (null == go)
				return;
				
			go.transform.position = spawnPos;
			go.transform.rotation = Quaternion.identity;
			
			RandomBox rb = go.GetComponent<RandomBox>();
			rb.Open(makingCell.index);

			go.SetParent(makingCell.randomboxHolder);
			
			// Later item boxes step from the player's cell, while the coin loop steps from the
			// cell of the last placement.
			spawnPos = PlayerStock.Inst.cell.ParallelMove(spawnPos, randBox.repeatDist, out makingCell);
		}
	}

	public void DeployCoinBox()
	{
		if (false == MonoSingletonUndying<Pref>.Inst.debug.enableRandomBox)
			return;
		
		Cell makingCell = null;
		Vector3 playerPos = PlayerStock.Inst.transform.position;
		Vector3 spawnPos = PlayerStock.Inst.cell.ParallelMove(playerPos, coinBox.deployDist, out makingCell);

		// The snap to a random lane centre happens once, before the loop; later coins are offset
		// from that point by ParallelMove.
		spawnPos = Utility.CalcRandomLaneCenter(makingCell, spawnPos);

		for (int i = 0; i < coinBox.repeat; ++i)
		{
			if (null == makingCell)
				return;

			GameObject go = CaptureCoinBox();
			if (null == go)
				return;
				
			go.transform.position = spawnPos;
			go.transform.rotation = Quaternion.identity;
			
			CoinBox cb = go.GetComponent<CoinBox>();
			cb.Open(makingCell.index);

			// Parenting under the cell's holder is what lets PreCellDeallocation reclaim the
			// pickup with its cell.
			go.SetParent(makingCell.randomboxHolder);
				
			spawnPos = makingCell.ParallelMove(spawnPos, coinBox.repeatDist, out makingCell);
		}
	}

	GameObject CaptureRandBox() {
		GameObject go = null;
		
		// Reuses the first parked object, or instantiates a new one if the bin is empty. It stays
		// under the bin until the caller reparents it.
		if (0 != randBox.recycleBin.childCount)
			go = randBox.recycleBin.GetChild(0).gameObject;
		else
			go = MonoBehaviour.Instantiate(randBox.prefab) as GameObject;

		go.SetActive(true);
		return go;
	}

	GameObject CaptureCoinBox() {
		GameObject go = null;
		
		if (0 != coinBox.recycleBin.childCount)
			go = coinBox.recycleBin.GetChild(0).gameObject;
		else
			go = MonoBehaviour.Instantiate(coinBox.prefab) as GameObject;

		go.SetActive(true);
		return go;
	}

	public void Release(RandomBox box) {
		if (null == box)
			return;
		
		// Deactivating stops FixedUpdate and trigger callbacks while parked; the bin's children
		// are what Capture reuses.
		box.gameObject.SetActive(false);
		box.gameObject.SetParent(randBox.recycleBin);
	}

	public void Release(CoinBox box) {
		if (null == box)
			return;
		
		box.gameObject.SetActive(false);
		box.gameObject.SetParent(coinBox.recycleBin);
	}
}
