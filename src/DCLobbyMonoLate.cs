/*
 * Holds update and fixedUpdate as no-ops until Utility.IsLobbyReadyLate is true, then installs
 * DcUpdate/DcFixedUpdate and calls DcStart.
 */
using System.Collections;
using UnityEngine;

namespace RALNEZO {
	public class DCLobbyMonoLate : Suspended {

		protected IEnumerator Start() {
			fixedUpdate = Delegator.DoNothing;
			update = Delegator.DoNothing;
			while(!Utility.IsLobbyReadyLate())
			{
			   yield return 0;
			}
			fixedUpdate = DcFixedUpdate;
			update = DcUpdate;
			DcStart();
		}
	}
}
