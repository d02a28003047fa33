/*
 * A Cell is one placed track tile. It wraps an ITrack defined in the tile's local space and links
 * to neighbouring cells through next and prev. Its queries convert world points to local space,
 * ask the track, and convert the results back, and the ParallelMove family walks across cells when
 * a move runs past the end of this track. OnDeployed must run in chain order so that each
 * totalLength builds on its predecessor's. BuildingAllocate must come before RegisterBuilding.
 */
using UnityEngine;
using RALNEZO;
using System;
using System.Collections.Generic;

namespace RALNEZO
{
    public class Cell : MonoBehaviour, EventManager.IHandler
    {
        public Renderer roadRender;
        public Renderer outsideRender;

        private long _index = 0;

        public long index
        {
            get { return _index; }
            set { _index = value; }
        }

        private double _totalLength = 0;

        public double totalLength
        {
            get { return _totalLength; }
        }

        /// <summary>
        /// Neighbours are held through Reference&lt;Cell&gt;. A null next or prev ends the forward
        /// or backward walk in ParallelMove.
        /// </summary>
        private Reference<Cell> _next = new Reference<Cell>();

        public Cell next
        {
            get { return _next.Get(); }
            set { _next.Set(value); }
        }

        private Reference<Cell> _prev = new Reference<Cell>();

        public Cell prev
        {
            get { return _prev.Get(); }
            set { _prev.Set(value); }
        }

        private ITrack _track = null;
        public ITrack track
        {
            get { return _track; }
            set { _track = value; }
        }

        Vector3 _localPosOfNextCell;
        public Vector3 localPosOfNextCell
        {
            get { return _localPosOfNextCell; }
            set { _localPosOfNextCell = value; }
        }

        private Transform _buildingHolder;
        public Transform buildingHolder { get { return _buildingHolder; } }
        private Transform _trafficHolder;
        public Transform trafficHolder { get { return _trafficHolder; } }
        private Transform _huvHolder;
        public Transform huvHolder { get { return _huvHolder; } }

        private Transform _randomboxHolder;
        public Transform randomboxHolder { get { return _randomboxHolder; } }


        /// <summary>
        /// Stays null until BuildingAllocate creates it, and RegisterBuilding appends to it.
        /// </summary>
        private LinkedList<GameObject> _buildings = null;
        public LinkedList<GameObject> buildings
        {
            get { return _buildings; }
            set { _buildings = value; }
        }

        // Use this for initialization
        public void Start()
        {
            // Holders are looked up by exact child name. DeepCopyTo fills the first three earlier,
            // because a clone starts inactive and its Start does not run until OnDeployed
            // activates it.
            _buildingHolder = transform.Find("BuildingHolder");
            _trafficHolder = transform.Find("TrafficHolder");
            _huvHolder = transform.Find("HUVHolder");
            _randomboxHolder = transform.Find("RandomBoxHolder");

            Evaluation.ASSERT(_randomboxHolder);
            Evaluation.ASSERT(_buildingHolder);
            Evaluation.ASSERT(_trafficHolder);
            Evaluation.ASSERT(_huvHolder);

            ConsoleEvent.Register(this);
            WeatherChanged.Register(this);

            ConsoleEvent.Register(this);

            // These are shared materials, so the textures assigned here reach every renderer that
            // uses them.
            roadRender.sharedMaterial.mainTexture = CellFactory.Inst.roadTex;
            outsideRender.sharedMaterial.mainTexture = CellFactory.Inst.outsideTex;
        }

        public void OnDestroy()
        {
            ConsoleEvent.Unregister(this);
            WeatherChanged.Unregister(this);

            ConsoleEvent.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is ConsoleEvent)
            {
                ConsoleEvent consoleEvent = iEvent as ConsoleEvent;

                if (consoleEvent.consoleType == Define.ConsoleAction.CommandInput)
                {
                    if ("building" != consoleEvent.command)
                    {
                        return;
                    }

                    // 빌딩.
                    if (null != _buildingHolder && _buildingHolder.childCount != 0)
                    {
                        // The first child's state decides the new state for all children, so mixed
                        // states end up uniform: if the first child is active, every building is
                        // hidden. Nothing is reported when the holder has no children.
                        bool toggle = _buildingHolder.GetChild(0).gameObject.activeInHierarchy;
                        toggle = !toggle;

                        foreach (Transform child in _buildingHolder)
                        {
                            child.gameObject.SetActive(toggle);
                        }

                        Console.ConsoleManager.OnSucceed(consoleEvent.command, toggle.ToString());
                    }
                }
            }
            else if (iEvent is WeatherChanged)
            {
                WeatherChanged weatherChanged = iEvent as WeatherChanged;

                // The weather material becomes the shared material but keeps this road's current
                // texture, which is written onto that shared weather material.
                GameObject road = this.transform.FindChild("Road").gameObject;
                MeshRenderer renderer = road.GetComponent<MeshRenderer>();
                Texture original = renderer.sharedMaterial.mainTexture;
                renderer.sharedMaterial = weatherChanged.track.material;
                renderer.sharedMaterial.mainTexture = original;
            }
            else if (iEvent is ConsoleEvent)
            {
                ConsoleEvent consoleEvent = iEvent as ConsoleEvent;

                if (consoleEvent.consoleType != Define.ConsoleAction.CommandInput)
                {
                    return;
                }

                ProcessConsoleCommand(consoleEvent.command, consoleEvent.args);
            }
        }

        private string[] shaders = null;
        private int idx = 0;

        private void ProcessConsoleCommand(string cmd, string[] args)
        {
            if ("track" != cmd) { return; }

            if (args == null || args.Length == 0)
            {
                return;
            }

            if (shaders == null)
            {
                shaders = new string[4];
                shaders[0] = "Reflective/Diffuse";
                shaders[1] = "Reflective/Bumped Diffuse";
                shaders[2] = "Reflective/Bumped Unlit";
                shaders[3] = "Reflective/Bumped VertexLit";
            }

            // idx moves before it is used, so the first track command selects index 1 and later
            // commands cycle through 2, 3 and 0.
            ++idx;
            if (idx == 4)
                idx = 0;

            // 도로.
            {
                GameObject road = this.transform.FindChild("Road").gameObject;
                MeshRenderer renderer = road.GetComponent<MeshRenderer>();
                renderer.sharedMaterial.shader = Shader.Find(shaders[idx]);
                Dev.Log.Normal("Track shader : " + shaders[idx]);
            }
        }

        public void OnDeployed(long index)
        {
            this.index = index;

            name = string.Format("Cell_{0}", index);

            Utility.SetActiveRecursive(gameObject, true);

            // The first cell of the chain starts at cellRadius, and each later cell adds its own
            // track length to its predecessor's total, so prev must be deployed first. With
            // cellRadius 10 and track lengths of 20 and then 15.7, the second and third cells get
            // 30 and 45.7.
            if (null == prev)
            {
                _totalLength = MonoSingletonUndying<Pref>.Inst.cellCreation.buildtime.cellRadius;
            }
            else
            {
                _totalLength = prev._totalLength + track.lengthAbs;
            }
        }

        public void DeepCopyTo(Cell target)
        {
            // The clone starts with index 0 and its own track made from this one, and the raw
            // drift track is copied across rather than rebuilt. buildings and the random-box
            // holder are left for BuildingAllocate and Start.
            target._index = 0;

            target._track = ITrack.Create(_track);

            target._track.SetRawDriftTrack(_track.GetRawDriftTrack());

            target._localPosOfNextCell = _localPosOfNextCell;

            target._buildingHolder = target.transform.Find("BuildingHolder");
            target._trafficHolder = target.transform.Find("TrafficHolder");
            target._huvHolder = target.transform.Find("HUVHolder");
        }

        public void RegisterBuilding(GameObject building)
        {
            // The building's current world position and rotation are read as values local to this
            // cell and then placed relative to the cell. With the cell at (0, 0, 100) turned 90°
            // about y, a building at (5, 0, 0) ends at (0, 0, 95). Parenting first and setting the
            // world values afterwards keeps the placement independent of the holder's own
            // transform.
            Vector3 localPos = building.transform.position;
            Quaternion localRot = building.transform.rotation;

            localPos = transform.rotation * localPos;

            building.SetParent(_buildingHolder);
            building.transform.rotation = transform.rotation * localRot;
            building.transform.position = transform.position + localPos;

            _buildings.AddLast(building);
        }

        public Vector3 GetCatmulControlPoint()
        {
            //제어점으로 리턴한다. 즉, 현재 셀의 초기점에 해당한다.
            return Vector3.zero;
        }

        public bool IsOnSurface(Vector3 worldPoint, bool transformToLocal = false)
        {
            // The renderer's world bounds, grown by 1 in height, give a quick rejection before the
            // exact track test.
            Bounds bounds = new Bounds();
            bounds = this.renderer.bounds;
            bounds.Expand(new Vector3(0, 1, 0));

            if (!bounds.Contains(worldPoint))
            {
                return false;
            }

            Vector3 localPoint = worldPoint;

            // The track works in this cell's local space; with transformToLocal false, the point
            // is passed on as given.
            if (transformToLocal)
            {
                localPoint = this.transform.InverseTransformPoint(worldPoint);
            }

            return track.IsOnSurface(localPoint);
        }

        public bool SnapToCenter(Vector3 worldPoint, out Vector3 snapPoint, out Vector3 trackDir)
        {
            snapPoint = Vector3.zero;
            trackDir = Vector3.zero;

            // Outside the bounds, both outputs stay zero and false is returned. Otherwise the snap
            // point and direction come back in world space.
            Bounds bounds = new Bounds();
            bounds = this.renderer.bounds;
            bounds.Expand(new Vector3(0, 1, 0));

            if (!bounds.Contains(worldPoint))
            {
                return false;
            }

            Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);

            track.SnapToCenter(localPoint, out snapPoint, out trackDir);

            trackDir = this.transform.rotation * trackDir;

            snapPoint = this.transform.TransformPoint(snapPoint);

            return true;
        }

        public float DistanceFromCenterLine(Vector3 worldPoint)
        {
            // No bounds check is made here, so the result is whatever the track reports for the
            // local point, even far from this cell.
            Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);
            return track.Distance(localPoint);
        }

        public Vector3 ParallelMove(Vector3 worldPoint, float moveScalar, ref CarStock.PositionInfo posInfo, out Quaternion rotation)
        {
            Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);
            // Remained is the distance left on this track from the point. When the move is longer
            // than that and a next cell exists, the point jumps to the exit point and becomes the
            // next cell's entry in world space, and the leftover distance is moved there. This
            // recurses through as many cells as needed: remained 3 with a move of 5 leaves 2 for
            // the next cell. Without a next cell, the whole move goes to this track.
            float remained = _track.Remained(localPoint);

            if (remained < moveScalar && null != next)
            {
                Vector3 exit = _track.ParallelExitPoint(localPoint);
                Vector3 entry = this.transform.TransformPoint(exit);
                float scalarRemained = moveScalar - remained;
                return next.ParallelMove(entry, scalarRemained, ref posInfo, out rotation);
            }
            else
            {
                Vector3 result = _track.ParallelMove(localPoint, moveScalar, out rotation, ref posInfo);

                result = this.transform.TransformPoint(result);

                // The track returns a local rotation, so the cell's rotation is applied to turn it
                // into a world rotation.
                rotation = transform.rotation * rotation;

                return result;
            }
        }

        public Vector3 ParallelMove(Vector3 worldPoint, float moveScalar)
        {
            Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);
            float remained = _track.Remained(localPoint);

            if (remained < moveScalar && null != next)
            {
                Vector3 exit = _track.ParallelExitPoint(localPoint);
                Vector3 entry = this.transform.TransformPoint(exit);
                float scalarRemained = moveScalar - remained;
                return next.ParallelMove(entry, scalarRemained);
            }
            else
            {
                Vector3 result = _track.ParallelMove(localPoint, moveScalar);
                result = this.transform.TransformPoint(result);
                return result;
            }
        }

        public Vector3 ParallelMove(Vector3 worldPoint, float moveScalar, out Cell cell)
        {
            // cell starts as this cell and is overwritten by each recursive call, so it ends as
            // the cell where the move stops.
            cell = this;

            Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);
            float remained = _track.Remained(localPoint);

            if (remained < moveScalar && null != next)
            {
                Vector3 exit = _track.ParallelExitPoint(localPoint);
                Vector3 entry = this.transform.TransformPoint(exit);
                float scalarRemained = moveScalar - remained;
                return next.ParallelMove(entry, scalarRemained, out cell);
            }
            else
            {
                Vector3 result = _track.ParallelMove(localPoint, moveScalar);
                result = this.transform.TransformPoint(result);
                return result;
            }
        }

        public Vector3 ParallelMoveInverse(Vector3 worldPoint, float moveScalar, ref CarStock.PositionInfo posInfo, out Quaternion rotation)
        {
            Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);
            // This mirrors the forward move: it measures what is left toward this track's start
            // and hands the leftover to prev.
            float remained = _track.RemainedInverse(localPoint);

            if (remained < moveScalar && null != prev)
            {
                Vector3 exit = _track.ParallelExitPointInverse(localPoint);
                Vector3 entry = this.transform.TransformPoint(exit);
                float scalarRemained = moveScalar - remained;
                return prev.ParallelMoveInverse(entry, scalarRemained, ref posInfo, out rotation);
            }
            else
            {
                Vector3 result = _track.ParallelMoveInverse(localPoint, moveScalar, out rotation, ref posInfo);

                result = this.transform.TransformPoint(result);

                rotation = transform.rotation * rotation;

                return result;
            }
        }

        public Vector3 ParallelMoveInverse(Vector3 worldPoint, float moveScalar)
        {
            Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);
            float remained = _track.RemainedInverse(localPoint);

            if (remained < moveScalar && null != prev)
            {
                Vector3 exit = _track.ParallelExitPointInverse(localPoint);
                Vector3 entry = this.transform.TransformPoint(exit);
                float scalarRemained = moveScalar - remained;
                return prev.ParallelMoveInverse(entry, scalarRemained);
            }
            else
            {
                Vector3 result = _track.ParallelMoveInverse(localPoint, moveScalar);
                result = this.transform.TransformPoint(result);
                return result;
            }
        }

        public Vector3 ParallelMoveInverse(Vector3 worldPoint, float moveScalar, out Cell cell)
        {
            cell = this;

            Vector3 localPoint = this.transform.InverseTransformPoint(worldPoint);
            float remained = _track.RemainedInverse(localPoint);

            if (remained < moveScalar && null != prev)
            {
                Vector3 exit = _track.ParallelExitPointInverse(localPoint);
                Vector3 entry = this.transform.TransformPoint(exit);
                float scalarRemained = moveScalar - remained;
                return prev.ParallelMoveInverse(entry, scalarRemained, out cell);
            }
            else
            {
                Vector3 result = _track.ParallelMoveInverse(localPoint, moveScalar);
                result = this.transform.TransformPoint(result);
                return result;
            }
        }

        public void CreateDriftTracks(float offset)
        {
            track.CreateDriftTracks(offset);
        }

        public void GetDriftTracks(LinkedList<ITrack> tracks)
        {
            // The cell's transform is passed along with the list to be filled.
            track.GetDriftTracks(this.transform, tracks);
        }

        public void BuildingAllocate()
        {
            if (_buildings != null) return;  // 이미 호출한 적 있음.

            // The list is created before allocating so that RegisterBuilding has somewhere to
            // append. It also marks the cell as allocated, even when no BuildingAllocator exists.
            _buildings = new LinkedList<GameObject>();

            // this 셀에 맞는 빌딩을 할당하는 코드, BuildingAllocator.cs에 빌딩 할당 시스템 참고하고 쓰면 됨.
            if (null != BuildingAllocator.Inst)
            {
                BuildingAllocator.Inst.Allocate(this);
            }
        }
    }
}
