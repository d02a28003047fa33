/*
 * Splash screen. Awake makes both logo sprites fully transparent. Start then begins a coroutine
 * that waits 8.5 seconds and loads the Launcher scene.
 */
using System.Collections;
using UnityEngine;

namespace RALNEZO
{
	public class SplashWindow : MonoBehaviour
	{
		// 로고 스프라이트
		public UISprite			pritadexLogo;
		public UISprite			quaribexLogo;
		
		void Awake()
		{
			Evaluation.ASSERT(null != this.pritadexLogo);
			Evaluation.ASSERT(null != this.quaribexLogo);
			
			Color c = this.pritadexLogo.color;
			c.a = 0;
			this.pritadexLogo.color = c;

			c = this.quaribexLogo.color;
			c.a = 0;
			this.quaribexLogo.color = c;
		}
		
		void Start()
		{
			this.StartCoroutine(Finish());
		}
		
		private IEnumerator Finish()
		{
			yield return new WaitForSeconds(8.5f);
			
			Application.LoadLevel("Launcher");
		}
	}
}
