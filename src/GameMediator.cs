/*
 * Declares three singleton components that add no members of their own.
 */
using UnityEngine;

using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
	public class GameMediator : MonoSingleton<GameMediator> { }

	public class PlayerMediator : MonoSingleton<PlayerMediator> { }

	public class TrafficMediator : MonoSingleton<TrafficMediator> { }
}
