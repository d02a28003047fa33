/*
 * Keeps a vehicle's neon underglow flat on the ground under its body and colored by the vehicle's
 * light decoration. On Awake and on each ChangeCarBody event for this object, it finds the
 * "dm/items/neon" child and its renderer. The texture is loaded once into a static field shared by
 * all instances. SetDecorationEvent messages for this vehicle's GID recolor it, and FixedUpdate
 * follows the body.
 */
using UnityEngine;

namespace RALNEZO
{
    public class NeonController : MonoBehaviour, EventManager.IHandler
    {
        private Transform neon;
        private Transform geom;
        private Renderer neonRender;
        private long vehicleGID;
        // 초기화
        static private Texture2D neonTexture = null;
        /// <summary>
        /// Holds Consts.invisible until Open with a color or a light decoration replaces it.
        /// </summary>
        private Color color = Consts.invisible;
        private AssetRequest assetRequest = AssetRequest.Create();

        public void Open(long gid)
        {
            vehicleGID = gid;
        }

        /// <summary>
        /// Open may run before the renderer or texture exists. In that case, the stored color is
        /// applied later by GetNeonAndRenderer or SetTexture.
        /// </summary>
        public void Open(long gid, Color col)
        {
            vehicleGID = gid;
            color = col;

            // Enable되더라도 아직 NeonRender를 셋팅 못했을 수도 있음
            if (null != neonRender && null != neonTexture)
            {
                SetTexture();
            }
        }

        void Awake()
        {
            GetNeonAndRenderer(transform);
            ChangeCarBody.Register(this);
            SetDecorationEvent.Register(this);
        }

        void FixedUpdate()
        {
            CalcNeonPosition();
        }

        void OnDestroy()
        {
            assetRequest.Cancel();
            ChangeCarBody.Unregister(this);
            SetDecorationEvent.Unregister(this);
            neon = null;
            geom = null;
            neonRender = null;
        }

        public void OnEvent(IEvent iEvent)
        {
            if (typeof(ChangeCarBody) == iEvent.GetType())
            {
                ChangeCarBody castedEvent = iEvent as ChangeCarBody;
                GameObject go = castedEvent.gameObjRef.Target as GameObject;
                // Events that carry another game object are ignored here.
                if (go.GetInstanceID() != gameObject.GetInstanceID())
                {
                    return;
                }
                geom = castedEvent.geomTxRef.Target as Transform;
                // 바디 게트
                Transform body = geom.Find("Body");
                Evaluation.ASSERT(body);
                // 바디 자식은 truck_body가 리턴됨
                GetNeonAndRenderer(body.GetChild(0));
            }
            else if (typeof(SetDecorationEvent) == iEvent.GetType())
            {
                // A zero GID means no Open call has set it, so decorations cannot be matched to
                // this vehicle.
                if (0 == vehicleGID)
                {
                    return;
                }
                SetDecorationEvent castedEvent = iEvent as SetDecorationEvent;
                if (castedEvent.vehicleGID == vehicleGID && castedEvent.action == Define.SetDecorationAction.CarLight)
                {
                    SetColor(castedEvent.attribLight);
                }
            }
        }

        /// <summary>
        /// If the lookup fails, neon becomes null, which stops CalcNeonPosition and SetColor until
        /// a later body change finds one.
        /// </summary>
        private void GetNeonAndRenderer(Transform vehicle)
        {
            // 이하는 기존 코드
            string rootPath = "dm/items/neon";
            // find 
            neon = vehicle.Find(rootPath);
            if (null == neon)
            {
                Dev.Log.Warning("[RALNEZO] Cannot find neon dummy. obj [" + gameObject.name + "]");
                return;
            }
            // cache
            neonRender = neon.GetComponent<Renderer>();
            Evaluation.ASSERT(neonRender);
            // color
            neonRender.material.color = color;

            // asset
            if (null == neonTexture)
            {
                // Each instance that finds no cached texture starts its own request. Several loads
                // can therefore be in flight until the first one completes and fills the static
                // field.
                assetRequest.LoadAsync(ABType.Raw_Etc, "Raw/Etc/neon.png", OnNeonTexLoaded);
            }
            else
            {
                SetTexture();
            }
        }

        void OnNeonTexLoaded(ref AssetRequest request)
        {
            Evaluation.ASSERT(request.Asset);
            neonTexture = request.Asset as Texture2D;
            SetTexture();
        }

        private void SetTexture()
        {
            Evaluation.ASSERT(neonTexture);
            Evaluation.ASSERT(neonRender);
            // In Unity, reading material gives this renderer its own material copy, and the
            // texture and color go on that copy.
            neonRender.material.mainTexture = neonTexture;
            neonRender.material.color = color;
            neonRender.gameObject.AddComponent<DestroyMaterial>();
        }

        private void SetColor(RALNEZO.Content.Flyweight.ItemAttrib.Light attribLight)
        {
            if (null == neon || null == neonRender)
            {
                return;
            }
            // A null light attribute turns the neon invisible instead of keeping the old color.
            color = attribLight != null ? attribLight.color : Consts.invisible;
            neonRender.material.color = color;
        }

        private void CalcNeonPosition()
        {
            if (null == neon || null == geom)
            {
                return;
            }
            // position
            Vector3 geomPos = geom.position;
            // Zeroing y pins the neon to the ground plane at height 0. The Euler (90, yaw, 0)
            // below lays it flat and turns it only with the body's yaw, ignoring pitch and roll.
            geomPos.y = 0;
            neon.position = geomPos;
            // rotation
            float geomRotationY = geom.rotation.eulerAngles.y;
            neon.rotation = Quaternion.Euler(90, geomRotationY, 0);
        }

        public void SetNeoneActive(bool isActive)
        {
            if (null == neon)
            {
                return;
            }
            Dev.Log.Warning("Force Enable : " + isActive);
            neon.gameObject.SetActive(isActive);
        }
    }
}
