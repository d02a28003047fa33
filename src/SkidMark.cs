/*
 * Draws a flat tire mark under a wheel as an Effect subclass that renders a mesh instead of sound
 * or particles. Open attaches a MeshFilter and takes the owner Transform as the wheel. Play places
 * the object at the wheel's ground position and collapses the strip there. Each FixedUpdate then
 * shifts out the oldest vertex pair and adds a new pair across the wheel's heading. Stop only
 * detaches the wheel, so the drawn mark stays visible.
 */
using UnityEngine;

namespace RALNEZO
{
    public class SkidMark : Effect
    {
        /// <summary>
        /// Replaces Effect's Awake, so the audio and particle arrays are never gathered and the
        /// base paths see null. rectCount and rectWidth come from build-time preferences.
        /// </summary>
        protected override void Awake()
        {
            rectCount = MonoSingletonUndying<Pref>.Inst.fx.buildtime.skidRectCount;
            rectWidth = MonoSingletonUndying<Pref>.Inst.fx.buildtime.skidWidth;

            Evaluation.ASSERT(renderer);

            InitGeom();

            input.Init();
            SetVisible(true);
        }

        /// <summary>
        /// Left empty so that activation neither resets input nor clears targetNode, which Open
        /// sets.
        /// </summary>
        protected override void OnEnable()  {   }
        protected override void OnDisable() {   }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            vertices = null;
            indexs = null;

            mesh = null;
            wheel = null;
        }

        protected override void FixedUpdate()
        {
            DrawSkid();
        }


        /// <summary>
        /// Builds rectCount + 1 vertex pairs. u is 1 on one side and 0 on the other, and v counts
        /// pairs, so the texture repeats once per quad along the strip. Quad k joins pair k to pair
        /// k+1 with two triangles.
        /// </summary>
        private void InitGeom()
        {
            vertices = new Vector3[(rectCount + 1) * 2];
            uvs = new Vector2[(rectCount + 1) * 2];
            indexs = new int[rectCount * 6];

            int remains = 0;
            //initialize aside(vertices) position and uv
            for (int i = 0; i < (rectCount + 1) * 2; i += 2)
            {
                vertices[i] = Vector3.forward;
                vertices[i + 1] = Vector3.forward;

                uvs[i]     = new Vector2(1.0f, remains);
                uvs[i + 1] = new Vector2(0.0f, remains);

                remains++;
            }

            //initialize index
            for (int i = 0; i < (rectCount * 6); i += 6)
            {
                indexs[i] = (i / 6) * 2;
                indexs[i + 1] = (i / 6) * 2 + 1;
                indexs[i + 2] = (i / 6) * 2 + 2;
                indexs[i + 3] = (i / 6) * 2 + 3;
                indexs[i + 4] = (i / 6) * 2 + 2;
                indexs[i + 5] = (i / 6) * 2 + 1;
            }
        }


        private void DrawSkid()
        {
            if (false == renderer.enabled)
                return;

            if (null == wheel || null == mesh)
                return;

           
            Vector3 pos = wheel.position;
			pos.y = 0.0f;

            // Skips the step while the wheel has moved less than about 0.032 units (squared length
            // 0.001) since the last drawn pair. oldPos is not updated then, so small moves add up
            // until one passes the threshold.
            Vector3 forward = pos - oldPos;
            //Normalize
            if (forward.sqrMagnitude < 0.001f) return;
            forward.Normalize();

            mesh.Clear();



            // dir * right is the sideways axis of the heading. The new pair sits tempStartOffset
            // behind the wheel and rectWidth to each side, so the strip is 2 * rectWidth wide.
            // Subtracting startingPos makes the points relative to the object, which Play placed
            // at startingPos.
            Quaternion dir = Quaternion.LookRotation(forward);
            for (int i = 0; i < (vertices.Length - 2); i++)
            {
                vertices[i] = vertices[i + 2];
            }
            float tempStartOffset = MonoSingletonUndying<Pref>.Inst.fx.buildtime.skidFrameStartOffset;

            Vector3 v1 = (pos - (forward * tempStartOffset)) - startingPos + dir * Vector3.right * rectWidth;
            Vector3 v2 = (pos - (forward * tempStartOffset)) - startingPos + dir * Vector3.left  * rectWidth;
            vertices[vertices.Length - 2] = v1;
            vertices[vertices.Length - 1] = v2;
            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = indexs;
            mesh.RecalculateNormals();


            mesh.Optimize();
            oldPos = pos;
        }

        private void InitVetices(Vector3 pos)
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i] = pos;
            }
        }

        public void SetVisible(bool visible)
        {
            renderer.enabled = visible;
        }


        /// <summary>
        /// Needs an owner Transform, whose name labels the mesh and the GameObject as "SkidMark_"
        /// plus that name.
        /// </summary>
        public override void Open(EffectInput newInput)
        {
            input = newInput;
            targetNode.Target = input.owner.Target;

            // hold this instance
            mesh = gameObject.AddComponent<MeshFilter>().mesh;
            Evaluation.ASSERT(mesh);
            var wheel = targetNode.Target as Transform;
            mesh.name = "SkidMark_" + wheel.name;
            gameObject.name = mesh.name;
        }

        /// <summary>
        /// Collapses every vertex onto the local origin, which is startingPos, so the first drawn
        /// quads grow out from where the mark began.
        /// </summary>
        public override void Play()
        {
            wheel = targetNode.Target as Transform;
            startingPos = wheel.position;
            startingPos.y = 0;
            this.transform.position = startingPos; //this is offset base because we renew the skid mark to 0,0,0
            InitVetices(Vector3.zero);

            SetVisible(true);
        }

        /// <summary>
        /// Clearing wheel ends drawing at once; Pause then runs by name through Invoke one second
        /// later.
        /// </summary>
        public override void Stop()
        {
            wheel = null;
            Invoke("Pause", 1.0f); 
        }
        
        /// <summary>
        /// Reports renderer visibility rather than sound or particles, so a stopped mark still
        /// counts as playing while it is shown.
        /// </summary>
        public override bool IsPlaying()
        {
            return renderer.enabled;
        }

        public override void SetPitch(float pitch)
        {
            Dev.Log.Normal("[RALNEZO] SkidMark(SetPitch()) - This method is not used.");
        }

        public override void SetVolume(float vol)
        {
            Dev.Log.Normal("[RALNEZO] SetVolume(SetVolume()) - This method is not used.");
        }


        private Vector3[] vertices;
        private Vector2[] uvs;
        private int[] indexs;

        private Mesh mesh;

        private int rectCount;
        private float rectWidth;

        private Vector3 oldPos = Vector3.zero;
        private Transform wheel;

        private Vector3 startingPos = Vector3.zero;
    }
}
