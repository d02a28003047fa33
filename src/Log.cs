/*
 * Forwards a message to Dev.Log.Normal through a static call.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class Log : MonoBehaviour
	{
        public static void Trace(object msg)
        {
            Dev.Log.Normal(msg);
        }
	}
}
