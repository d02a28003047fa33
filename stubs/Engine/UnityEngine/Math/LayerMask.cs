// Stand-in for the Unity engine: UnityEngine.LayerMask (a 32-bit layer mask; layer names as the project's settings give them).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers (0-7) and the project's own layers from 8 on, in the order of its layer settings.
		static readonly string[] s_Names =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Player", "Friend", "Gate", "Cell", "GuardRail", "Traffic", "Shadow", "HUV",
			"Garage3D", "DriftNoticeZone", "DefaultSmall", "DefaultMiddle", "DefaultLarge", "DangerousArea", "", "",
			"", "", "", "", "", "", "", ""
		};

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// -1 for a name no layer has.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(s_Names, layerName);
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= s_Names.Length)
				return "";
			return s_Names[layer];
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
