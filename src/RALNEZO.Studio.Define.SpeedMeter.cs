/*
 * Each frame, tests whether the player's speed is within highSpeedThreshold of its max speed and
 * fires HighSpeedEnter or HighSpeedLeave on transitions. While in that band, it counts time and
 * fires ComboOnHighSpeed.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class SpeedMeter : MonoBehaviour
	{
		float durationOnHighSpeed;
		bool isHighSpeed;
		
		void Update()
		{		
			CheckMaxSpeed();
			
			CheckTime();
		}
		
		void CheckMaxSpeed()
		{
			PlayerStock car = PlayerStock.Inst;
			
			float refSpeed = car.maxSpeed - MonoSingletonUndying<Pref>.Inst.interAct.highSpeedThreshold;
			
			if( refSpeed <= car.curSpeed )
			{
				if( false == isHighSpeed )
				{
					durationOnHighSpeed = 0f;
					HighSpeedEnter.EXECUTE();
				}
				
				isHighSpeed = true;
			}
			else
			{
				if( isHighSpeed )
				{
					HighSpeedLeave.EXECUTE();
				}				
				
				durationOnHighSpeed = 0f;
				
				isHighSpeed = false;
			}
		}
		
		void CheckTime()
		{
			if( false == isHighSpeed )
			{
				return;
			}
			
			durationOnHighSpeed = durationOnHighSpeed + Time.deltaTime;
			
			float applyTime = MonoSingletonUndying<Pref>.Inst.combo.comboStartAt;
			int period = MonoSingletonUndying<Pref>.Inst.combo.comboRepeatAt;
			
			if( applyTime <= durationOnHighSpeed )
			{
				// The period is subtracted rather than the timer reset: with comboStartAt 3 and
				// comboRepeatAt 1, combos fire at 3 s, 4 s, 5 s and so on.
				durationOnHighSpeed -= period;
				HighSpeedOn();
			}		
		}

		void HighSpeedOn()
		{
			ComboOnHighSpeed.EXECUTE();
		}
		
	}
}
