/*
 * Holds update and fixedUpdate as no-ops until Utility.IsIngameReadyFast is true, then installs
 * DcUpdate/DcFixedUpdate and calls DcStart once.
 */
using System.Collections;
using UnityEngine;

namespace RALNEZO {
	public class DCIngameMonoFast : Suspended {
		
		protected IEnumerator Start() {
			fixedUpdate = Delegator.DoNothing;
			update = Delegator.DoNothing;
			while(!Utility.IsIngameReadyFast())
			{
			   yield return 0;
			}
			fixedUpdate = DcFixedUpdate;
			update = DcUpdate;
			
			DcStart();
		}
	}
}
