/*
 * Serializable level-of-detail settings: an outline switch with its distance, and three size
 * classes, each with a size bound and a cull distance. The constructor creates the three classes,
 * and Dispose clears them.
 */
using System;
using UnityEngine;

namespace RALNEZO {
	[System.Serializable]
	public class LODPref : IPreference
	{
		public bool outLineLOD = true;
		public float outLineDist = 90f;
		public ObjectCull small;
		public ObjectCull middle;
		public ObjectCull large;

		public LODPref()
		{
			small = new ObjectCull();
			middle = new ObjectCull();
			large = new ObjectCull();
		}

		public override void Init() {}
		public void Dispose() {
			small = null;
			middle = null;
			large = null;
		}

        [System.Serializable]
		public class ObjectCull
		{
            public float lessSize = 10f;
			public float cullDistance = 50f;
		}
	}

}
