/*
 * Base component for a car that keeps its driving values and its place on the track. Driving
 * values are speed, pedal, per-step deltas and reverse flag; track place is a PositionInfo holding
 * the current cell and distances along it. Awake creates and initialises the PositionInfo before
 * running the overridable _Awake hook, and each Unity callback forwards to a protected virtual
 * hook of the same name. The cellIndex and cell setters each write both the index and the cell, so
 * the two stay paired. UpdateBounds walks Geometry/Body, gathers MeshRenderers into a temporary
 * list and merges their bounds into the public bounds field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RALNEZO;

namespace RALNEZO
{	
	public class CarStock : DCIngameMonoFast
	{
        private RALNEZO.Content.IFlyweight miFlyweigth;
        protected uint mIndex;
        protected float mCurSpeed;
        protected float mSpeedFactor;
        protected float mAccelPedal;

        protected float mAngleDelta;
        protected float mSpeedDelta;

        protected bool mReverseDrive;

        protected GameObject geometry;

        protected PositionInfo mPosInfo;

        /// <summary>
        /// UpdateSpeed copies this value into curSpeed, so a car that does not override it drives
        /// at 60 unless maxSpeed is changed.
        /// </summary>
        protected float mMaxSpeed = 60.0f;
        protected Vector3 mWorldDelta = Vector3.zero;
        protected Vector3 _prevPos = Vector3.zero;

        public Bounds bounds = new Bounds();
        private LinkedList<MeshRenderer> renderList;

        /// <summary>
        /// Track position record: Init clears the cell and all distances, Open zeroes only the
        /// index and distances, Close does nothing, and Dispose drops the cell reference.
        /// </summary>
        public class PositionInfo {
            public long cellIndex = 0L;
            private Cell _cell = null;
            public float shiftDist = 0.0f;
            public float centralDist = 0.0f;
            public float realDist = 0.0f;
            public Cell cell {
                get { return _cell; }
                set {
                    _cell = value;
                }
            }
            /// <summary>
            /// Reads cell.track, so it throws while cell is null; with a track length of 100 and
            /// centralDist 30 it gives 70.
            /// </summary>
            public float remainedCentralDist {
                get { return cell.track.lengthAbs - centralDist; }
            }
            public void Init() {
                cell = null;
                Open();
            }
            /// <summary>
            /// Keeps the cell reference while zeroing cellIndex, so after Open alone the index and
            /// cell can disagree until one of the owner's setters runs.
            /// </summary>
            public void Open() {
                cellIndex = 0L;
                shiftDist = 0.0f;
                centralDist = 0.0f;
                realDist = 0.0f;
            }
            public void Close() {}
            public void Dispose() {
                cell = null;
            }

        }
        public RALNEZO.Content.IFlyweight iFlyweight
        {
            get { return miFlyweigth; }
            set
            {
                miFlyweigth = value;
            }
        }

        public uint index
        {
            get { return mIndex; }
            set
            {
                mIndex = value;
            }
        }
        public float curSpeed {
            get { return mCurSpeed; }
            set {
                // Negative input is stored as 0, so -5 becomes 0 and 3 stays 3; NaN also becomes 0
                // because the comparison is false.
                mCurSpeed = 0.0f <= value ? value : 0.0f;
            }
        }
        public float maxSpeed {
            get { return mMaxSpeed; }
            set { mMaxSpeed = value; }
        }
        public float SpeedFactor {
            get { return mSpeedFactor; }
            set { mSpeedFactor = value; }
        }

        /// <summary>
        /// Read-only, and null before Awake and after OnDestroy.
        /// </summary>
        public PositionInfo posInfo {
            get { return mPosInfo; }
        }
        public Vector3 worldDelta
        {
            get { return mWorldDelta; }
            set { mWorldDelta = value; }
        }
        public float speedDelta
        {
            get { return mSpeedDelta; }
            set { mSpeedDelta = value; }
        }
        public float angleDelta
        {
            get { return mAngleDelta; }
            set { mAngleDelta = value; }
        }
        public bool reverseDrive {
            get { return mReverseDrive; }
            set { mReverseDrive = value; }
        }
        public virtual int laneNum {
            get; set;
        }
        /// <summary>
        /// The setter looks up the matching cell through CellManager, while the getter returns only
        /// the stored index.
        /// </summary>
        public long cellIndex {
            get { return mPosInfo.cellIndex; }
            set {
                mPosInfo.cellIndex = value;
                mPosInfo.cell = CellManager.Inst.GetCell(mPosInfo.cellIndex);
            }
        }
        public Vector3 prevPos {
            get { return _prevPos; }
            set { _prevPos = value; }
        }
        public float accelPedal {
            get { return mAccelPedal; }
            set { mAccelPedal = value; }
        }
        public string PrefabName { get; set; }
        /// <summary>
        /// PositionInfo is built before _Awake runs, so an override can already use posInfo and
        /// cellIndex.
        /// </summary>
        private void Awake() {
            mPosInfo = new PositionInfo();
            mPosInfo.Init();
            _Awake();
        }
        private void OnEnable() {
            _OnEnable();
        }
        /// <summary>
        /// posInfo is disposed and nulled before _OnDestroy runs, so an override of that hook must
        /// not read it.
        /// </summary>
        private void OnDestroy() {
            mPosInfo.Dispose();
            mPosInfo = null;
            _OnDestroy();
        }
        private void OnDisable() {
            _OnDisable();
        }
        protected virtual void _Awake() {}
        protected virtual void _OnEnable() {}
        protected virtual void _OnDisable() {}
        protected virtual void _OnDestroy() {}
        /// <summary>
        /// The setter stores the cell first and then copies its index, so passing null throws only
        /// after the cell has already been cleared.
        /// </summary>
        public Cell cell {
            get { return mPosInfo.cell; }
            set {
                mPosInfo.cell = value;
                mPosInfo.cellIndex = mPosInfo.cell.index;
            }
        }

        /// <summary>
        /// Recomputes bounds from every MeshRenderer under Geometry/Body. The car must have that
        /// child, and at least one MeshRenderer under it, or renderList is still null and the
        /// first read of it throws.
        /// </summary>
        public void UpdateBounds() {
            // A default Bounds is centred on the origin, so the box starts from the first
            // renderer's bounds instead.
            Transform body = transform.Find("Geometry/Body");
            body.Recursive(CollectMeshRenderer);
            bounds = renderList.First.Value.bounds;
            foreach(var render in renderList) {
                bounds.Encapsulate(render.bounds);
            }
            // The list is dropped after each call, so the next call collects renderers again
            // instead of appending to the old list.
            renderList.Clear();
            renderList = null;
        }
        /// <summary>
        /// Used as the per-object callback of Recursive; objects without a MeshRenderer are
        /// skipped, and the list is created on the first hit.
        /// </summary>
        private void CollectMeshRenderer(GameObject go) {
            MeshRenderer render = go.GetComponent<MeshRenderer>();
            if(null == render) {
                return;
            }
            if(null == renderList) {
                renderList = new LinkedList<MeshRenderer>();
            }
            renderList.AddLast(render);
        }
        /// <summary>
        /// The assignment goes through the curSpeed setter, so a negative maxSpeed yields a speed
        /// of 0.
        /// </summary>
        public virtual void UpdateSpeed() {
            curSpeed = maxSpeed;
        }

        /// <summary>
        /// Empty virtual hooks, so boost calls do nothing unless overridden.
        /// </summary>
        public virtual void InstancBoost() {
        }

        public virtual void BoostCancel() {
        }
	}
}
