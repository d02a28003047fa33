/*
 * Animates rings of flat strips around the z axis at tunnelRadius, one ring per child mesh, and
 * fades them with the player's speed. Awake builds each child's quads and turns each child a
 * little further about z so the rings interleave. BoostStart and BoostEnd events switch the first
 * boostCount children on and off. Each frame, when SpeedFactor is at least 0.6 or a boost is on,
 * every strip shrinks, then regrows to a new random length, and its alpha follows the speed
 * factor. Otherwise alpha is zeroed.
 */
using UnityEngine;

namespace RALNEZO
{
    public class BoosterScreen : MonoBehaviour, EventManager.IHandler
    {
        /// <summary>
        /// Per-strip state: whether it is growing, its current target length, its current length
        /// and its base shrink speed.
        /// </summary>
        struct RectInfo
        {
            public bool     isFadeIn;
            public float    randMaxLength;
            public float    randLength;
            public float    speed;
        }

        // properties!
        public int          initRectCount = 18;
        public int          boostCount = 2;
        public float        tunnelRadius = 0.5f;                                                //  좌우 선 길이 0.5f (radius)
        public float        rectMinLength = 0.3f;                                               //  빛나는 선 최소 길이
        public float        rectMaxLength = 1.7f;                                               //  빛나는 선 최대 길이
        public float        rectWidth = 0.8f;                                                   //  빛나는 선 가로 길이
        public float        minSpeed = 0.5f;                                                    //  빛나는 선 최소 줄어드는 속도
        public float        maxSpeed = 0.8f;                                                    //  빛나는 선 최대 줄어드는 속도
        public float        fadeInSpeed = 6.0f;

        /// <summary>
        /// Replaced with initRectCount by each BoostInit(int), so this starting value is not what
        /// the animation uses.
        /// </summary>
        private int         rectCount = 18;
        private bool        isBoost = false;
        /// <summary>
        /// One mesh instance per child. vertice, colors and rectInfo below are single arrays that
        /// each BoostInit(int) replaces, so after Awake they hold the last child's data and every
        /// child mesh receives that same data.
        /// </summary>
        private Mesh[]            mesh;
        private Vector3[]         vertice;
        private Transform[]       child;
        private Color[]           colors;
        private RectInfo[]        rectInfo;



        void Awake()
        {
            // There must be at least boostCount children or the loop below goes out of range.
            // Children from index boostCount on stay active.
            child = new Transform[this.transform.childCount];
            mesh = new Mesh[child.Length];

            BoostInit();

            for (int i = 0; i < boostCount; i++)
            {
                child[i].gameObject.SetActive(isBoost);
            }
        }
        
        void Start()
        {
            BoostStart.Register(this);
            BoostEnd.Register(this);
        }

        void OnDestroy()
        {
            BoostStart.Unregister(this);
            BoostEnd.Unregister(this);

            for (int i = 0; i < child.Length; i++)
            {
                mesh[i].Clear();
                mesh[i] = null;
            }
        }

        /// <summary>
        /// Reached through the BoostStart and BoostEnd registrations in Start. Both events set
        /// isBoost and show or hide the first boostCount children to match.
        /// </summary>
        public void OnEvent(IEvent iEvent)
        {
            if (iEvent as BoostStart != null)
            {
                isBoost = true;

                for (int i = 0; i < boostCount; i++)
                {
                    child[i].gameObject.SetActive(isBoost);
                }
            }
            else if(iEvent as BoostEnd != null)
            {
                isBoost = false;

                for (int i = 0; i < boostCount; i++)
                {
                    child[i].gameObject.SetActive(isBoost);
                }
            }
        }

        void Update()
        {
            PlayerStock player = PlayerStock.Inst;
            float flatten = player.SpeedFactor;

            // Same as SpeedFactor >= 0.6. Below that and outside a boost, strips are hidden by
            // zeroing alpha and their lengths stop changing.
            if (!(flatten < 0.6f) || isBoost)
            {
                // Each UpdateAnimation call advances the shared rectInfo lengths by
                // Time.deltaTime, so with two children the strips move twice per frame.
                for (int i = 0; i < child.Length; i++)
                {
                    UpdateAnimation(mesh[i]);
                }
            }
            else
            {
                for (int i = 0; i < child.Length; i++)
                {
                    ClearAlpha(mesh[i]);
                }
            }
        }

        private void UpdateAnimation(Mesh mesh)
        {
            for (int i = 0; i < rectCount; i++)
            {
                // Quad i owns vertices 4i to 4i+3. Vertices 1 and 2 form its far edge along z.
                int             arrayIndex = i * 4;
                float           length = rectInfo[i].randLength;

                if (rectInfo[i].isFadeIn)
                {
                    length += fadeInSpeed * Time.deltaTime;
                }
                else
                {
                    // The shrink rate scales from 1x at full length to 2x near zero. With speed
                    // 0.6 and length at half of randMaxLength, the strip loses 0.6 * 1.5 = 0.9
                    // units per second.
                    length -= rectInfo[i].speed * (1f + (1f - (length / rectInfo[i].randMaxLength))) * Time.deltaTime;
                }

                // At zero a strip gets a new random target length and speed and grows at
                // fadeInSpeed. Once it passes the target it is clamped and starts shrinking again.
                if (length < 0)
                {
                    length = 0;
                    rectInfo[i].randMaxLength = Random.Range(rectMinLength, rectMaxLength);
                    rectInfo[i].speed = Random.Range(minSpeed, maxSpeed);
                    rectInfo[i].isFadeIn = true;
                }
                else if (rectInfo[i].randMaxLength < length)
                {
                    length = rectInfo[i].randMaxLength;
                    rectInfo[i].isFadeIn = false;
                }

                PlayerStock player = PlayerStock.Inst;
                // Outside a boost and above 0.6, alpha is measured from 0.6, otherwise from 0.2.
                // SpeedFactor 0.8 gives 0.4, and 0.5 during a boost gives 0.6.
                float flatten = (!isBoost && 0.6f < player.SpeedFactor) ? (player.SpeedFactor - 0.6f) * 2f : (player.SpeedFactor - 0.2f) * 2f;
                // Dividing by the length fraction makes alpha rise as a strip shortens. Flatten
                // 0.4 at half length gives 0.8.
                float colorFlow = flatten / (length / rectInfo[i].randMaxLength);

                colors[0 + arrayIndex].a = colorFlow;
                colors[1 + arrayIndex].a = colorFlow;
                colors[2 + arrayIndex].a = colorFlow;
                colors[3 + arrayIndex].a = colorFlow;

                // Only the far edge moves, and the near edge stays at z = 0.
                vertice[1 + arrayIndex].z = length;
                vertice[2 + arrayIndex].z = length;

                rectInfo[i].randLength = length;
            }

            mesh.vertices = vertice;
            mesh.colors = colors;
        }

        private void ClearAlpha(Mesh mesh)
        {
            for (int i = 0; i < rectCount; i++)
            {
                int             arrayIndex = i * 4;

                colors[0 + arrayIndex].a = 0.0f;
                colors[1 + arrayIndex].a = 0.0f;
                colors[2 + arrayIndex].a = 0.0f;
                colors[3 + arrayIndex].a = 0.0f;
            }

            mesh.colors = colors;
        }

        public void BoostInit()
        {
            int             childCount = 0;
            foreach (Transform meshChild in this.transform)
            {
                child[childCount] = meshChild;
                // MeshFilter.mesh gives this filter its own mesh instance, so these edits do not
                // change a shared mesh asset.
                mesh[childCount] = meshChild.GetComponent<MeshFilter>().mesh;

                BoostInit(childCount++);
            }
        }

        private void BoostInit(int childCount)
        {
            rectCount = initRectCount;
            mesh[childCount].Clear();

            int             arrayCount = 4 * rectCount;
            vertice = new Vector3[arrayCount];
            Vector2[]       uvs = new Vector2[arrayCount];
            int[]           indices = new int[6 * rectCount];
            rectInfo = new RectInfo[rectCount];

            // Each child turns a further 90/rectCount degrees about z. With 18 strips that is 5
            // degrees, while strips within one child are 20 degrees apart.
            child[childCount].transform.localRotation = Quaternion.AngleAxis((90.0f / rectCount) * childCount, new Vector3(0.0f, 0.0f, 1.0f));
            int             verticeIndex = 0;
            for (int i = 0; i < rectCount; i++)
            {
                int               arrayIndex = i * 4;

                rectInfo[i].randMaxLength = Random.Range(rectMinLength, rectMaxLength);
                rectInfo[i].speed = Random.Range(minSpeed, maxSpeed);
                rectInfo[i].randLength = rectInfo[i].randMaxLength;
                rectInfo[i].isFadeIn = false;

                // Strip i starts as a quad at y = -tunnelRadius that is rectWidth wide and runs
                // from z = 0 to its length. It is then rotated about z by i * 360/rectCount
                // degrees.
                Quaternion rot = Quaternion.AngleAxis(i * (360.0f / rectCount), new Vector3(0.0f, 0.0f, 1.0f));
                vertice[0 + arrayIndex] = rot * new Vector3(-rectWidth/2f, -tunnelRadius, 0f);
                vertice[1 + arrayIndex] = rot * new Vector3(-rectWidth/2f, -tunnelRadius, rectInfo[i].randLength);
                vertice[2 + arrayIndex] = rot * new Vector3(rectWidth/2f, -tunnelRadius, rectInfo[i].randLength);
                vertice[3 + arrayIndex] = rot * new Vector3(rectWidth/2f, -tunnelRadius, 0f);

                //  ↓ 텍스쳐가 적용되는 순서 
                //  0 1
                //  3 2
                uvs[0 + arrayIndex] = new Vector2(0f, 0f);
                uvs[1 + arrayIndex] = new Vector2(1f, 0f);
                uvs[2 + arrayIndex] = new Vector2(1f, 1f);
                uvs[3 + arrayIndex] = new Vector2(0f, 1f);

                // Two triangles per quad: 0-1-2 and 0-2-3.
                indices[verticeIndex++] = 0 + arrayIndex;
                indices[verticeIndex++] = 1 + arrayIndex;
                indices[verticeIndex++] = 2 + arrayIndex;
                indices[verticeIndex++] = 0 + arrayIndex;
                indices[verticeIndex++] = 2 + arrayIndex;
                indices[verticeIndex++] = 3 + arrayIndex;
            }

            // Strips start white and fully transparent until Update sets alpha.
            colors = new Color[vertice.Length];
            for (int i = 0; i < vertice.Length; i++)
                colors[i] = new Color(1f, 1f, 1f, 0f);

            mesh[childCount].vertices = vertice;
            mesh[childCount].uv = uvs;
            mesh[childCount].triangles = indices;
            mesh[childCount].colors = colors;
        }
    }
}
