/*
 * Empty base class that groups car preferences under IPreference.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class ICarPref : IPreference
	{
	}
}
