/*
 * Tilts the car's Geometry child so that pitch follows acceleration and roll follows turn rate,
 * each mapped through rotCurve and eased toward with Lerp. fixedUpdate is lowercase, so Unity does
 * not call it as a message; it runs only when invoked. Drift events zero the pitch target.
 * CaptureTransform and ReleaseTransform save and restore Geometry's orientation.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class RotateController : MonoBehaviour,
									 EventManager.IHandler
	{
		public AnimationCurve rotCurve;
		public float pitchMax = 5f;
		public float pitchAccelMax = 10f; // 가속도, 감속도 (m/sec)
		public float pitchDamp = 10f;
		
		public float rollMax = 15f;
		public float rollAccelMax = 0.5f; // 가속도?
		public float rollDamp = 5f;
		
		public float posUp = 0.5f;
		
		Transform target;
		Vector3 captureRot;
		Vector3 captureRot2;
		CarStock   stock;
		
		bool  drift;
		
		float pitchDest;
		float rollDest;
		
		void Awake()
		{
		}
		
		void OnEnable()
		{
			StartDrift.Register(this);
			EndDrift.Register(this);
		}
		
		void OnDisable()
		{
			StartDrift.Unregister(this);
			EndDrift.Unregister(this);
		}
		
		void Start()
		{
			target = transform.Find("Geometry");
			Evaluation.ASSERT(target);

			stock = GetComponent<CarStock>();
			Evaluation.ASSERT(stock);
		}
		
		void OnDestroy()
		{	
			target = null;
		}
		
		public void CaptureTransform()
		{
			captureRot = target.forward;
			captureRot2 = target.up;
		}
		
		public void ReleaseTransform()
		{
			// The rotation is rebuilt from the captured forward and up vectors and assigned
			// back to the transform.
			target.rotation = Quaternion.LookRotation(captureRot, captureRot2);
		}
		
		public void fixedUpdate()
		{
			Vector3 rot = target.localEulerAngles;
			rot.x = Utility.DegreeNormalize(rot.x);
			rot.y = Utility.DegreeNormalize(rot.y);
			rot.z = Utility.DegreeNormalize(rot.z);
			
			if(drift)
			{
				pitchDest = 0f;
			}
			else
			{
				float accel = -stock.speedDelta / Time.deltaTime;
				// Speeding up makes accel negative. With pitchAccelMax 10, gaining 0.1 m/s in 0.02
				// s gives accel -5, rate -0.5 and curve input 0.25; steady speed gives 0.5, and
				// the pitch target is the curve value times pitchMax.
				float rate = Mathf.Clamp(accel, -pitchAccelMax, pitchAccelMax) / pitchAccelMax; // 진행방향이 전방인 양수 상태에서
				
				float evalPosX = rate * 0.5f + 0.5f;
				
				pitchDest = rotCurve.Evaluate(evalPosX) * pitchMax;
			}
			
			rot.x = Mathf.Lerp(rot.x, pitchDest, pitchDamp * Time.deltaTime);
			
			float angle = stock.angleDelta / Time.deltaTime; // 진행방향으로 회전을 증가he 한 상태
			// Turn rate is clamped to ±rollAccelMax (0.5 by default), so any rate beyond it gives
			// full roll, using the same [0,1] curve mapping as pitch.
			float rollRate = Mathf.Clamp(angle, -rollAccelMax , rollAccelMax) / rollAccelMax;

			float evalPosZ = rollRate * 0.5f + 0.5f;
			rollDest = rotCurve.Evaluate(evalPosZ) * rollMax;
			
			rot.z = Mathf.Lerp(rot.z, rollDest, rollDamp * Time.deltaTime);
			
			target.localEulerAngles = rot;
		}

		public void OnEvent(IEvent iEvent)
		{
			System.Type enumType = iEvent.GetType();
			
			if( typeof(StartDrift) == enumType )
			{
				drift = true;
			}
			else
			if( typeof(EndDrift) == enumType )
			{
				drift = false;
			}
		}
	}
}
