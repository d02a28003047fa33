/*
 * Drives a stage start button with an RPM gauge animation. Start and every new press run a forward
 * sweep that fills the gauge along rpmCurve over duration, then chain a backward sweep that
 * empties it again. OnClick requires the account to have both a vehicle and a character, and shows
 * a localized message box if either is missing. Otherwise it clears the gauge and fires a
 * LobbyButtonEvent carrying the inspector-set action.
 */
using System;
using UnityEngine;
using System.Collections;
using RALNEZO;

namespace RALNEZO
{
public class StageButtonClick : MonoBehaviour
{
		public Define.LobbyAction action;
		
		public UISprite rpmGauage;
	    public AnimationCurve rpmCurve;
	
	    private bool isPressed;
	    private float elapsed;
	    /// <summary>
	    /// Applies to each sweep, so a forward plus backward cycle takes about 0.5 seconds.
	    /// </summary>
	    private float duration = 0.25f;
	
		void Awake ()
		{
				Evaluation.ASSERT(!(Define.LobbyAction.None == this.action), this.gameObject.name);
				Evaluation.ASSERT(this.rpmGauage);
				Evaluation.ASSERT(this.rpmCurve);
		}
	
		void Start ()
		{
				StartCoroutine(AnimateRPMForward());
		}

		void OnDisable()
		{
				// Disabling stops any running sweep and leaves the gauge empty, so it does not
				// reappear frozen mid-fill.
				if(null != rpmGauage)
						rpmGauage.fillAmount = 0.0f;
				
				StopAllCoroutines();
		}

		void OnDestroy()
		{
				rpmGauage = null;
				StopAllCoroutines();	
		}
		
		void OnPress(bool pressed)
		{
				if (pressed) {
						// The sprite swaps on every press and release. The animation logic below
						// runs only when the pressed state actually changes.
						GetComponent<UISprite>().spriteName = "06_Start_Btn1over(Stage)";	
				} else {
						GetComponent<UISprite>().spriteName = "06_Start_Btn1(Stage)";	
				}
		
				if (this.isPressed == pressed)
						return;
		
				this.isPressed = pressed;
				if (false == this.isPressed)
						return;
		
				// Both sweeps share elapsed and fillAmount, so the running sweep, including a
				// chained backward one, must stop before the forward sweep restarts.
				StopAllCoroutines();
				StartCoroutine(AnimateRPMForward());
		}

		void OnClick ()
		{
				RALNEZO.Content.Instance.MyAccount myAccount = RALNEZO.Content.Instance.MyAccount.Inst;
				if (null == myAccount.vehicle) {
						RALNEZO.Content.Instance.Localize text = RALNEZO.Content.Flyweight.Localize.POOL.Create("select_a_vehicle_to_start");
						MessageBox.Open("DC_Mobile", text.ToString(), MessageBox.Type.Message);
			
						return;
				}

				if (null == myAccount.character) {
						RALNEZO.Content.Instance.Localize text = RALNEZO.Content.Flyweight.Localize.POOL.Create ("select_a_character_to_start");
						MessageBox.Open("DC_Mobile", text.ToString(), MessageBox.Type.Message);
			
						return;
				}
 
				rpmGauage.fillAmount = 0.0f;

				LobbyButtonEvent e = LobbyButtonEvent.Instance();
				e.action = action;
				e.Execute();			
		}

		IEnumerator AnimateRPMForward()
		{
				elapsed = 0;
				rpmGauage.fillDirection = UISprite.FillDirection.Radial180;
	
		    	// elapsed can overshoot duration on the last frame. With 0.1 second frames, the
		    	// ratio goes 0.4, 0.8, 1.2, so the fill is set to exactly 1 after the loop.
		    	while (elapsed < duration) {
		        		elapsed += Time.deltaTime;
		        		float ratio = elapsed / duration;
						rpmGauage.fillAmount = rpmCurve.Evaluate(ratio);
			
						yield return null;
				}
	
		    rpmGauage.fillAmount = 1.0f;
		    
		    // The backward sweep is started as a separate coroutine, so StopAllCoroutines on this
		    // component also stops it.
		    StartCoroutine(AnimateRPMBackward());
		}
		
		IEnumerator AnimateRPMBackward()
		{
				elapsed = 0;
				rpmGauage.fillDirection = UISprite.FillDirection.Radial180;
	
		    	while ( elapsed < duration)
		    	{
		        		elapsed += Time.deltaTime;
		        		// The ratio runs from 1 down to 0 or below, replaying the curve in
		        		// reverse, and the final line pins the fill to 0.
		        		float ratio = 1.0f - (elapsed / duration);
						rpmGauage.fillAmount = rpmCurve.Evaluate(ratio);
			
						yield return null;
				}

		    	rpmGauage.fillAmount = 0f;
		}
}
}
