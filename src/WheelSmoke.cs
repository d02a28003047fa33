/*
 * Draws wheel smoke as a mesh of rectCount upright quads of random size; this Effect subclass
 * renders no sound or particles. Awake builds every quad at the origin and hides the renderer.
 * Open attaches a MeshFilter and takes the owner Transform as the wheel; Play shows the mesh and
 * Stop hides it. While shown, each step in which the wheel has moved enough shifts the quads one
 * slot toward the front and puts a new quad at the wheel in the last slot.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
    public class WheelSmoke : Effect
    {
        /// <summary>
        /// One smoke quad with its own four vertices and UVs; copies of the struct share those
        /// arrays.
        /// </summary>
        struct Quad
        {
            public Vector3[] v;
            public Vector2[] uv;

            /// <summary>
            /// Local corners are (0,0,±size) and (0,2·size,±size), a vertical quad 2·size long and
            /// 2·size tall, with size drawn from range.x to range.y. LookRotation lines its length
            /// up with forward, and the quad is moved offsetDist behind pos. E.g. size 0.5, forward
            /// +Z, offsetDist 1 and pos at the origin give (0,0,-0.5), (0,0,-1.5), (0,1,-0.5) and
            /// (0,1,-1.5).
            /// </summary>
            public Quad(Vector3 pos, Vector3 forward, float offsetDist, Vector2 range)
            {
                float size = Random.Range(range.x, range.y);

                v = new Vector3[]
                {
               
                    Vector3.forward * size,
                    Vector3.back    * size,

                    new Vector3(0, 2, +1) * size,
                    new Vector3(0, 2, -1) * size
                };

                uv = new Vector2[]
                {
                    new Vector2(0, 0),
                    new Vector2(1, 0),
                    new Vector2(0, 1),
                    new Vector2(1, 1)
                };

                Quaternion rot = Quaternion.LookRotation(forward, Vector3.up);

                pos -= forward * offsetDist;

                for (int i = 0; i < v.Length; ++i)
                {
                    v[i] = pos + rot * v[i];
                }
            }
        }


        /// <summary>
        /// Holds rectCount quads whenever DrawSmoke is not running, in the same order as their
        /// vertex slots.
        /// </summary>
        List<Quad> quadList;

        Vector3[] vertices;
        Vector2[] uvs;
        int[] indexs;

        Mesh mesh;
        Transform wheel;

        int rectCount;
        Vector3 oldPos = Vector3.zero;

        /// <summary>
        /// Replaces Effect's Awake, so the base audio and particle arrays stay null; the mesh data
        /// is ready before anything is shown.
        /// </summary>
        protected override void Awake()
        {
            rectCount = MonoSingletonUndying<Pref>.Inst.fx.buildtime.smokeRectCount;

            Evaluation.ASSERT(renderer);

            InitMeshGeom();

            input.Init();
            SetVisible(false);
        }

        protected override void OnEnable()  {   }
        protected override void OnDisable() {   }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            vertices = null;
            uvs = null;
            indexs = null;
            wheel = null;
        }

        protected override void FixedUpdate()
        {
            DrawSmoke();
        }

        /// <summary>
        /// Quad i owns vertices 4i to 4i+3 and triangles (4i, 4i+1, 4i+2) and (4i+2, 4i+1, 4i+3);
        /// for i = 1 these are 4,5,6 and 6,5,7. Every quad starts at the origin facing +Z.
        /// </summary>
        private void InitMeshGeom()
        {
            vertices = new Vector3[rectCount * 4];
            uvs = new Vector2[rectCount * 4];
            indexs = new int[rectCount * 6];

            quadList = new List<Quad>();

            float startOffset = MonoSingletonUndying<Pref>.Inst.fx.smokeStartOffset;
            Vector2 range     = MonoSingletonUndying<Pref>.Inst.fx.smokeRange;

            int index = 0;
            //initialize pos, uv
            for (int i = 0; i < rectCount; ++i)
            {
                Quad quad = new Quad(Vector3.zero, Vector3.forward, startOffset, range);

                int wrtVertIndex = i * 4;
                for (int q = 0; q < 4; ++q)
                {
                    vertices[wrtVertIndex] = quad.v[q];
                    uvs[wrtVertIndex] = quad.uv[q];
                    wrtVertIndex++;
                }


                //initialize index
                int triVertIndex = i * 4;
                indexs[index++] = triVertIndex;
                indexs[index++] = triVertIndex + 1;
                indexs[index++] = triVertIndex + 2;
                indexs[index++] = triVertIndex + 2;
                indexs[index++] = triVertIndex + 1;
                indexs[index++] = triVertIndex + 3;

                quadList.Add(quad);
            }
        }

        private void DrawSmoke()
        {
            if (false == renderer.enabled)
                return;

            if (null == wheel)
                return;

            if (null == mesh)
                return;

            Vector3 pos = wheel.position;
            pos.y = 0.0f;

            // Skips the step while the wheel has moved less than 0.1 units (squared length 0.01)
            // since the last quad. oldPos stays put then, so slow movement adds up.
            Vector3 forward = pos - oldPos;
            if (forward.sqrMagnitude < 0.01f)
                return;
            forward.Normalize();
             
            mesh.Clear();
            
			SortRect();

			float startOffset = MonoSingletonUndying<Pref>.Inst.fx.smokeStartOffset;
            Vector2 randSize  = MonoSingletonUndying<Pref>.Inst.fx.smokeRange;
            // The new quad uses the wheel's world position with y zeroed, points along the
            // direction of travel, and fills the last four vertex slots that SortRect freed.
            Quad quad = new Quad(pos, forward, startOffset, randSize);

            vertices[vertices.Length - 4] = quad.v[0];
            vertices[vertices.Length - 3] = quad.v[1];
            vertices[vertices.Length - 2] = quad.v[2];
            vertices[vertices.Length - 1] = quad.v[3];

            quadList.Add(quad);

            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = indexs;
            mesh.RecalculateNormals();

            mesh.Optimize();

            oldPos = pos;
        }

        /// <summary>
        /// Moves each quad one slot forward and rewrites its four vertices, so the oldest quad in
        /// slot 0 is overwritten. It then drops the list's last entry, leaving rectCount - 1 quads
        /// until DrawSmoke adds the new one.
        /// </summary>
        private void SortRect()
        {
            for (int i = 0; i <rectCount - 1; ++i)
            {
                quadList[i] = quadList[i + 1];

                int wrtVertIndex = i * 4;

                vertices[wrtVertIndex] = quadList[i].v[0];
                vertices[wrtVertIndex + 1] = quadList[i].v[1];
                vertices[wrtVertIndex + 2] = quadList[i].v[2];
                vertices[wrtVertIndex + 3] = quadList[i].v[3];
            }

            quadList.RemoveAt(rectCount - 1);
        }

        public void SetVisible(bool isVisible)
        {
            renderer.enabled = isVisible;
        }

        /// <summary>
        /// Needs an owner Transform, whose name labels the mesh and the GameObject.
        /// </summary>
        public override void Open(EffectInput newInput)
        {
            input = newInput;
            targetNode.Target = input.owner.Target;

            // hold this instance
            mesh = gameObject.AddComponent<MeshFilter>().mesh;
            Evaluation.ASSERT(mesh);
            var        wheel = targetNode.Target as Transform;
            mesh.name        = "WheelSmoke_" + wheel.name;
            gameObject.name  = mesh.name;
        }

        public override void  Play()
        {
            wheel = targetNode.Target as Transform;
            SetVisible(true);
        }

        /// <summary>
        /// Hiding the renderer both stops DrawSmoke and makes IsPlaying return false.
        /// </summary>
        public override void Stop()
        {
            wheel = null;
            SetVisible(false);
        }

        public override bool IsPlaying()
        {
            return renderer.enabled;
        }

        public override void SetPitch(float pitch)
        {
            Dev.Log.Normal("[RALNEZO] SheelSmoke(SetPitch()) - This method is not used.");
        }

        public override void SetVolume(float vol)
        {
            Dev.Log.Normal("[RALNEZO] SheelSmoke(SetVolume()) - This method is not used.");
        }
    }
}
