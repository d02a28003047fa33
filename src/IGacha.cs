/*
 * A base class whose static season ID all gacha components share.
 */
using UnityEngine;

namespace RALNEZO
{
	public class IGacha : MonoBehaviour 
	{
	    protected static long? seasonID;
	}
}
