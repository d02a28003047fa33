/*
 * Shows stamina out of 5 and a countdown to the next charge. Set writes the value and restarts the
 * countdown from MyAccount's staminaChargeAt. When the countdown ends, the coroutine waits for the
 * FSM to be in IdleState and then requests fresh user info. The charge button asks for
 * confirmation, and OK sends two GeneralCmdReq commands.
 */
using System;
using UnityEngine;
using System.Collections;
using RALNEZO;
using RALNEZO.Content;
using RALNEZO.FSM;
using RALNEZO.Network;

namespace RALNEZO
{
public class StaminaCon : MonoBehaviour
{
		public UILabel lbValue;
		public UILabel lbTimer;
		public GameObject chargeBtn;

		void Start()
		{
				Evaluation.ASSERT(lbValue);
				Evaluation.ASSERT(chargeBtn);
				Evaluation.ASSERT(lbTimer);
		
				UIEventListener.Get(chargeBtn).onClick += OnClickStaminaCharge;		
		}

		void OnDestroy()
		{
				StopAllCoroutines();
		}
		
		public void Set(long stamina)
		{
				lbValue.gameObject.SetActive(true);	
				lbValue.text = stamina.ToString() + "/5";
				
				// Each Set call restarts the countdown, reading staminaChargeAt again.
				StartStaminaGen();
		}

		public void OnClickStaminaCharge(GameObject go)
		{
				Content.Instance.Localize text = Content.Flyweight.Localize.POOL.Create("do_you_want_more_stamina");
				MessageBox.Open("DC_Mobile", 
								text.ToString(), 
								OnOK,
								()=> { },
								MessageBox.Type.Message);
		}

		void OnOK()
		{
				GeneralCmdReq req = GeneralCmdReq.Instance();
				// Two separate requests go out in this order: "/addcash -1", then "/addstamina 5".
				req.cmd = string.Format("{0} {1}", "/addcash", -1);
				Proxy.Send(req);

				req = GeneralCmdReq.Instance();
				req.cmd = string.Format("{0} {1}", "/addstamina", 5);
				Proxy.Send(req);
		}

		public void StartStaminaGen()
		{
				StopAllCoroutines();
				StartCoroutine(GenerateStamina(Content.Instance.MyAccount.Inst.stock.staminaChargeAt));
		}

		public IEnumerator GenerateStamina(float chargeAt)
		{
				// A negative chargeAt means no charge is pending, so the timer shows MAX and
				// stops.
				if (0 > chargeAt) {
						lbTimer.text = "MAX";
						yield break;
				}
		
				do {
						// chargeAt is measured on Time.time. The remaining seconds are rounded up
						// and clamped to the range 0 to staminaChargeIntervalSec. For example,
						// 75.2 seconds left gives 76, shown as "01:16".
						int remainedSec = Mathf.Min (Consts.staminaChargeIntervalSec, Mathf.Max (0, Mathf.CeilToInt (chargeAt - Time.time)));
						lbTimer.text = string.Format ( "{0:D2}:{1:D2}", remainedSec / 60, remainedSec % 60);
						yield return new WaitForSeconds (1.0f);
				} while(Time.time < chargeAt);

				// The user info request is held back until the state machine reaches IdleState,
				// checked once per second.
				while(IFSM.current != FSM.IdleState.Inst)
				{
						yield return new WaitForSeconds (1.0f);
				}
		
				Proxy.Send(UserInfoReq.Instance());
		}
}
}
