/*
 * A component holding an inspector-assigned array of shaders.
 */
using UnityEngine;

namespace RALNEZO
{
    public class ShaderReference : MonoBehaviour
    {
        public Shader[] shaders;
    }
}
