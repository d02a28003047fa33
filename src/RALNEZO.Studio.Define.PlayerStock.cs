/*
 * Drives the player's car: it computes speed from ability stats, pedal, boost, fuel, drag and
 * braking, tracks steering, drift and boost state from events, and builds and decorates the car
 * body. DcStart registers seven event types, creates the geometry from the account's vehicle,
 * applies decorations and sets the first checkpoint. _OnDestroy unregisters the same seven events
 * and clears the static Inst that SpeedMeter and Wheel read. UpdateSpeed raises SpeedChanged
 * events and stores speedDelta, which RotateController uses for pitch.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Ability;
using RALNEZO.Content;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Flyweight.ItemAttrib;

namespace RALNEZO
{
	public class PlayerStock : CarStock,
							   EventManager.IHandler
	{
		/// <summary>
		/// Last steering choice from OnUserInput; Wheel reads it through SteerInput to pick 0 or
		/// ±maxSteer each physics step.
		/// </summary>
		protected Define.UserInput steerInput = Define.UserInput.Straight;
		
		int mCurComboCount;
		float            mCurBooster;
		
		double mTotalMoved;
		float  mLocalWheelDir;
		
		float mCurMainFuel;
		float mMaxMainFuel;
		
		float mCurSubFuel;
		float mMaxSubFuel;
		
		bool mIsFuelEmpty;
		
		bool mIsInDrift;
		bool mIsInBooster;
		
		float _distFromCenterLineOnImpact;

		/// <summary>
		/// Track distance of the next checkpoint; DcStart sets it to one checkpoint spacing, with
		/// index 1.
		/// </summary>
		public double nextCheckPontPos;
		public uint nextCheckPontIndex;
		
		/// <summary>
		/// False until an EngineStart event. While false, UpdateSpeed pins speed to 0, and it is
		/// cleared again when the out-of-fuel stop ends the game.
		/// </summary>
		[System.NonSerialized]
		public bool drive;
		/// <summary>
		/// Braking deceleration per second; any positive value also cancels that frame's
		/// acceleration in UpdateSpeed.
		/// </summary>
		[System.NonSerialized]
		public float braking;
		
		/// <summary>
		/// AddBoostAccel below 0.01 selects the normal speed curve in UpdateSpeed; AddBoostSpeed
		/// raises the speed cap in km/h.
		/// </summary>
		public float AddBoostSpeed;
		public float AddBoostAccel;

		/// <summary>
		/// Single live instance, set in _Awake (which asserts none exists yet) and cleared in
		/// _OnDestroy.
		/// </summary>
		public static PlayerStock Inst = null;
		public float CurBooster
		{
			get { return mCurBooster; }
			// Clamped to 0..maxBooster from the player pref; with the default 100, setting 130
			// stores 100 and setting -5 stores 0.
			set { mCurBooster = Mathf.Clamp(value, 0f, MonoSingletonUndying<Pref>.Inst.player.booster.maxBooster); }
		}
		public int CurComboCount
		{
			get { return mCurComboCount; }
			set { mCurComboCount = value; }
		}

		public double TotalMoved
		{
			get { return mTotalMoved; }
			set { mTotalMoved = value; }
		}
		
		public float LocalWheelDir
		{
			get { return mLocalWheelDir; }
			set { mLocalWheelDir = value; }
		}
		public float CurMainFuel
		{
			get { return mCurMainFuel; }
			// The fuel setters raise negative values to 0 and apply no upper bound, so current
			// fuel is not limited by the max here.
			set { mCurMainFuel = (0f <= value) ? value : 0f; }
		}
		public float MaxMainFuel
		{
			get { return mMaxMainFuel; }
			set { mMaxMainFuel = (0f <= value) ? value : 0f; }
		}
		public float CurSubFuel
		{
			get { return mCurSubFuel; }
			set { mCurSubFuel = (0f <= value) ? value : 0f; }
		}
		public float MaxSubFuel
		{
			get { return mMaxSubFuel; }
			set { mMaxSubFuel = (0f <= value) ? value : 0f; }
		}
		public bool IsFuelEmpty
		{
			get { return mIsFuelEmpty; }
			set { mIsFuelEmpty = value; }
		}

		public bool IsInDrift
		{
			get { return mIsInDrift; }
		}
		public bool IsInBooster
		{
			get { return mIsInBooster; }
		}

		public float distFromCenterLineOnImpact
		{
			get { return _distFromCenterLineOnImpact; }
			set { _distFromCenterLineOnImpact = value; }
		}
		
		public Define.UserInput SteerInput
		{
			get { return steerInput; }
			set { steerInput = value; }
		}
		
		protected override void _Awake()
		{
			Evaluation.ASSERT(null == Inst);
			Inst = this;
		}
		
		protected override void _OnDestroy()
		{
			Inst = null;
			
			StartDrift.Unregister(this);
			EndDrift.Unregister(this);
			SetDecorationEvent.Unregister(this);
			EngineStart.Unregister(this);
			BoostStart.Unregister(this);
			BoostEnd.Unregister(this);
			DecalInfoEvent.Unregister(this);
		}
		
		protected override void DcStart() 
		{
			SetDecorationEvent.Register(this);
			StartDrift.Register(this);
			EndDrift.Register(this);
			EngineStart.Register(this);
			BoostStart.Register(this);
			BoostEnd.Register(this);
			DecalInfoEvent.Register(this);
			
			// iFlyweight is set before SetDecoration because the CarDecal branch of OnEvent passes
			// it to the decal event.
			iFlyweight = RALNEZO.Content.Instance.MyAccount.Inst.vehicle.stock.flyweight;
			CreateGeom(RALNEZO.Content.Instance.MyAccount.Inst.vehicle.stock.flyweight.Model);
			SetDecoration();
			
			nextCheckPontPos = MonoSingletonUndying<Pref>.Inst.checkPoint.distance;
			nextCheckPontIndex = 1;
		}
		
		/// <summary>
		/// Lane index from the lateral offset: (laneWidth*laneCount + shiftDist)/laneWidth,
		/// truncated to int. With width 4, count 3 and shiftDist -2 this gives 10/4 = 2.5, so lane
		/// 2; shiftDist 0 gives laneCount. Assigned values are ignored.
		/// </summary>
		public override int laneNum
		{
			get
			{
				TrackPref.BuildTime pref = MonoSingletonUndying<Pref>.Inst.track.buildtime;
				float laneWidth = pref.laneWidth;
				float laneCount = pref.laneCount;
				float pos = laneWidth * laneCount
						  + posInfo.shiftDist;
				float lane = pos / laneWidth;
				return (int)lane;
			}
			set
			{
			}
		}
		
		void SetDecoration()
		{
			// Without a Bag.Item instance, neither the decal reset nor the item apply happens.
			if( null == Content.Instance.Bag.Item.Inst ) return;
			
			// Decal 붙이기
			DecalInfoEvent decalInfoEvent = DecalInfoEvent.Instance();
			// Decals are deactivated before the vehicle's items are applied by GID.
			decalInfoEvent.action = Define.DecalInfoAction.SetActive;
			decalInfoEvent.active = false;
			decalInfoEvent.Execute();
			
			IContent iContent = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
			RALNEZO.Content.Instance.Vehicle content = iContent as RALNEZO.Content.Instance.Vehicle;
			RALNEZO.Content.Instance.Bag.Item.Inst.Apply(content.stock.GID);
		}
		
		/// <summary>
		/// Sets mMaxSpeed from the current stat and, while driving, picks the normal or boost
		/// acceleration path. It then caps speed at max plus boost speed, stores speedFactor and
		/// speedDelta, and raises SpeedChanged if the speed moved.
		/// </summary>
		public override void UpdateSpeed()
		{
			Evaluation.ASSERT(mCurSpeed);
			
			float beforeSpeed = mCurSpeed;
			float deltaTime = Time.deltaTime;
			Status status = PlayerAbilityWrapper.GetStat();
			mMaxSpeed = Utility.KMH2MSec(status.SpeedKM);
			
			if( false == drive )
			{
				mCurSpeed = 0f;
			}
			else
			{
				PlayerPref.Drive pref = MonoSingletonUndying<Pref>.Inst.player.drive;

				if (AddBoostAccel < 0.01f)
				{
					// 최대 속도 대비 현재 속도 비율에 따라 선형적 가감속
					float rate = mCurSpeed / mMaxSpeed;
					rate = Mathf.Min(1f, rate);
					
					float addAccel = status.AccelKM * (1f - rate);
					
					// 준법 주행에 따라 가속도 변화
					addAccel *= mAccelPedal;

					// 부스터 추가 속도
					addAccel = addAccel + AddBoostAccel;
					
					float accel = addAccel * deltaTime;
					
					// An empty tank swaps drag from 0.1 to 5 per second with the defaults, so the
					// car loses speed much faster.
					float drag  = (IsFuelEmpty ? pref.dragEmptyFuel : pref.dragNormal) * deltaTime;
					
					float brake = braking * deltaTime;
					
					if( 0f < brake )
					{
						accel = 0f;
					}
					
					curSpeed = mCurSpeed + accel - drag - brake;
				}
				else
				{
					// 부스터 상태에서는 선형적 가감속이 풀려, 가속도를 이전에서 곱했던 비율로 바로 적용
					float accel = status.AccelKM * mAccelPedal + AddBoostAccel;

					accel = accel * deltaTime;

					float drag = pref.dragNormal * deltaTime;

					float brake = braking * deltaTime;

					if (0f < brake)
					{
						accel = 0f;
					}

					curSpeed = mCurSpeed + accel - drag - brake;
				}
				
				// Stopping with empty fuel ends the game once. Clearing drive sends later frames
				// to the zero-speed branch, so EndGame is not executed again.
				if (IsFuelEmpty && curSpeed < 0.001f && drive)
				{
					// 게임 오버
					GameOver.EXECUTE();
					EndGame end = EndGame.Instance();
					end.abort = false;
					end.Execute();
					drive = false;
				}
			}
			
			// Caps speed at the stat max plus AddBoostSpeed, both converted to m/s; no lower bound
			// is applied here.
			curSpeed = Mathf.Min(mCurSpeed, mMaxSpeed + Utility.KMH2MSec(AddBoostSpeed)); 
			
			mSpeedFactor = mCurSpeed / mMaxSpeed;
			mSpeedFactor = Mathf.Min(0.99f, mSpeedFactor);
			
			speedDelta = mCurSpeed - beforeSpeed;
			
			// Events fire only on a change. maxKM adds the booster pref's speedKM, not the current
			// AddBoostSpeed, so the gauge scale stays fixed for a given stat.
			if( 0f < Mathf.Abs(speedDelta) )
			{
				SpeedChanged evnt = SpeedChanged.Instance();
				evnt.maxKM = Utility.MSec2KMH(mMaxSpeed) + MonoSingletonUndying<Pref>.Inst.player.booster.speedKM;
				evnt.curKM = Utility.MSec2KMH(mCurSpeed);
				evnt.Execute();
			}
		}

		/// <summary>
		/// Values other than the three steering inputs leave the previous steering unchanged.
		/// </summary>
		public void OnUserInput(Define.UserInput userInput)
		{
			switch (userInput)
			{
			case Define.UserInput.Straight:
				steerInput = Define.UserInput.Straight;
				break;
			case Define.UserInput.LeftTurn:
				steerInput = Define.UserInput.LeftTurn;
				break;
			case Define.UserInput.RightTurn:
				steerInput = Define.UserInput.RightTurn;
				break;
			default:
				// nothing
				break;
			}
		}
		
		public void OnEvent(IEvent iEvent)
		{
			// EngineStart is matched with is, so subclasses also count; the other events need an
			// exact type match.
			if( iEvent is EngineStart )
			{
				drive = true;
			}
			else if( iEvent.GetType() == typeof(StartDrift) )
			{
				mIsInDrift = true;
			}
			else if( iEvent.GetType() == typeof(EndDrift) )
			{
				mIsInDrift = false;
			}
			else if( iEvent.GetType() == typeof(BoostStart) )
			{
				mIsInBooster = true;
			}
			else if( iEvent.GetType() == typeof(BoostEnd) )
			{
				mIsInBooster = false;
			}
			else if( iEvent.GetType() == typeof(SetDecorationEvent)) 
			{
				SetDecorationEvent setDecoEvent = iEvent as SetDecorationEvent;
				
				switch( setDecoEvent.action )
				{
				// Requests decal creation from the item texture and this car's flyweight;
				// DrawDecal events are handled further down through SetDecal.
				case Define.SetDecorationAction.CarDecal:
				{
					DecalInfoEvent decalInfoEvent = DecalInfoEvent.Instance();
					decalInfoEvent.action = Define.DecalInfoAction.CreateDecal;
					decalInfoEvent.decalID = setDecoEvent.attribDecal.ItemTexture;
					decalInfoEvent.iContent = iFlyweight;
					decalInfoEvent.active = true;
					decalInfoEvent.Execute();
				}
					break;
				case Define.SetDecorationAction.CarDecalColor:
				{
					GameObjectEx.Recursive(gameObject, setDecoEvent.attribDecal, SetDecalColor);
				}
					break;
				case Define.SetDecorationAction.CarPaint:
				{
					GameObjectEx.Recursive(gameObject, setDecoEvent.attribPaint, SetPaint);
				}
					break;
				}
			}
			else if( iEvent is DecalInfoEvent )
			{
				DecalInfoEvent decalInfoEvent = iEvent as DecalInfoEvent;
				
				// Only DrawDecal is handled here; its render texture is passed through
				// GameObjectEx.Recursive to SetDecal.
				if( decalInfoEvent.action == Define.DecalInfoAction.DrawDecal )
				{
					GameObjectEx.Recursive(gameObject, decalInfoEvent.decalRenTex, SetDecal);
				}
			}
		}
		
		#region SetDecorationEvent	
		
		/// <summary>
		/// Loads the model prefab by name from the vehicle prefab path, instantiates it and
		/// attaches it as the body. It then adds a driver if a character is set and passes the new
		/// car to the visual, wheel and neon components.
		/// </summary>
		public void CreateGeom(string carModelName)
		{		
			GameObject prefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_Vehicle, string.Format("Prefab/Vehicle/Player/{0}.prefab", carModelName));
			
			GameObject realInsCarGeomtry = GameObject.Instantiate(prefab) as GameObject;
			
			SetGeomBody(realInsCarGeomtry, prefab.name);
					
			DangerousArea.Create(realInsCarGeomtry.transform);
				
			// 드라이버 설정
			if( RALNEZO.Content.Instance.MyAccount.Inst.character != null
			 && RALNEZO.Content.Instance.MyAccount.Inst.character.stock.flyweight != null )
			{
				// Runs after SetGeomBody, so the new body, now under this transform, is also
				// searched for driver slots.
				TransformEx.Recursive( transform, SetDriver );
			}
			
			CarVisualSetting.Inst.OnCreation(Define.Car.Player, gameObject);
			gameObject.GetComponent<WheelGeom>().UpdateWheelInfo(this, geometry);
			gameObject.GetComponent<NeonController>().Open( RALNEZO.Content.Instance.MyAccount.Inst.vehicle.stock.GID );
		}
		
		/// <summary>
		/// 자동차 외형 설정.
		/// - fly weight 외형 설정
		/// - Bounds Box 재설정.
		/// </summary>
		public void SetGeomBody(GameObject geom, string prefName)
		{
			geometry = geom;
			Transform geomTx = transform.Find ("Geometry/Body");
			GameObjectEx.SetParent (geometry, geomTx);
			// 차량 원본 프리팹에 포지션 정보가 수정된 경우 강제 초기화
			geometry.transform.localPosition = Vector3.zero;
			geometry.transform.localRotation = Quaternion.identity;
			
			// Bounds are recomputed only after the body has been reset to the local origin.
			UpdateBounds();

			geomTx.gameObject.AddComponent<JigglePlayer>();

			Utility.SetTriggerColliderRootAccessor(this.gameObject, geometry);
			
			PrefabName = prefName;
			
			ChangeCarBody changeCarBodyEvent = ChangeCarBody.Instance();
			// Weak references let the event carry these objects without keeping them alive.
			changeCarBodyEvent.gameObjRef = new System.WeakReference(this.gameObject);
			changeCarBodyEvent.geomTxRef = new System.WeakReference(geomTx.parent);
			changeCarBodyEvent.Execute();

			AppearBody appear = geometry.AddComponent<AppearBody>();
			appear.Root = gameObject;
			appear.Geom = geometry.transform;
			appear.PrefabName = PrefabName;
		}
		
		void SetDecal(GameObject go, Texture tex)
		{
			// Only materials that use the player vehicle shader and have a _Decal property are
			// changed; renderers without that shader are skipped.
			string targetShader = "RALNEZO/Vehicle/Player";
			if( Utility.HasShader(go, targetShader) == false )
			{
				return;
			}

			// In Unity, reading renderer.materials returns per-renderer instances, so the change
			// does not touch shared materials.
			Material[] materials = go.renderer.materials;
			
			foreach(Material mat in materials)
			{
				if( null == mat ) continue;
				if( mat.shader.name != targetShader ) continue;
				if( mat.HasProperty("_Decal") == false ) continue;
				mat.SetTexture("_Decal", tex);
			}
			
			go.AddComponent<DestroyMaterial>();
		}
		
		void SetDecalColor(GameObject go, RALNEZO.Content.Flyweight.Item.AttributeEx attriEx)
		{
			string targetShader = "RALNEZO/Vehicle/Player";
			if( Utility.HasShader(go, targetShader) == false )
			{
				return;
			}

			// Green here, and magenta in SetPaint, are the fallbacks when the attribute is not of
			// the expected type.
			Color decalColor = Color.green;
			
			if( attriEx is RALNEZO.Content.Flyweight.ItemAttrib.Decal )
			{
				RALNEZO.Content.Flyweight.ItemAttrib.Decal decal = attriEx as RALNEZO.Content.Flyweight.ItemAttrib.Decal;
				decalColor = decal.color;
			}

			Material[] materials = go.renderer.materials;
			
			foreach(Material mat in materials)
			{
				if( null == mat ) continue;
				if( mat.shader.name != targetShader ) continue;
				if( mat.HasProperty("_DecalColor") )
				{
					mat.SetColor("_DecalColor", decalColor);
				}
			}
			
			go.AddComponent<DestroyMaterial>();
		}
		
		void SetPaint(GameObject go, RALNEZO.Content.Flyweight.Item.AttributeEx attriEx)
		{
			string targetShader = "RALNEZO/Vehicle/Player";
			if( Utility.HasShader(go, targetShader) == false )
			{
				return;
			}

			Color paintColor = Color.magenta;
			
			RALNEZO.Content.Flyweight.ItemAttrib.Paint paint = attriEx as RALNEZO.Content.Flyweight.ItemAttrib.Paint;
			if( null != paint )
			{
				paintColor = paint.color;
			}

			Material[] materials = go.renderer.materials;
			
			foreach(Material mat in materials)
			{
				if( null == mat ) continue;
				if( mat.shader.name != targetShader ) continue;
				if( mat.HasProperty("_Color") == false ) continue;
				mat.SetColor("_Color", paintColor);
			}
			
			go.AddComponent<DestroyMaterial>();
		}
		
		/// <summary>
		/// 드라이버 셋팅.
		/// </summary>
		void SetDriver(GameObject go)
		{
			// Only objects whose name starts with human get a driver: human_seat passes,
			// seat_human does not.
			if( go.name.IndexOf("human") != 0 )
			{
				return;
			}
			
			Character chara = RALNEZO.Content.Instance.MyAccount.Inst.character.stock.flyweight;
			
			// A null or empty Driver name means no driver model is added.
			if( chara.Driver != null
			 && chara.Driver != string.Empty )
			{
				string prefName = "Prefab/Vehicle/player_character/" + chara.Driver;
				GameObject prefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_Vehicle, prefName + ".prefab");
				
				Evaluation.ASSERT(null != prefab);
				GameObject driver = GameObject.Instantiate(prefab) as GameObject;
				
				GameObjectEx.SetParent(driver, go);
													
				driver.transform.localPosition = Vector3.zero;
				driver.transform.localRotation = Quaternion.identity;
			}
		}
		#endregion SetDecorationEvent
	}
}
