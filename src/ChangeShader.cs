/*
 * Swaps a car's materials to an unlit shader until the player comes close, then puts the original
 * shaders back. A ChangeCarBody event aimed at this object records each material's shader, sets
 * every material to OpaqueUnlit and starts polling the distance every 0.5 s after a 1 s delay.
 * When outline LOD is on and the player is within outLineDist, the stored shaders are restored and
 * polling stops. OnDestroy destroys every material kept as a key.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
    public class ChangeShader : MonoBehaviour, EventManager.IHandler
    {
        Shader simpleToon;
        Dictionary<Material, Shader> shaderDic = new Dictionary<Material, Shader>();
        Transform tx;
        Transform player;

        void Awake() {
            tx = transform;
            // Player.Inst must already exist when this Awake runs.
            player = Player.Inst.transform;
            Evaluation.ASSERT(player);
            simpleToon = Shader.Find("RALNEZO/Opaque/OpaqueUnlit");
        }

        void OnEnable() {
            ChangeCarBody.Register(this);
        }

        void OnDisable() {
            ChangeCarBody.Unregister(this);

        }
        void OnDestroy() {
            foreach(var kvp in shaderDic) {
                Destroy(kvp.Key);
            }
            shaderDic.Clear();
            shaderDic = null;
            simpleToon = null;
            player = null;
            tx = null;
        }

        public void OnEvent(IEvent iEvent) {
            // An exact type comparison, so events of any type derived from ChangeCarBody are
            // ignored.
            if (iEvent.GetType() != typeof(ChangeCarBody))
                return;
            ChangeCarBody eTmp = iEvent as ChangeCarBody;
            GameObject GOref = eTmp.gameObjRef.Target as GameObject;
            Evaluation.ASSERT(gameObject);
            Evaluation.ASSERT(GOref);
            if (gameObject.GetInstanceID() != GOref.GetInstanceID())
                return;

            // Each event collects entries again; materials already stored keep their original shader,
            // and the check repeats with a new InvokeRepeating.
            CollectionShader(tx,ref shaderDic);
            
            InvokeRepeating("PlayerDistCheck", 1.0f, 0.5f);
        }

        /// <summary>
        /// Recurses into the children before handling this transform's own renderer.
        /// </summary>
        private void CollectionShader(Transform trans, ref Dictionary<Material, Shader> dic) {
            
            foreach(Transform child in trans) {
                CollectionShader(child, ref dic);
            }
            
            Renderer render = trans.renderer ;
            if(null == render)
                return;
            // A renderer whose shared material has this name is left untouched.
            if ("Default-Diffuse (Instance)" == render.sharedMaterial.name)
                return;
            int cnt = render.materials.Length;
            for(int i =0; i < cnt; ++i) {
                if (!shaderDic.ContainsKey(render.materials[i]))
                    shaderDic.Add(render.materials[i], render.materials[i].shader);
                // Every material gets the unlit shader, including ones whose original shader was
                // stored by an earlier event.
                render.materials[i].shader = simpleToon;
            }
            render.gameObject.AddComponent<DestroyMaterial>();
        }
        private void PlayerDistCheck() {
            LODPref lodPref = MonoSingletonUndying<Pref>.Inst.lod;
            // With outline LOD off this returns without cancelling, so polling keeps running and
            // the shaders are never restored.
            if(false == lodPref.outLineLOD) {
                return;
            }
            Vector3 dist = tx.position - player.position;
            float sqrDist = dist.sqrMagnitude;
            // Compares squared lengths. With outLineDist 20 the limit is 400, so a player 15 units
            // away (225) triggers the restore.
            if(sqrDist < (lodPref.outLineDist * lodPref.outLineDist))
            {
                SetVisualShader();
            }
        }

        private void SetVisualShader() {
            foreach(var kvp in shaderDic) {
                kvp.Key.shader = kvp.Value;
            }
            CancelInvoke("PlayerDistCheck");
        }
    }
}
