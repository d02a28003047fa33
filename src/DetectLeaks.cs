/*
 * Every OnGUI pass scans all loaded Unity objects and counts the MonoBehaviour and Texture2D
 * instances by concrete type name. It then shows each type and its count as a GUI label, from the
 * highest count to the lowest, so a rising count can be spotted while the game runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DetectLeaks : MonoBehaviour
{
    void OnGUI()
    {
        UnityEngine.Object[] all = UnityEngine.Object.FindObjectsOfTypeAll(typeof(UnityEngine.Object));
        Dictionary<string, int> dictionary = new Dictionary<string, int>();
        foreach (UnityEngine.Object o in all)
        {
            // The key is GetType(), so subclasses are counted under their own names rather than as
            // MonoBehaviour or Texture2D.
            if (!(o is MonoBehaviour) && !(o is Texture2D)) continue;
            string key = o.GetType().ToString();
            if (dictionary.ContainsKey(key))
                dictionary[key]++;
            else
                dictionary[key] = 1;
        }
        var list = new List<KeyValuePair<string, int>>(dictionary);
        list.Sort(delegate(KeyValuePair<string, int> firstPair, KeyValuePair<string, int> nextPair)
        {
            // Comparing next against first gives descending order; with counts 3 and 7, the type
            // with 7 is listed first.
            return nextPair.Value.CompareTo(firstPair.Value);
        }
);
        foreach (KeyValuePair<string, int> pair in list)
        {
            GUILayout.Label(pair.Key + ": " + pair.Value);
        }
    }
}
