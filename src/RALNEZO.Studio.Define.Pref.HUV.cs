/*
 * Placeholder stage preference for HUV creation, with an empty constructor and hooks.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO 
{
	[System.Serializable]
	public class HUVCreationPref : IStagePref
	{		
		public HUVCreationPref()
		{
		}
		
		public override void Init()
		{
		}
		
		public void Dispose()
		{
		}
	}
}
