/*
 * Positions a Projector under the sibling "Geometry" transform. It keeps the projector at its
 * starting height and turns it to follow the geometry's yaw. Awake caches references and starts
 * with the projector disabled. DcStart schedules PlayerFrustumDistCheck, which rebuilds the
 * geometry bounds and the main camera frustum every 0.2 s and switches the projector off when the
 * car is off screen or beyond the configured distance from the player. A ChangeCarBody event for
 * this geometry resizes the projector to the largest child mesh. Position is updated in
 * DcFixedUpdate only while the projector is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
    public class ProjectorController : DCIngameMonoFast, EventManager.IHandler
    {
        #region vars

        private float originY;
        private Transform tx;
        private Transform geometry;
        private Transform playerTx;
        private Projector projector;

        /// <summary>
        /// Stays null until the first periodic check, so OnEvent cannot enable the projector before
        /// then.
        /// </summary>
        private Plane[] frustum;
        private Bounds objBounds;
        /// <summary>
        /// Filled on the first UpdateBound call and reused on every later call.
        /// </summary>
        private LinkedList<Renderer> renders;

        #endregion

        #region implements Unity interface

        void Awake()
        {
            this.tx = this.transform;
            this.originY = this.tx.position.y;

            this.geometry = this.tx.parent.FindChild("Geometry");
            Evaluation.ASSERT(this.geometry);

            this.projector = this.tx.GetComponent<Projector>();
            Evaluation.ASSERT(this.projector);

            // Only OnEvent and PlayerFrustumDistCheck ever turn the projector back on.
            this.projector.enabled = false;
        }

        protected override void DcStart()
        {
            this.playerTx = GameObject.FindWithTag("SYS_Player").transform;

            // The method is called by name, so this string must match PlayerFrustumDistCheck;
            // first call after 1 s, then every 0.2 s.
            InvokeRepeating("PlayerFrustumDistCheck", 1f, 0.2f);
        }

        void OnEnable()
        {
            ChangeCarBody.Register(this);
        }

        void OnDisable()
        {
            ChangeCarBody.Unregister(this);
        }

        void OnDestroy()
        {
            this.tx = null;
            this.geometry = null;
            this.projector = null;
            this.frustum = null;
        }

        void FixedUpdate()
        {
            this.fixedUpdate.Invoke();
        }

        protected override void DcFixedUpdate()
        {
            // Skipping this while disabled saves the transform work for cars that are hidden or
            // far away.
            if (!this.projector.enabled) return;

            PojectionPositionCalc();
        }

        #endregion

        public void OnEvent(IEvent iEvent)
        {
            if (typeof(ChangeCarBody) != iEvent.GetType()) return;

            ChangeCarBody a = iEvent as ChangeCarBody;
            Transform t = a.geomTxRef.Target as Transform;

            // Compares instance IDs so that body changes on other cars are ignored.
            if (this.geometry.GetInstanceID() != t.GetInstanceID()) return;

            UpdateBound();

            MeshFilter[] filters = this.geometry.GetComponentsInChildren<MeshFilter>();
            Vector3 maxsize = Vector3.zero;

            // find more wider geometry part. (ex, body, wheels...)
            foreach (MeshFilter each in filters)
            {
                // Compares local mesh bounds by squared size; for example (2,1,4) gives 21 and
                // wins over (1,1,1), which gives 3.
                Vector3 size = each.mesh.bounds.size;
                if (maxsize.sqrMagnitude < size.sqrMagnitude)
                    maxsize = size;
            }

            // With maxsize (2,1,4) the aspect is 2/1 = 2 and orthographicSize is 1, so the
            // projected area spans the mesh's x and y extents.
            this.projector.aspectRatio = Mathf.Abs(maxsize.x) / Mathf.Abs(maxsize.y);
            this.projector.orthographicSize = Mathf.Abs(maxsize.y);

            if (null != this.frustum && GeometryUtility.TestPlanesAABB(this.frustum, this.objBounds))
            {
                this.projector.enabled = true;
            }
        }

        void UpdateBound()
        {
            if (null == renders)
            {
                renders = new LinkedList<Renderer>();
                Utility.CollectRenderer(geometry.gameObject, ref renders);
            }

            // With no renderers, objBounds keeps its previous value, or the default zero bounds on
            // the first call.
            if (0 == renders.Count)
                return;

            LinkedListNode<Renderer> node = renders.First;
            // Starts from the first renderer's bounds instead of a default Bounds, so the world
            // origin is not pulled into the box.
            this.objBounds = node.Value.bounds;

            for (node = node.Next; null != node; node = node.Next)
                this.objBounds.Encapsulate(node.Value.bounds);
        }

        void PojectionPositionCalc()
        {
            // move
            Vector3 geomPt = this.geometry.position;
            // Keeps the height captured in Awake so the projector does not rise and fall with the
            // body.
            geomPt.y = this.originY;

            // rotate
            float geomRotY = this.geometry.rotation.eulerAngles.y;
            Quaternion yRot = Quaternion.AngleAxis(geomRotY, Vector3.up);
            Quaternion rot = Quaternion.AngleAxis(90f, Vector3.right);

            // translate & apply
            transform.position = geomPt;
            // Tilts the projector 90° about X, then applies the geometry's yaw about world up.
            transform.rotation = yRot * rot;
        }

        void PlayerFrustumDistCheck()
        {
            #region invisible frustum check

            UpdateBound();
            this.frustum = GeometryUtility.CalculateFrustumPlanes(Camera.main);

            // An off-screen car is disabled whatever its distance from the player.
            if (!GeometryUtility.TestPlanesAABB(this.frustum, this.objBounds))
            {
                projector.enabled = false;
                return;
            }

            #endregion
            #region check distance

            float playerDist = Vector3.Distance(this.playerTx.position, this.geometry.position);

            // Enabled only when the player is at or within projectorCheckDist of the geometry.
            if(Pref.Inst.interAct.projectorCheckDist < playerDist)
                projector.enabled = false;
            else
                projector.enabled = true;

            #endregion
        }
    }
}
