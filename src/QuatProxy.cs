/*
 * Plain value type holding four public floats: x, y, z and w.
 */
namespace RALNEZO
{
    public struct QuatProxy
    {
        public float x;
        public float y;
        public float z;
        public float w;
    }
}
