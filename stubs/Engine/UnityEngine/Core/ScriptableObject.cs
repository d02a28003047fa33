// Stand-in for the Unity engine: UnityEngine.ScriptableObject (a data asset; no messages run on it here).
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
