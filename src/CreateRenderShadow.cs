/*
 * Builds blurred top-down shadow textures for vehicles and puts them on a quad named Shadow under
 * the vehicle. An AppearVehicles event creates or reuses the quad at once, with a lobby variant. A
 * LostRTShadow event waits one fixed update and puts a texture back on the existing quad.
 * MakeRenderTexture keeps one RenderTexture per key and, on a miss, renders the vehicle from a
 * downward orthographic camera with every material swapped to the shadow shader, blurs the result
 * in place, then restores the materials. objBounds is shared state set inside MakeRenderTexture
 * and read afterwards to scale the quad, so the texture must be made before the quad is sized.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO
{
    public class CreateRenderShadow : MonoBehaviour, EventManager.IHandler
    {
        public Shader renderTexShadow;
        public Shader blur;
        public GameObject shadowPrefab;
        Camera renderCam;
        Material blurMat;
        /// <summary>
        /// Original material arrays, one per renderer; AlphaSetting appends and AlphaReset takes
        /// from the front, so each renderer gets its own array back only if Recursive visits
        /// renderers in the same order both times.
        /// </summary>
        LinkedList<Material[]> matList = new LinkedList<Material[]>();
        /// <summary>
        /// Set by every MakeRenderTexture call, even when the texture comes from the pool.
        /// </summary>
        Bounds objBounds;
        public float defaultAlpha = 0.4f;
        /// <summary>
        /// Sizes are rounded to the nearest power of two before use, so 500 would become 512.
        /// </summary>
        public int textureWidth = 512;
        public int textureHeight = 512;
        public int blurIteration = 3;
        public float blurSpread = 0.6f;

        void Awake() {
            Evaluation.ASSERT(renderTexShadow);
            Evaluation.ASSERT(blur);
            Evaluation.ASSERT(shadowPrefab);

            blurMat = new Material(blur);

            Evaluation.ASSERT(blurMat);

            // The camera sits on this object, so moving this transform in DrawVehicleShadow moves
            // the camera.
            renderCam = gameObject.AddComponent<Camera>();
            Evaluation.ASSERT(renderCam);

            renderCam.clearFlags = CameraClearFlags.Color;
            renderCam.backgroundColor = Color.clear;
            renderCam.isOrthoGraphic = true;
            LostRTShadow.Register(this);
            AppearVehicles.Register(this);
            // The camera is disabled so it does not render every frame; the object stays active, so
            // LostRTShadow can start its coroutine. DrawVehicleShadow turns the camera on only briefly.
            renderCam.enabled = false;
        }

		void OnApplicationPause (bool paused) {
            if (paused) {
                // Pausing destroys every pooled texture and resets the count, so later requests
                // render their textures again.
                renderCnt = 0;
                foreach (KeyValuePair<string, RenderTexture> kvp in pool)
                {
                    Destroy(kvp.Value);
                }
                pool.Clear();
            }
		}

        void OnDestroy() {
            LostRTShadow.Unregister(this);
            AppearVehicles.Unregister(this);
            matList.Clear();
            matList = null;
            Object.DestroyImmediate(blurMat);
            blurMat = null;
            renderCam = null;
            renderTexShadow = null;
            shadowPrefab = null;
            renderCnt = 0;
        }
        /// <summary>
        /// The weak references may be dead, which makes geomTx null, and then a null geometry is
        /// passed on.
        /// </summary>
        public void OnEvent(IEvent iEvent) {
            // The weak references may have died, in which case null objects are passed on and the
            // handlers exit or assert.
            if (iEvent.GetType() == typeof(LostRTShadow)) {
                LostRTShadow eTmp = iEvent as LostRTShadow;
                GameObject GOref = eTmp.gameObjRef.Target as GameObject;
                Transform geomTx = eTmp.geomTxRef.Target as Transform;
                GameObject geomGO = null != geomTx ? geomTx.gameObject : null;
                StartCoroutine(WaitingCreateShadow(GOref, geomGO, eTmp.prefabName));
            }
            else if (iEvent.GetType() == typeof(AppearVehicles)) {
                AppearVehicles eTmp = iEvent as AppearVehicles;
                GameObject GOref = eTmp.gameObjRef.Target as GameObject;
                Transform geomTx = eTmp.geomTxRef.Target as Transform;
                GameObject geomGO = null != geomTx ? geomTx.gameObject : null;
                if (eTmp.isLobby) {
                    CreateLobbyShadow(GOref, geomGO, eTmp.prefabName);
                }
                else
                {
                    Create(GOref, geomGO, eTmp.prefabName);
                }
            }
        }

        /// <summary>
        /// Three cases: root without geometry hides an existing Shadow child, root with geometry
        /// builds the shadow, and both null asserts. A null root with geometry does nothing.
        /// </summary>
        void Create(GameObject root, GameObject go, string key) {

            if (null == go && null != root) {
                Transform shadowTx = root.transform.Find("Shadow");
                if (null != shadowTx) {
                    shadowTx.gameObject.SetActive(false);
                }
            }
            else if (null != go && null != root) {
                NeonController neonCtrl = root.GetComponentInChildren<NeonController>();
                // On player and friend layers the neon is switched off before the capture and back
                // on once the quad is set up.
                if (MonoSingletonUndying<Layers>.Inst.playerLayer == go.layer || MonoSingletonUndying<Layers>.Inst.friendLayer == go.layer) {
                    if (null == neonCtrl) {
                        Dev.Log.Warning("[RALNEZO] This vehicle not have NeonController... [" + root.name + "]");
                    }
                    else {
                        neonCtrl.SetNeoneActive(false);
                    }
                }

                Transform quad = root.transform.Find("Shadow");
                if (null == quad) {
                    // A missing quad is made from the prefab and named Shadow so later Find calls
                    // locate it.
                    GameObject quadGo = Instantiate(shadowPrefab) as GameObject;
                    quad = quadGo.transform;
                    quad.name = "Shadow";
                }

                Renderer render = quad.GetComponent<Renderer>();
                render.enabled = true;

                if (render != null) {
                    string shaderName = render.sharedMaterial.shader.name;
                    Evaluation.ASSERT(shaderName.StartsWith("RALNEZO"));
                }

                // render.material gives this renderer its own material instance, which now shows
                // the pooled texture.
                render.material.mainTexture = MakeRenderTexture(key, go, false); ;
                quad.gameObject.AddComponent<DestroyMaterial>();

                quad.parent = root.transform;
                quad.gameObject.layer = go.layer;
                quad.position = go.transform.position;
                // Combines the vehicle's rotation with the prefab's own rotation, so the quad
                // keeps the prefab's orientation relative to the car.
                quad.rotation = go.transform.rotation * shadowPrefab.transform.rotation;

                // objBounds here comes from the MakeRenderTexture call above, so this sizing must
                // stay after that call.
                Vector3 quadSize = objBounds.size;
                quadSize.z = 1.0f;
                quad.localScale = quadSize;

                quad.gameObject.SetActive(true);

                if (null != neonCtrl) {
                    neonCtrl.SetNeoneActive(true);
                }
            }
            else if(null == go && null == root){
                Evaluation.ASSERT(false, "Vehicle Instance null..");
            }
        }
        /// <summary>
        /// Waits one fixed update, then exits if either object is gone. Unlike Create, it needs an
        /// existing Shadow quad and does not reparent or reposition it.
        /// </summary>
        System.Collections.IEnumerator WaitingCreateShadow(GameObject root, GameObject go, string key) {

            yield return new WaitForFixedUpdate();
            if (null == root) {
                yield break;
            }
            if (null == go) {
                yield break;
            }

            NeonController neonCtrl = root.GetComponentInChildren<NeonController>();
            if (MonoSingletonUndying<Layers>.Inst.playerLayer == go.layer || MonoSingletonUndying<Layers>.Inst.friendLayer == go.layer) {
                if (null == neonCtrl) {
                    Dev.Log.Warning("[RALNEZO] This vehicle not have NeonController... [" + root.name + "]");
                }
                else {
                    neonCtrl.SetNeoneActive(false);
                }
            }

            Transform quad = root.transform.Find("Shadow");
            Evaluation.ASSERT(quad);
            Renderer render = quad.GetComponent<Renderer>();
            render.enabled = true;

            if (render != null) {
                string shaderName = render.material.shader.name;
                Evaluation.ASSERT(shaderName.StartsWith("RALNEZO"));
            }

            RenderTexture rt = MakeRenderTexture(key, go, false);
            render.material.mainTexture = rt;
            quad.gameObject.AddComponent<DestroyMaterial>();
            

            Vector3 quadSize = objBounds.size;
            quadSize.z = 1.0f;
            quad.localScale = quadSize;
            quad.gameObject.SetActive(true);

            if (null != neonCtrl) {
                neonCtrl.SetNeoneActive(true);
            }
        }

        /// <summary>
        /// Differs from Create in three ways: the neon and Shadow child are looked up on the
        /// geometry object, the quad is parented to it, and isLobby widens the capture.
        /// </summary>
        void CreateLobbyShadow(GameObject root, GameObject go, string key) {
            if (null == root || null == go) {
                return;
            }
            NeonController neonCtrl = go.GetComponent<NeonController>();
            if (null != neonCtrl) {
                neonCtrl.SetNeoneActive(false);
            }
            Transform quad = go.transform.Find("Shadow");
            if (null == quad) {
                GameObject quadGo = Instantiate(shadowPrefab) as GameObject;
                quad = quadGo.transform;
                quad.name = "Shadow";
            }

            Evaluation.ASSERT(quad);
            Renderer render = quad.GetComponent<Renderer>();
            if (render != null) {
                string shaderName = render.material.shader.name;
                Evaluation.ASSERT(shaderName.StartsWith("RALNEZO"));
            }
            render.enabled = true;

            RenderTexture rt = MakeRenderTexture(key, go, true);
            render.material.mainTexture = rt;
            quad.gameObject.AddComponent<DestroyMaterial>();

            quad.parent = go.transform;
            quad.gameObject.layer = go.layer;
            quad.position = go.transform.position;
            quad.rotation = go.transform.rotation * shadowPrefab.transform.rotation;

            Vector3 quadSize = objBounds.size;
            quadSize.z = 1.0f;
            quad.localScale = quadSize;
            quad.gameObject.SetActive(true);

            if (null != neonCtrl) {
                neonCtrl.SetNeoneActive(true);
            }
        }

        /// <summary>
        /// Static, so the count is shared by all instances; it counts textures created since the
        /// last pause or destroy.
        /// </summary>
        private static int renderCnt = 0;
        Dictionary<string, RenderTexture> pool = new Dictionary<string, RenderTexture>();

        RenderTexture MakeRenderTexture(string key, GameObject go, bool isLobby) {
            RenderTexture rt = null;
            objBounds = Utility.GetObjectBounds(go);

            // On a hit the stored texture is returned without redrawing, so every vehicle with the
            // same key shares one texture.
            if (false == pool.TryGetValue(key, out rt)) {
                rt = new RenderTexture(Mathf.ClosestPowerOfTwo(textureWidth), Mathf.ClosestPowerOfTwo(textureHeight), 24, RenderTextureFormat.ARGB32);
                rt.generateMips = false;
                rt.useMipMap = false;
                DrawVehicleShadow(go, rt, isLobby);
                pool.Add(key, rt);
                renderCnt++;
                Dev.Log.Warning("RenderTexture Count : " + renderCnt);
            }
            return rt;
        }
        void DrawVehicleShadow(GameObject go, RenderTexture rt, bool isLobby) {

            go.Recursive(AlphaSetting);
            
            // Camera Setting...
            renderCam.enabled = true;

            // Swaps y and z, so size.y holds the bounds depth and size.z the height. Bounds of 2 x
            // 1.5 x 4 give size (2, 4, 1.5) and put the camera 9 units above the vehicle.
            Vector3 size = objBounds.size;
            size.y = objBounds.size.z;
            size.z = objBounds.size.y;


            Vector3 camPos = go.transform.position;
            camPos.y += size.y + 5.0f;
            transform.position = camPos;

            // Looking down, turned by the vehicle's rotation, so the image is taken in the
            // vehicle's own frame.
            Quaternion rot = Quaternion.LookRotation(Vector3.down);
            transform.rotation = go.transform.rotation * rot;

            // Only objects on the vehicle's layer are drawn into the texture.
            renderCam.cullingMask = 1 << go.layer;
            renderCam.aspect = size.x / size.z;

            // With size (2, 4, 1.5) the aspect is 1.33; the orthographic size is 0.75 + 0.1 = 0.85
            // normally, and 0.75 + 2.67 = 3.42 in the lobby.
            float factor = isLobby == true ? size.x * renderCam.aspect : 0.1f;
            renderCam.orthographicSize = size.z * 0.5f + factor;
            renderCam.targetTexture = rt;
            renderCam.Render();

            // blur
            RenderTexture tmp = RenderTexture.active;
            RenderTexture.active = rt;
            // Source and destination are the same texture; the blur works on quarter-size
            // temporaries and writes back only in the final Blit.
            blurRenderTexture(rt, rt);
            RenderTexture.active = tmp;

            renderCam.targetTexture = null;

            renderCam.enabled = false;
            // Puts back the materials saved by AlphaSetting now that the capture is done.
            go.Recursive(AlphaReset);
        }


        /// <summary>
        /// A 512 texture is blurred at 128. Each pass writes into a new temporary and releases the
        /// previous one, so only one temporary is held at the end. With blurIteration 0 the result
        /// is just the downsample scaled back up.
        /// </summary>
        void blurRenderTexture(RenderTexture source, RenderTexture destination) {
            int rtW = source.width / 4;
            int rtH = source.height / 4;
        
            // downsample
            RenderTexture rt = RenderTexture.GetTemporary(rtW, rtH, 0);
            
            DownSample4x(source, rt);
            // 가우스를 다운샘플된 이미지에 수행합니다
            for(int i = 0; i < blurIteration; ++i) {
                RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH, 0);
                FourTapCone(rt, rt2, i);
                RenderTexture.ReleaseTemporary(rt);
                rt = rt2;
            }

            Graphics.Blit(rt, destination);
            RenderTexture.ReleaseTemporary(rt);
        }

        void DownSample4x(RenderTexture source, RenderTexture dest) {
            float off = 1.0f;
            Graphics.BlitMultiTap(source, dest, blurMat,
                new Vector2(-off, -off),
                new Vector2(-off, off),
                new Vector2(off, off),
                new Vector2(off, -off)
            );
        }
        public void FourTapCone(RenderTexture source, RenderTexture dest, int iteration) {
            // The tap offset grows per pass; with spread 0.6 it is 0.5, 1.1 and then 1.7.
            float off = 0.5f + (iteration * blurSpread);
            Graphics.BlitMultiTap(source, dest, blurMat,
                new Vector2(-off, -off),
                new Vector2(-off, off),
                new Vector2(off, off),
                new Vector2(off, -off)
            );
        }
        /// <summary>
        /// Saves the renderer's current materials and replaces each slot with a new shadow-shader
        /// material whose _Alpha is defaultAlpha.
        /// </summary>
        public void AlphaSetting(GameObject go) {
            Renderer render = go.renderer;
            if (null != render) {
                matList.AddLast(render.materials);

                Material[] mats = new Material[render.materials.Length];

                for (int i = 0; i < mats.Length; ++i) {
                    mats[i] = new Material(renderTexShadow);
                    mats[i].SetFloat("_Alpha", defaultAlpha);
                }
                render.materials = mats;
            }
        }
        /// <summary>
        /// Gives this renderer the oldest saved array and removes it from the queue.
        /// </summary>
        public void AlphaReset(GameObject go) {
            Renderer render = go.renderer;
            if (null != render) {
                Material[] tmp = matList.First.Value;
                render.materials = tmp;
                matList.RemoveFirst();
            }
        }
    }
}
