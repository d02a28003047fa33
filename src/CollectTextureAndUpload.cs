/*
 * On click, collects every loaded Texture, formats each as its name and instance ID, sorts those
 * strings, then logs each one and appends it to a StringBuilder. It then builds an
 * hour:minute:second string from the current time.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System;
namespace RALNEZO
{
    public class CollectTextureAndUpload : MonoBehaviour
    {
        void OnClick()
        {
            var textures = UnityEngine.Object.FindObjectsOfTypeAll(typeof(Texture));
            var tempList = new List<string>(textures.Length);

            foreach (Texture texture in textures)
            {
                var tempString = texture.name + " - " + texture.GetInstanceID();
                tempList.Add(tempString);
            }
            // Sorting the combined strings places textures that share a name next to each other.
            tempList.Sort();

            var stringBuilder = new System.Text.StringBuilder(2048);
            foreach (var s in tempList)
            {
                Dev.Log.Normal(s);
                stringBuilder.AppendLine(s);
            }
            tempList.Clear();
            tempList = null;

            var dt = DateTime.Now;
            string name = dt.Hour + ":" + dt.Minute + ":" + dt.Second;
        }
    }
}
