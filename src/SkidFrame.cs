/*
 * Builds a vertical ribbon mesh that trails a wheel: five quads made of bottom and top vertex
 * pairs, placed relative to where StartFrame was called. StartFrame anchors the object at the
 * wheel's ground position and switches the per-step action to UpdateGeom. UpdateGeom drops the
 * oldest pair and appends a new one at the wheel. StopFrame hides the object and switches the
 * action back to a no-op.
 */
using UnityEngine;

namespace RALNEZO
{
    public class SkidFrame : MonoBehaviour
    {
        #region if merged GeomMng into this class

        MeshFilter filter;
        Vector3[]  vertices;
        Vector2[]  uvs;
        int[]      indexs;
        #endregion
        
        /// <summary>
        /// FixedUpdate calls whichever of NothingGeom or UpdateGeom is stored here, so starting and
        /// stopping need no flags.
        /// </summary>
        delegate void GeomAction();
        Transform wheel;
        GeomAction action;

        Vector3 oldPos = Vector3.zero;
        Vector3 startPoint = Vector3.zero;

        float height = 1.0f;
        float startOffset = 1.0f;

        private void Awake()
        {
            int rectCount = 5; /// num of frame
            height = MonoSingletonUndying<Pref>.Inst.fx.buildtime.skidFrameHeight;
            startOffset = MonoSingletonUndying<Pref>.Inst.fx.buildtime.skidFrameStartOffset;

            // Five quads need six vertex pairs and six indices each, giving 12 vertices and 30
            // indices.
            int vertextSize = (rectCount + 1) * 2;
            int indexSize = rectCount * 6;
            
            vertices = new Vector3[vertextSize];
            uvs      = new Vector2[vertextSize];
            indexs   = new int[indexSize];
            #region if merged GeomMng into this class

            Renderer renderer = gameObject.GetComponent<Renderer>();
            Evaluation.ASSERT(renderer);

            filter = gameObject.GetComponent<MeshFilter>();
            Evaluation.ASSERT(filter);
            #endregion
            action = NothingGeom;
        }

        private void Start()
        {
            InitGeom();
        }

        private void FixedUpdate()
        {
            action();
        }

        private void OnDestroy()
        {
            vertices = null;
            uvs = null;
            indexs = null;
        }

        /// <summary>
        /// u steps by loop/12, giving 0, 2/12 up to 10/12 along the ribbon, with v at 0.75 on the
        /// bottom and 1.0 on the top. Quad k uses triangles (2k, 2k+1, 2k+2) and (2k+3, 2k+2,
        /// 2k+1); for k = 0 these are 0,1,2 and 3,2,1.
        /// </summary>
        private void InitGeom()
        {
            int i = 0;
            for (int loop = 0; loop < vertices.Length; loop += 2)
            {
                vertices[loop] = Vector3.zero;
                vertices[loop+1] = Vector3.zero;

                uvs[loop] = new Vector2((float)loop / (float)(vertices.Length), 0.75f);
                uvs[loop + 1] = new Vector2((float)loop / (float)(vertices.Length), 1.0f);

                i++;
            }

            for (int loop = 0; loop<(indexs.Length); loop += 6)
            {
                indexs[loop] = (loop / 6) * 2;
                indexs[loop + 1] = (loop / 6) * 2 + 1;
                indexs[loop + 2] = (loop / 6) * 2 + 2;
                indexs[loop + 3] = (loop / 6) * 2 + 3;
                indexs[loop + 4] = (loop / 6) * 2 + 2;
                indexs[loop + 5] = (loop / 6) * 2 + 1;
            }

            Mesh mesh = filter.mesh;
            mesh.vertices   = vertices;
            mesh.uv         = uvs;
            mesh.triangles  = indexs;

            mesh.RecalculateNormals();
            mesh.Optimize();
        }

        private void UpdateGeom()
        {
            if (null == wheel)
                return;

            if(gameObject.activeSelf == false)
                return;

            // The object sits at startPoint with no rotation, so the wheel's ground offset from
            // startPoint is its local position. forward points back toward the previous point, so
            // adding startOffset pushes the new pair that far back along the trail. When the wheel
            // has not moved, Normalize gives zero and the pair lands at the wheel.
            Vector3 diff = wheel.position - startPoint;
            diff.y = 0f;
            Vector3 forward = oldPos - diff;
            forward.Normalize();
            diff = diff + forward * startOffset;
            // Shifts every vertex two slots down, discarding the oldest pair.
            for (int loop = 0; loop < vertices.Length - 2; loop++)
            {
                vertices[loop] = vertices[loop + 2];
            }
            
            vertices[vertices.Length-2] = diff;
            vertices[vertices.Length-1] = diff + Vector3.up * height;
            
            Mesh mesh = filter.mesh;
            mesh.Clear();
            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = indexs;
            
            mesh.RecalculateNormals();
            mesh.Optimize();
            
            oldPos = diff;
        }

        /// <summary>
        /// Collapses every vertex onto the wheel's current offset so the first frames do not
        /// stretch from stale positions.
        /// </summary>
        private void InitVertice()
        {
            Vector3 diff = wheel.position - startPoint;
            diff.y = 0f;

            for (int loop = 0; loop < vertices.Length; loop++)
                vertices[loop] = diff;

            oldPos = diff;
        }

        private void NothingGeom() { }

        public void StartFrame(Transform _wheel)
        {
            wheel = _wheel;
            startPoint = _wheel.position;
            startPoint.y = 0f;
            this.transform.position = startPoint;
            this.transform.rotation = Quaternion.identity;
            InitVertice();
            this.gameObject.SetActive(true);
            action = UpdateGeom;
        }

        public void StopFrame()
        {
            this.gameObject.SetActive(false);
            action = NothingGeom;
        }
    }
}
