/*
 * Sets the player's wheel direction each physics step and reacts to player collisions. Steering
 * turns SteerInput into 0 or ±maxSteer, adds a collision jolt kept in wheelWeired, and stores the
 * result in PlayerStock.LocalWheelDir. On collision enter, traffic or HUV hits set a random jolt
 * unless the car is drifting, shielded or in SkidRush. Guard rail hits snap the car's rotation to
 * the rail's parent.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class Wheel : MonoBehaviour,
						 EventManager.IHandler
	{
		float wheelWeired;
		
		void Start()
		{
		}
		
		void OnEnable()
		{
			PlayerCollision.Register(this);
		}
		
		void OnDisable()
		{
			PlayerCollision.Unregister(this);
		}
		
		void FixedUpdate()
		{
			Steering();
		}
		
		void Steering()
		{
			PlayerStock playerStock = PlayerStock.Inst;
			
			float localDir = 0f;
			
			float maxSteeringAngle = MonoSingletonUndying<Pref>.Inst.player.drive.maxSteer;
			
			if( playerStock.SteerInput == Define.UserInput.Straight )
			{
				localDir =  0f;
			}
			else
			if( playerStock.SteerInput == Define.UserInput.LeftTurn )
			{
				localDir =  -maxSteeringAngle;
			}
			else
			if( playerStock.SteerInput == Define.UserInput.RightTurn )
			{
				localDir =  maxSteeringAngle;
			}
			
			// 0 ~ 360 -> -180 ~ 180 범위로 Adjust
			localDir = Utility.DegreeNormalize(localDir);
			
			localDir = Mathf.Clamp(localDir, -maxSteeringAngle, maxSteeringAngle);
			
			localDir = localDir + wheelWeired;
			// The jolt decays by 10% per step, so 20 becomes 18, then 16.2. It is added after the
			// clamp, so the final direction may exceed maxSteer, for example 45 + 20 = 65.
			wheelWeired *= 0.9f;
			
			playerStock.LocalWheelDir = localDir;
		}
		
		/// <summary>
		/// Returns the angle in degrees between the track direction at the player's position in the
		/// cell and the car's yaw, or 0 with no cell. Straight cells use start to end; curved ones
		/// use Utility.NearestDir around the center.
		/// </summary>
		float ParallelToTrack()
		{
			Cell cell = PlayerStock.Inst.cell;
			
			if( null == cell )
			{
				return 0f;
			}
			
			bool isStraight    = (cell.track.type & Define.Track.Line) == 0 ? false : true;
			
			Vector3 center     = cell.track.center;
			Vector3 cellStart = cell.track.start;
			Vector3 cellEnd   = cell.track.end;
			
			// Player 위치를 셀 로컬로 변환 
			Vector3 localPos  = cell.transform.InverseTransformPoint(Player.Inst.transform.position);

			Vector3 nearestDir;
			if( isStraight )
			{
				nearestDir = cellEnd - cellStart;
			}
			else
			{
				float distance = Vector3.Distance(center, cellStart);
				nearestDir = Utility.NearestDir(localPos, center, distance, cell.track.clockWise);
			}

			nearestDir.Normalize();
			
			float cellRelyAngle = Utility.DirToDegree(nearestDir);
			
			PlayerStock playerStock = PlayerStock.Inst;

			cellRelyAngle += cell.transform.eulerAngles[1];
			cellRelyAngle -= playerStock.transform.eulerAngles[1];

			return cellRelyAngle;
		}
		
		public void OnEvent(IEvent iEvent)
		{
			if( iEvent.GetType() != typeof(PlayerCollision) ) return;
			
			PlayerCollision evnt = iEvent as PlayerCollision;
			
			if( evnt.colState != Define.ColState.Enter ) return;
			
			bool isDriftState = false;
			
			// A Shield or SkidRush ability counts as drift here, so those collisions skip the
			// random jolt but still allow the guard rail snap.
			if( evnt.drift
			 || PlayerAbilityWrapper.IsExist(RALNEZO.Ability.Type.Shield)
			 || PlayerAbilityWrapper.IsExist(RALNEZO.Ability.Type.SkidRush) )
			{
				// 드리프트 상태에서는 트래픽 충돌에 의한 조향은 발동하지 않는다.
				isDriftState = true;
			}

			int layer = evnt.col.gameObject.layer;
			int trafficLayer = MonoSingletonUndying<Layers>.Inst.trafficLayer;
			int HUVLayer = MonoSingletonUndying<Layers>.Inst.HUVLayer;
			int guardRailLayer = MonoSingletonUndying<Layers>.Inst.guardRailLayer;
			
			if( false == isDriftState )
			{
				if( layer == trafficLayer
				 || layer == HUVLayer )
				{
					// 정상 주해 중일 때 트래픽과의 충돌시 조향
					float max = MonoSingletonUndying<Pref>.Inst.player.drive.maxSteer;
					wheelWeired = Random.Range(-max, max);
					return;
				}
			}
			
			if( layer == guardRailLayer )
			{
				// 가드 레일과의 충돌시 차량 이동 방향을 트랙에 평행하게 바로 붙임.
				Transform parent = evnt.col.gameObject.transform.parent;
				gameObject.transform.rotation = parent.rotation;
			}
		}
	}
}
