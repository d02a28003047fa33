/*
 * Every frame, sets the camera's per-layer cull distances for the small, middle and large detail
 * layers from Pref's LOD settings. Other layers keep the camera's existing entries, and culling
 * uses spherical distance.
 */
using UnityEngine;

namespace RALNEZO
{
    public class ObjectCulling : MonoBehaviour
    {
        void Update()
        {
            Evaluation.ASSERT(null != camera);
            // [ 거리 설정 ]
            float[] cullDist = camera.layerCullDistances;
            if (null == cullDist)
            {
                // There is one entry for each of Unity's 32 layers.
                cullDist = new float[32];
            }
            cullDist[MonoSingletonUndying<Layers>.Inst.defaultSmallLayer] = MonoSingletonUndying<Pref>.Inst.lod.small.cullDistance;
            cullDist[MonoSingletonUndying<Layers>.Inst.defaultMiddleLayer] = MonoSingletonUndying<Pref>.Inst.lod.middle.cullDistance;
            cullDist[MonoSingletonUndying<Layers>.Inst.defaultLargeLayer] = MonoSingletonUndying<Pref>.Inst.lod.large.cullDistance;
            camera.layerCullDistances = cullDist;
            // [ 거리 설정 ] 구형태
            camera.layerCullSpherical = true;
        }
    }
}
