// Stand-in for the Unity player's scene files: the race's part of the Ingame scene (jobs 56-60, 63), the root
// objects that hold the booster, the combo count, the coin and item boxes, the HUV chase and the race buddy's car,
// which nothing in src/ creates. The Ingame scene's registration calls RaceRoots.
using UnityEngine;
using RALNEZO;

namespace Player
{
	public static partial class Scenes
	{
		static void RaceRoots()
		{
			Root("BoosterController", typeof(BoosterController));
			Root("ComboController", typeof(ComboController));
			// The boxes' recycle bins are its children, which its Awake looks up.
			GameObject boxes = Root("RandomBoxManager");
			Child(boxes.transform, "RecycleBinRandBox");
			Child(boxes.transform, "RecycleBinCoinBox");
			boxes.AddComponent<RandomBoxManager>();
			Root("HUVManager", typeof(HUVManager));
			// The race buddy's car, on the friend layer, with the FX holder and the body placeholder that Friend looks up.
			GameObject friend = Root("Friend", typeof(Rigidbody), typeof(FriendStock));
			friend.layer = LayerMask.NameToLayer("Friend");
			Child(friend.transform, "FX");
			Child(Child(friend.transform, "Geometry").transform, "Body");
			friend.AddComponent<RALNEZO.Friend>();
		}
	}
}
