/*
 * Empty IPreference subclass that groups the stage-level preference types.
 */
using UnityEngine;

namespace RALNEZO
{
	public class IStagePref  : IPreference
	{
	}
}
