/*
 * Holds one current network state statically; a switch closes the previous state before opening
 * the new one.
 */
using UnityEngine;

namespace RALNEZO.Network
{
	public abstract class IState
	{
		public static IState state = null;

		public static void ChangeNetState(IState newState)
		{
			if (state != null)
			{
				state.Close();
			}

			state = newState;
			state.Open();
		}

		public abstract void Open();
		public abstract void Close();

		public static int loginCount;
	}
}
