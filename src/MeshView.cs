/*
 * Each time it is enabled, prints the object's name, the mesh vertex count and every first and
 * second UV coordinate to the console. Each coordinate goes on its own line with its index and
 * four decimals.
 */
using UnityEngine;
using System.Text;

namespace RALNEZO
{
    public class MeshView : MonoBehaviour
    {
        void OnEnable()
        {
            print(gameObject.name + " [ Mesh Info ] \n");

            // In Unity, reading meshFilter.mesh gives this object its own mesh instance rather
            // than the shared asset.
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            if (null == meshFilter || null == meshFilter.mesh)
            {
                print("No Mesh.. \n");
                return;
            }

            print("VertexCount : " + meshFilter.mesh.vertexCount + "\n");

            StringBuilder sb = new StringBuilder(1024);

            // uv
            Vector2[] uvs = meshFilter.mesh.uv;
            if (null != uvs && 0 < uvs.Length)
            {
                int i = 0;
                foreach (Vector2 v2 in uvs)
                {
                    // Example: index 3 with (0.5, 1) gives "uv1 [3] 0.5000  1.0000". AppendLine
                    // adds a second newline after the one in the format.
                    sb.AppendLine(string.Format("uv1 [{2}] {0:F4}  {1:F4}\n", v2.x, v2.y, i++));
                }
            }
            else
            {
                print("uv1 is empty\n");
            }
            print(sb.ToString());

            sb = new StringBuilder(1024);
            Vector2[] uv2s = meshFilter.mesh.uv2;
            if (null != uv2s && 0 < uv2s.Length)
            {
                int i = 0;
                foreach (Vector2 v2 in uv2s)
                {
                    sb.AppendLine(string.Format("uv2 [{2}] {0:F4}  {1:F4}\n", v2.x, v2.y, i++));
                }
            }
            else
            {
                print("uv2 is empty\n");
            }
            print(sb.ToString());
            print("Finished..\n");
        }
    }
}
