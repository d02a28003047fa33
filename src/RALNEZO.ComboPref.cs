using System;
using UnityEngine;

namespace RALNEZO {
	[System.Serializable]
	public class ComboPref : IPreference
	{		
		/// <summary>
		/// Upper cap on the combo count.
		/// </summary>
		public int maxCombo = 99999;
		/// <summary>
		/// Combo repeal at (in sec)
		/// </summary>
		public int comboRepeatAt = 1;
		/// <summary>
		/// Combo expire at (in sec)
		/// </summary>
		public float ComboExpireAtSec = 2f;
		public float comboStartAt = 3f;

		public ComboPref()
		{
		}

		public override void Init() {}
		public void Dispose() {}
	}

}
