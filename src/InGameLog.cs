using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Shows the latest log lines over the game (when the InGameLog key of the binary property is
	/// on), for testers without a console.
	/// </summary>
	public class InGameLog : MonoSingletonUndyingPassive<InGameLog>
	{
		const int maxLines = 20;
		LinkedList<string> lines = new LinkedList<string>();

		void Awake()
		{
			Application.RegisterLogCallback(OnLog);
		}

		void OnDestroy()
		{
			Application.RegisterLogCallback(null);
		}

		void OnLog(string condition, string stackTrace, LogType type)
		{
			lines.AddLast(LogType.Log == type ? condition : string.Format("[{0}] {1}", type, condition));
			while (maxLines < lines.Count)
			{
				lines.RemoveFirst();
			}
		}

		void OnGUI()
		{
			foreach (string line in lines)
			{
				GUILayout.Label(line);
			}
		}
	}
}
