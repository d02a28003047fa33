/*
 * Builds and follows a drift zone: a linked chain of ControlPoint objects, each wrapping one
 * ITrack piece, made from the drift tracks of cells passed to Register. Register joins each new
 * track to the tail by cutting, intersecting, tangent-bridging or line-filling, then appends a
 * long straight dummy point that the next Register removes first. RegisterControlPoint links each
 * point after lastCP and adds entrance gates and input areas at corners. At run time OnPlayerPass
 * moves currentCP along the chain and notifies DriftPath, while GetNextDistance and Predict walk
 * forward from currentCP.
 */
using UnityEngine;
using System.Collections.Generic;


namespace RALNEZO
{
    public class Zone
    {
        public static int         counts = 0;
        /// <summary>
        /// Incremented by Factory.Create, so zone indices start at 1.
        /// </summary>
        private static int              count = 0;

        public int                      index;

        /// <summary>
        /// Register sets startPos, triggeredCell and startCellIndex from the first point, and
        /// RegisterDummyControlPoint sets lastCellIndex.
        /// </summary>
        public UnityEngine.Vector3      startPos { get { return _startPos; } set { _startPos = value; } }
        public Cell                     triggeredCell { get { return _triggeredCell; } set { _triggeredCell = value; } }
        public long                     startCellIndex { get { return _startCellIndex; } set { _startCellIndex = value; } }
        public long                     lastCellIndex { get { return _lastCellIndex; } set { _lastCellIndex = value; } }
        /// <summary>
        /// The point the player last passed. A null Target means the player is not inside the zone.
        /// </summary>
        public System.WeakReference     currentCP = new System.WeakReference(null);
        public ControlPoint             firstCP;
        public ControlPoint             lastCP;

        private UnityEngine.Vector3     _startPos;
        private Cell                    _triggeredCell;
        private long                    _startCellIndex;
        private long                    _lastCellIndex;


        public class Factory
        { 
            public static Zone          Create()
            {
                return new Zone { 
                    index = ++count 
                };
            }
            /// <summary>
            /// Only clears the caller's variable. The zone's points are removed through OnRemove.
            /// </summary>
            public static void          Destroy(ref Zone zone)
            {
                zone = null;
            }
        }


        /// <summary>
        /// Links newPoint after lastCP and decides whether it starts a new drift corner. The first
        /// point of the chain always gets entrance gates. A later point gets them only when
        /// direction splitting is on, it is not a dummy, and the turn direction changes.
        /// </summary>
        private void    RegisterControlPoint(ControlPoint newPoint, bool dummy)
        {
            Evaluation.ASSERT(newPoint);

            // set first
            if (null == firstCP)
            {
                firstCP = newPoint;
            }

            // set link
            ControlPoint    oldLast = lastCP;
            newPoint.Link(this, oldLast, null);
            lastCP = newPoint;

            if (null == oldLast)
            {
                CreateDriftEnterance(newPoint);
            }
            else
            {
                if ( !dummy && Pref.Inst.drift.buildTime.splitDriftZoneWithDirection)
                {
                    bool    bCreateEnterance = false;

                    // Three cases. A curve after a line is compared with the point before the
                    // line. A line after a curve never starts a corner. Otherwise clockWise is
                    // compared directly.
                    bool    oldIsLine = oldLast.track.Is(Define.Track.Line);
                    bool    curIsLine = newPoint.track.Is(Define.Track.Line);

                    if (oldIsLine && !curIsLine)
                    {
                        // Steps back over at most two line points. If no earlier point exists, the
                        // curve counts as a new corner.
                        ControlPoint oldLast2 = oldLast.prev.Target as ControlPoint;
                        if (null != oldLast2 && oldLast2.track.Is(Define.Track.Line))
                        {
                            oldLast2 = oldLast2.prev.Target as ControlPoint;
                        }

                        if (null == oldLast2)
                        {
                            bCreateEnterance = true;
                        }
                        else if (oldLast2.track.clockWise != newPoint.track.clockWise)
                        {
                            bCreateEnterance = true;
                        }
                    }
                    else if (curIsLine && !oldIsLine)
                    {
                        // nothing to do
                    }
                    else if (oldLast.track.clockWise != newPoint.track.clockWise)
                    {
                        bCreateEnterance = true;
                    }

                    if (bCreateEnterance)
                    {
                        CreateDriftEnterance(newPoint);
                    }
                }
            }
        }
        private void    RegisterDummyControlPoint(Cell cell)
        {
            Evaluation.ASSERT(lastCP);
            Evaluation.ASSERT(lastCP.track);

            Vector3     end = lastCP.track.end + lastCP.track.endDir * 1000f;
            ITrack      dummyTrack = ITrack.Create(Define.Track.Line, lastCP.track.end, end, UnityEngine.Vector3.zero);
            CreateDummyPoint(cell, dummyTrack);

            // lastCP is now the dummy, whose cell was found at the old tail's end point, so this
            // records the cell where the real chain ends.
            if (null != lastCP.cell)
            {
                _lastCellIndex = lastCP.cell.index;
            }
        }

        /// <summary>
        /// Removes points from the head until none remain. The loop ends because RemovePoint
        /// advances firstCP.
        /// </summary>
        public void     OnRemove()
        {
            for (ControlPoint point = firstCP; null != point; point = firstCP)
            {
                RemovePoint(ref point);
            }
        }
        /// <summary>
        /// FindCell searches backward from newCell through prev, so a track start must lie on
        /// newCell or an earlier cell to get a cell. A cell with no drift tracks returns before any
        /// change, leaving the previous dummy in place.
        /// </summary>
        public void     Register(Cell newCell)
        {
            LinkedList<ITrack>      driftTracks = new LinkedList<ITrack>();

            newCell.GetDriftTracks(driftTracks);

            if (null == driftTracks.First)
            {
                return;
            }

            // Drops the previous call's dummy so new tracks attach to the real tail. On the first
            // call the chain is empty and this does nothing.
            RemoveDummyControlPoint();

            for (LinkedListNode<ITrack> node = driftTracks.First; null != node; node = node.Next)
            {
                ITrack      cur = node.Value;

                if (null == lastCP)
                {
                    CreatePoint(newCell, cur);

                    if (null == lastCP || null == lastCP.cell)
                    {
                        Evaluation.ASSERT(false);
                        CreatePoint(newCell, cur);
                    }

                    // The zone's start comes from the first track of the first cell that
                    // contributes tracks.
                    _triggeredCell = newCell;
                    _startCellIndex = lastCP.cell.index;
                    _startPos = lastCP.track.start;
                }
                else
                {
                    // Keeps only the Right and Left bits, so the test is whether the new track
                    // turns to the same side as the tail.
                    Define.Track    curLRTypeOnly = (lastCP.track.type & (Define.Track.Right | Define.Track.Left));
                    Define.Track    newLRTypeOnly = (cur.type & (Define.Track.Right | Define.Track.Left));

                    if (curLRTypeOnly == newLRTypeOnly)
                    {
                        // For example, half width 6 and drift line offset 2 give 4, which is
                        // passed to CutHalf as -4.
                        float           shiftAmount = Pref.Inst.track.buildtime.trackHalfWidth - Pref.Inst.drift.driftLineOffset;

                        // track movement
                        // cutting
                        Vector3         cuttingLinePos = newCell.prev.transform.position;
                        Quaternion      cuttingLineRot = newCell.prev.transform.rotation;

                        ITrack          t1 = null, t2 = null;
                        ITrack          inLine1 = null, inLine2 = null;
                        ITrack          t3 = null, t4 = null;

                        // The tail track is rebuilt as t1, from its own start to where t2, the cut
                        // of the previous cell's track, begins. t3 and t4 come from the new cell's
                        // track and from cur.
                        t2 = newCell.prev.track.CutHalf(false, cuttingLinePos, cuttingLineRot, -shiftAmount);
                        t1 = ITrack.Create(lastCP.track.type, lastCP.track.start, t2.start, lastCP.track.center);

                        cuttingLinePos = newCell.transform.position;
                        cuttingLineRot = newCell.transform.rotation;

                        t3 = newCell.track.CutHalf(true, cuttingLinePos, cuttingLineRot, -shiftAmount);
                        t4 = cur.CutHalf(false, Vector3.zero, Quaternion.identity, 0);

                        // When either cell track is a LineArc, a straight line bridges from t2's
                        // end to t3's start. Only one of the two is created, and they differ only
                        // in the name suffix.
                        if (newCell.prev.track.Is(Define.Track.LineArc))
                        {
                            inLine1 = ITrack.Create(Define.Track.Line, t2.end, t3.start, Vector3.zero);
                        }
                        else if (newCell.track.Is(Define.Track.LineArc))
                        {
                            inLine2 = ITrack.Create(Define.Track.Line, t2.end, t3.start, Vector3.zero);
                        }

                        // The tail is replaced by t1 (kept only if longer than 1 unit), t2, the
                        // optional bridge, t3 and t4, added in that order so the links follow
                        // track order.
                        RemoveLastControlPoint();

                        if (null != t1 && 1.0f < t1.lengthAbs)
                        {
                            GameObject obj = CreatePoint(newCell, t1);
                            obj.name = obj.name + "_cut1";
                        }
                        {
                            GameObject obj = CreatePoint(newCell, t2);
                            obj.name = obj.name + "_cut2";
                        }
                        if (null != inLine1)
                        {
                            GameObject obj = CreatePoint(newCell, inLine1);
                            obj.name = obj.name + "_cut23";
                        }
                        if (null != inLine2)
                        {
                            GameObject obj = CreatePoint(newCell, inLine2);
                            obj.name = obj.name + "_cut32";
                        }
                        {
                            GameObject obj = CreatePoint(newCell, t3);
                            obj.name = obj.name + "_cut3";
                        }
                        {
                            GameObject obj = CreatePoint(newCell, t4);
                            obj.name = obj.name + "_cut4";
                        }
                    }
                    else
                    {
                        // opposit arc

                        Vector3         intersectionPoint;
                        Vector3         tangent1, tangent2;
                        // For curves turning opposite ways, three joins are tried in order. First,
                        // cut both curves at their intersection. Failing that, bridge them with
                        // their common external tangent line. Failing that, keep the tail and add
                        // a straight line from its end to cur's start.
                        if (lastCP.track.ArcIntersect(cur, out intersectionPoint))
                        {
                            // split track and re-create tracks
                            ITrack          t1 = lastCP.track;
                            ITrack          tTmp1 = ITrack.Create(t1.type, t1.start, intersectionPoint, t1.center);
                            ITrack          t2 = cur;
                            ITrack          t2Tmp1 = ITrack.Create(t2.type, intersectionPoint, t2.end, t2.center);

                            // remove orignal last and new tracks
                            RemoveLastControlPoint();

                            // register remained part
                            GameObject      obj = CreatePoint(newCell, tTmp1);
                            obj.name = obj.name + "_inter1";
                            obj = CreatePoint(newCell, t2Tmp1);
                            obj.name = obj.name + "_inter2";
                        }
                        else if (lastCP.track.CommonExternalTangent(cur, out tangent1, out tangent2))
                        {
                            // split track and re-create tracks
                            ITrack          t1 = lastCP.track;
                            ITrack          t2 = cur;
                            ITrack          t1t1 = ITrack.Create(t1.type, t1.start, tangent1, t1.center);
                            ITrack          t1t2 = ITrack.Create(Define.Track.Line, tangent1, tangent2, Vector3.zero);
                            ITrack          t1t3 = ITrack.Create(t2.type, tangent2, t2.end, t2.center);

                            // remove orignal last and new tracks
                            RemoveLastControlPoint();

                            // register remained part
                            GameObject      obj = CreatePoint(newCell, t1t1);
                            obj.name = obj.name + "_tan1";
                            obj = CreatePoint(newCell, t1t2);
                            obj.name = obj.name + "_tan2";
                            obj = CreatePoint(newCell, t1t3);
                            obj.name = obj.name + "_tan3";
                        }
                        else
                        {
                            // no way... we need line
                            ITrack          t1 = lastCP.track;
                            ITrack          t1t2 = ITrack.Create(Define.Track.Line, t1.end, cur.start, Vector3.zero);

                            GameObject      obj = CreatePoint(newCell, t1t2);
                            obj.name = obj.name + "_fill";
                            CreatePoint(newCell, cur);
                        }
                    }
                }
            }

            RegisterDummyControlPoint(newCell);
        }
        /// <summary>
        /// Points created with a null cell, because FindCell found no cell under their track start,
        /// get another lookup from newCell. The walk runs from tail to head, and points that
        /// already have a cell are left alone.
        /// </summary>
        public void     OnCellAllocated(Cell newCell)
        {
            if (null == newCell)
            {
                return;
            }

            ControlPoint    cur = lastCP;
            while (null != cur)
            {
                if (null == cur.cell)
                {
                    Cell cell = FindCell(newCell, cur.track.start);
                    cur.cell = cell;
                }

                cur = cur.prev.Target as ControlPoint;
            }
        }
        /// <summary>
        /// Creates the point on the cell under the track start, links it at the tail, and draws a
        /// debug line when enabled. Callers rename the returned object to mark how the track was
        /// made.
        /// </summary>
        private GameObject CreatePoint(Cell startingCell, ITrack track)
        {
            Cell cell = FindCell(startingCell, track.start);

            GameObject      obj = ControlPoint.Factory.Create(track, cell);
            ControlPoint    newPoint = obj.GetComponent<ControlPoint>(); 
            RegisterControlPoint(newPoint, false);

            if (Pref.Inst.debug.drawDriftLine)
            {
                newPoint.CreateLine();
            }

            return obj;
        }

        /// <summary>
        /// Same as CreatePoint, but the point is registered as a dummy and gets no debug line.
        /// </summary>
        private GameObject CreateDummyPoint(Cell startingCell, ITrack track)
        {
            Cell cell = FindCell(startingCell, track.start);

            GameObject obj = ControlPoint.Factory.Create(track, cell);
            ControlPoint newPoint = obj.GetComponent<ControlPoint>();
            RegisterControlPoint(newPoint, true);

            return obj;
        }

        /// <summary>
        /// cp.cell must be set, since the starting position is measured from it. Each
        /// CreateDriftEnterArea returns through out the position and cell where its area ends, and
        /// the next gate and area start there, so the calls must keep this order.
        /// </summary>
        private void CreateDriftEnterance(ControlPoint cp)
        {
            float       distanceToStart = Pref.Inst.drift.inputArea.distanceToStart;
            DriftPref.InputArea.Area    badArea = Pref.Inst.drift.inputArea.goodArea;
            DriftPref.InputArea.Area    perfectArea = Pref.Inst.drift.inputArea.perfectArea;

            cp.isNewConer = true;

            Cell cell;
            var cell_transform = cp.gameObject.transform;
            // This works back from the corner by distanceToStart. It places gates 3,2,1,0 and,
            // between them, bad, perfect and bad input areas, so gate 0 lies farthest from the corner.
            Vector3         cur = cp.cell.ParallelMoveInverse(cell_transform.position, distanceToStart, out cell);
            CreateDriftGate(cp, cell, cur, 3);
            CreateDriftEnterArea(cp, cell, cur, badArea, out cur, out cell);
            CreateDriftGate(cp, cell, cur, 2);
            CreateDriftEnterArea(cp, cell, cur, perfectArea, out cur, out cell);
            CreateDriftGate(cp, cell, cur, 1);
            CreateDriftEnterArea(cp, cell, cur, badArea, out cur, out cell);
            CreateDriftGate(cp, cell, cur, 0);
        }
        /// <summary>
        /// Builds a trigger box spanning the full track width (2 x trackHalfWidth by 10 by 1) at
        /// pos, facing the move direction from SnapToCenter. The snapped position is not used. The
        /// kinematic Rigidbody keeps physics from moving it.
        /// </summary>
        private void CreateDriftGate(ControlPoint cp, Cell cell, Vector3 pos, int index)
        {
            Vector3     snapToCenterPos;
            Vector3     moveDir;
            cell.SnapToCenter(pos, out snapToCenterPos, out moveDir);

            float       trackHalfWidth = Pref.Inst.track.buildtime.trackHalfWidth;
            GameObject  go = GameObject.CreatePrimitive(PrimitiveType.Cube);
            go.transform.position = pos;
            go.transform.rotation = Quaternion.LookRotation(moveDir);
            go.transform.localScale = new Vector3(trackHalfWidth * 2f, 10f, 1f);
            go.collider.isTrigger = true;

            Rigidbody       rb = go.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

            go.name = index.ToString();
            go.layer = Layers.Inst.driftNoticeZoneLayer;
            go.SetParent(cp.gameObject);

            // Only the collider remains, so the gate is not drawn.
            Object.Destroy(go.renderer);
        }
        /// <summary>
        /// Makes a drawn mesh object for one input area of areaInfo.length from start, placed at
        /// cpCell's transform, and registers it on cp. pos and cell return where the area ends.
        /// </summary>
        private void CreateDriftEnterArea(ControlPoint cp, Cell cpCell, Vector3 start, DriftPref.InputArea.Area areaInfo, out Vector3 pos, out Cell cell)
        {
            GameObject      go = new GameObject(cp.name + "_driftEnterArea");
            MeshFilter      mf = go.AddComponent<MeshFilter>();
            Renderer        r = go.AddComponent<MeshRenderer>();

            Mesh            mesh = Utility.CreateMeshFromCell(cpCell, start, areaInfo.length, areaInfo.rectHeight, true, out pos, out cell);
            mf.mesh = mesh;
            r.sharedMaterial = areaInfo.material;
            var cp_transform = cpCell.gameObject.transform;
            go.transform.position = cp_transform.position;
            go.transform.rotation = cp_transform.rotation;

            cp.RegisterInputArea(go);
        }

        /// <summary>
        /// Walks back through prev from standardCell to the first cell whose surface contains
        /// point. Returns null when none does.
        /// </summary>
        public Cell     FindCell(Cell standardCell, Vector3 point)
        {
            Cell    cur = standardCell;
            while (null != cur)
            {
                if (cur.IsOnSurface(point, true))
                {
                    break;
                }
                cur = cur.prev;
            }

            return cur;
        }
        /// <summary>
        /// Points are compared by index. Passing the first point enters the zone only while no
        /// point is current, so passing it again does not notify twice. Passing the last point
        /// clears currentCP and leaves the zone, and any other point becomes current. With a single
        /// point, the enter branch wins.
        /// </summary>
        public void     OnPlayerPass(ControlPoint controlPoint)
        {
            if (firstCP.index == controlPoint.index)
            {
                if (null == currentCP.Target)
                {
                    currentCP.Target = controlPoint;
                    RALNEZO.DriftPath.Inst.OnPlayerEnterZone(this, controlPoint);
                }
            }
            else if (lastCP.index == controlPoint.index)
            {
                currentCP.Target = null;
                RALNEZO.DriftPath.Inst.OnPlayerLeaveZone(this);
            }
            else
            {
                currentCP.Target = controlPoint;
                RALNEZO.DriftPath.Inst.OnPlayerPassZone(this, controlPoint);
            }
        }

        /// <summary>
        /// Reports where the next corner starts and which way it turns, with toRight taken from
        /// clockWise. Without direction splitting, a player on or before the start cell gets the
        /// zone start. Otherwise it scans for the next isNewConer point, from firstCP when nothing
        /// is current, else from the point after currentCP. It returns false with zeroed outputs
        /// when none is found.
        /// </summary>
        public bool     GetNextDistance(out bool toRight, out Vector3 startingPos, out Cell startingCell)
        {
            Cell            playerCell = PlayerStock.Inst.cell;

            if (!Pref.Inst.drift.buildTime.splitDriftZoneWithDirection && playerCell.index <= startCellIndex)
            {
                startingCell = CellManager.Inst.GetCell(startCellIndex);
                startingPos = startPos;
                toRight = firstCP.track.clockWise;
                return true;
            }

            ControlPoint    cur = currentCP.Target as ControlPoint;
            ControlPoint    orignal = null == cur ? firstCP : cur.next.Target as ControlPoint;

            while (null != orignal)
            {
                if (orignal.isNewConer)
                {
                    toRight = orignal.track.clockWise;
                    startingPos = orignal.track.start;
                    startingCell = orignal.cell;
                    return true;
                }

                orignal = orignal.next.Target as ControlPoint;
            }

            toRight = false;
            startingPos = Vector3.zero;
            startingCell = null;
            return false;
        }
        /// <summary>
        /// Filled by Predict: the position and direction advanceTo ahead, the tracks involved, and
        /// the player's nearest point, direction and distance on the current track.
        /// </summary>
        public struct Prediction
        {
            public Vector3      predicPos;
            public Vector3      predicDir;
            public ITrack       playerTrack;
            public ITrack       predicTrack;
            public Vector3      snapPos;
            public Vector3      snapDir;
            public float        snapDist;
            /// <summary>
            /// playerTrack and predicTrack keep their values.
            /// </summary>
            public void Clear()
            {
                snapDist = 0.0f;
                predicPos = Vector3.zero;
                predicDir = Vector3.zero;
                snapPos = Vector3.zero;
                snapDir = Vector3.zero;
            }
        }
        /// <summary>
        /// currentCP must be set, else this asserts and returns false. predicPos starts at the
        /// player's position either way. The walk goes forward track by track, and the trailing
        /// dummy line gives it room past the last real track.
        /// </summary>
        public bool     Predict(float advanceTo, ref Prediction result)
        {
            Vector3     playerPos = ((MonoBehaviour)PlayerStock.Inst).transform.position;
            result.predicPos = playerPos;

            if (null == currentCP.Target)
            {
                Evaluation.ASSERT(false);
                return false;
            }

            ITrack          predic = null;
            ControlPoint    cur = currentCP.Target as ControlPoint;
            ControlPoint    playerOn = cur;
            result.playerTrack = cur.track;
            result.snapDist = playerOn.track.DistanceABS(playerPos);

            // A line track snaps to the nearest point on the line through start along endDir. An
            // arc snaps onto its circle and also returns the tangent direction.
            if ((cur.track.type & Define.Track.Line) == Define.Track.Line)
            {
                result.snapDir = cur.track.endDir;
                result.snapPos = Utility.Nearest(playerPos, cur.track.start, cur.track.endDir);
            }
            else
            {
                result.snapPos = Utility.Nearest(playerPos, cur.track.center, cur.track.radius, cur.track.clockWise, out result.snapDir);
            }

            float           remainedCur = 0.0f;
            while (null != cur)
            {
                remainedCur = cur.track.Remained(result.predicPos);
                if (advanceTo <= remainedCur)
                {
                    predic = cur.track;
                    break;
                }
                else
                {
                    advanceTo -= remainedCur;
                    result.predicPos = cur.track.end;
                    cur = cur.next.Target as ControlPoint;
                }
            }

            if (null == predic)
            {
                Evaluation.ASSERT(false);
                return false;
            }

            result.predicTrack = predic;

            // Example: advanceTo 30 with 10 remaining on the current track leaves 20. On a next
            // track of length 50, Remained from its start is 50, so distanceTo is 30 and
            // advanceDistance is 20 from that track's start.
            float           distanceTo = remainedCur - advanceTo;                   // 방향에 따라 다를 수 있음
            float           advanceDistance = predic.lengthAbs - distanceTo;
            Quaternion      resQuat;
            result.predicPos = predic.GetPosFromDistance(advanceDistance, 0.0f, out resQuat);
            result.predicDir = resQuat * Vector3.forward;

            return true;
        }

        /// <summary>
        /// Moves firstCP or lastCP off cp when it is an end, then unlinks and destroys it. OnRemove
        /// depends on firstCP advancing here.
        /// </summary>
        private void    RemovePoint(ref ControlPoint cp)
        {
            if (cp == firstCP)
            {
                firstCP = cp.next.Target as ControlPoint;
            }
            if (cp == lastCP)
            {
                lastCP = cp.prev.Target as ControlPoint;
            }

            cp.Unlink();
            ControlPoint.Factory.Destroy(ref cp);
        }
        /// <summary>
        /// lastCP is moved back before RemovePoint, so only the firstCP check there can still
        /// apply.
        /// </summary>
        private void    RemoveLastControlPoint()
        {
            if (null == lastCP)
            {
                return;
            }

            ControlPoint cp = lastCP;
            lastCP = cp.prev.Target as ControlPoint;

            RemovePoint(ref cp);
        }
        /// <summary>
        /// Same steps as RemoveLastControlPoint. It removes whatever point is last, which Register
        /// expects to be the dummy.
        /// </summary>
        private void    RemoveDummyControlPoint()
        {
            if (null == lastCP)
            {
                return;
            }

            ControlPoint cp = lastCP;
            lastCP = cp.prev.Target as ControlPoint;

            RemovePoint(ref cp);
        }

        /// <summary>
        /// Sums lengthAbs over the chain, including the dummy line when it is the tail.
        /// </summary>
        private float   CalculateLength()
        {
            float   length = 0.0f;

            for (ControlPoint cur = firstCP; null != cur; cur = cur.next.Target as ControlPoint)
            {
                length += cur.track.lengthAbs;
            }

            return length;
        }
    }
}
