/*
 * Holds update and fixedUpdate as no-ops until Utility.IsIngameReadyLate is true, then installs
 * DcUpdate/DcFixedUpdate and calls DcStart once.
 */
using System.Collections;
using UnityEngine;

namespace RALNEZO {
	public class DCIngameMonoLate : Suspended {
		
		protected IEnumerator Start() {
			fixedUpdate = Delegator.DoNothing;
			update = Delegator.DoNothing;
			while(!Utility.IsIngameReadyLate())
			{
			   yield return 0;
			}
			fixedUpdate = DcFixedUpdate;
			update = DcUpdate;
			
			DcStart();
		}
	}
}
