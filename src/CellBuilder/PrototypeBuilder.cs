/*
 * Builds one hidden prototype cell for a track type on a hexagonal tile. Execute writes a
 * six-corner hexagon into the dummy cell prefab's mesh and instantiates that prefab at the origin.
 * CreateContent then takes the entry, exit, arc centre and next-cell offset from the corners, adds
 * gates, the ITrack, a collider and drift tracks, and widens the caller's running track-length
 * bounds. CreateTrackGeometries samples points along the track for GroundBuilder and Linebuilder.
 * Every corner index used later depends on the order Execute builds the corners in.
 */
using UnityEngine;
using RALNEZO;
using System.Collections.Generic;

namespace RALNEZO.CellBuilder
{
    public class PrototypeBuilder
    {
        private const int vertexCount = 6;

        public PrototypeBuilder()
        {
        }

        /// <summary>
        /// minTrackLen and maxTrackLen carry running extremes across calls, and each call can only
        /// lower the first or raise the second.
        /// </summary>
        public GameObject Execute(Define.Track track, Transform parent, ref float minTrackLen, ref float maxTrackLen)
        {
            CellCreationPref.BuildTime buildTime = MonoSingletonUndying<Pref>.Inst.cellCreation.buildtime;

            #region Shape, Transform & Mesh

            Vector3[] vertices = new Vector3[vertexCount];
            Vector2[] uvs = new Vector2[vertexCount];

            // cellRadius is the apothem, so dividing by cos 30° gives the corner distance, and the
            // -30° turn makes edge 0-1 face +z. With cellRadius 10, corner 0 is (-5.77, 0, 10),
            // corner 1 is (5.77, 0, 10) and corner 2 is (11.55, 0, 0); corners 3 to 5 are corners
            // 0 to 2 negated.
            Vector3 vec = Vector3.forward * (buildTime.cellRadius / Mathf.Cos(Mathf.Deg2Rad * 30));
            vec = Quaternion.AngleAxis(-30, Vector3.up) * vec;

            for (int i = 0; i < vertexCount; i++)
            {
                Quaternion quat = Quaternion.AngleAxis(60 * i, Vector3.up);
                vertices[i] = quat * vec;
                // UVs divide by cellRadius, so v spans 0 to 1 while u goes past that range at the
                // side corners: with radius 10, corner 2 gets u = 11.55 / 10 * 0.5 + 0.5 ≈ 1.08.
                float xPos = vertices[i].x / buildTime.cellRadius * 0.5f + 0.5f;
                float zPos = vertices[i].z / buildTime.cellRadius * 0.5f + 0.5f;
                uvs[i] = new Vector2(xPos, zPos);
            }

            Mesh mesh = CellFactory.Inst.dummyCellPrefab.GetComponent<MeshFilter>().mesh;

            mesh.vertices = vertices;
            mesh.uv = uvs;
            // Four triangles cover the hexagon, split along the diagonals 1-5, 1-4 and 2-4.
            mesh.triangles = new int[]
            {
                0, 1, 5, // triangle #1
			    1, 4, 5, // triangle #2
			    1, 2, 4, // triangle #3
			    2, 3, 4, // triangle #4
		    };

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            mesh.Optimize();

            GameObject baseCellGameObject = GameObject.Instantiate(CellFactory.Inst.dummyCellPrefab,
                Vector3.zero, Quaternion.identity) as GameObject;

            #endregion // Shape, Transform & Mesh

            #region Cell Object

            CreateContent(baseCellGameObject, track, parent, ref minTrackLen, ref maxTrackLen);

            #endregion // Cell Object

            return baseCellGameObject;
        }

        private void CreateContent(GameObject cellObj, Define.Track type, Transform parent, ref float minTrackLen, ref float maxTrackLen)
        {
            #region Cell

            // Every piece enters through the back edge 3-4. The sum of two adjacent corners is
            // twice their edge's midpoint, which is the centre of the neighbouring hexagon across
            // that edge.
            Mesh colMesh = cellObj.GetComponent<MeshFilter>().mesh;

            Vector3 enterPoint = (colMesh.vertices[3] + colMesh.vertices[4]) * 0.5f;
            Vector3 nextPoint = Vector3.zero;
            Vector3 exitPoint = Vector3.zero;
            Vector3 arcCenter = Vector3.zero;
            Vector3 enterPrePoint = Vector3.zero;

            int geometric = 200;
            Cell newCell = cellObj.GetComponent<Cell>();

            float LineArcDepth = MonoSingletonUndying<Pref>.Inst.track.buildtime.lineArcDepth;
            Define.Track lineArc = Define.Track.LineArc;

            // Short turns leave through an edge beside the entry edge and curve round the corner
            // the two edges share. With cellRadius 10, a short right runs from (0, 0, -10) to
            // (8.66, 0, -5) around corner 3, which is 5.77 from both ends.
            if ((type & Define.Track.Right) != 0 && (type & Define.Track.Short) != 0)
            {
                nextPoint = colMesh.vertices[2] + colMesh.vertices[3];
                exitPoint = nextPoint * 0.5f;
                arcCenter = colMesh.vertices[3];

                if ((type & lineArc) != 0)
                {
                    // With a straight lead-in, the arc centre becomes the point
                    // Utility.GetLineArcCenter returns from the entry, the edge corner and the
                    // lead-in depth. The final flag picks the turn side: true for right, false for
                    // left.
                    geometric /= 2;
                    enterPrePoint = colMesh.vertices[3];
                    arcCenter = Utility.GetLineArcCenter(enterPoint, enterPrePoint, LineArcDepth, true);
                }
            }
            else if ((type & Define.Track.Short) != 0 && (type & Define.Track.Left) != 0)
            {
                nextPoint = colMesh.vertices[4] + colMesh.vertices[5];
                exitPoint = nextPoint * 0.5f;
                arcCenter = colMesh.vertices[4];

                if ((type & lineArc) != 0)
                {
                    geometric /= 2;
                    enterPrePoint = colMesh.vertices[4];
                    arcCenter = Utility.GetLineArcCenter(enterPoint, enterPrePoint, LineArcDepth, false);
                }
            }
            else if ((type & Define.Track.Long) != 0 && (type & Define.Track.Right) != 0)
            {
                // Long turns leave through the edge two steps round and curve about the centre of
                // the neighbour beside the entry, giving three times the short radius. With
                // cellRadius 10, a long right ends at (8.66, 0, 5) around (17.32, 0, -10), which
                // is 17.32 from both ends.
                nextPoint = colMesh.vertices[1] + colMesh.vertices[2];
                exitPoint = nextPoint * 0.5f;
                arcCenter = colMesh.vertices[2] + colMesh.vertices[3];
                geometric *= 2;

                if ((type & lineArc) != 0)
                {
                    enterPrePoint = colMesh.vertices[2] + colMesh.vertices[3];
                    arcCenter = Utility.GetLineArcCenter(enterPoint, enterPrePoint, LineArcDepth, true);
                }
            }
            else if ((type & Define.Track.Long) != 0 && (type & Define.Track.Left) != 0)
            {
                nextPoint = colMesh.vertices[0] + colMesh.vertices[5];
                exitPoint = nextPoint * 0.5f;
                arcCenter = colMesh.vertices[4] + colMesh.vertices[5];
                geometric *= 2;

                if ((type & lineArc) != 0)
                {
                    enterPrePoint = colMesh.vertices[4] + colMesh.vertices[5];
                    arcCenter = Utility.GetLineArcCenter(enterPoint, enterPrePoint, LineArcDepth, false);
                }
            }
            else
            {
                // Plain straight pieces pass arcCenter as Vector3.zero, the hexagon's centre, to
                // ITrack.Create.
                geometric = 1;
                // With cellRadius 10, a straight piece exits at (0, 0, 10) and the next cell sits
                // at (0, 0, 20).
                nextPoint = colMesh.vertices[0] + colMesh.vertices[1];
                exitPoint = nextPoint * 0.5f;
            }

            CreateGate(cellObj.transform, enterPoint, exitPoint, nextPoint);

            newCell.track = RALNEZO.ITrack.Create(type, enterPoint, exitPoint, arcCenter);
            newCell.localPosOfNextCell = nextPoint;

            minTrackLen = Mathf.Min(minTrackLen, newCell.track.lengthAbs);
            maxTrackLen = Mathf.Max(maxTrackLen, newCell.track.lengthAbs);

            cellObj.name = string.Format("cell_{0}", type);
            cellObj.SetParent(parent);
            Utility.SetActiveRecursive(cellObj, false);

            #region Collider

            // A BoxCollider added to a mesh object fits the mesh bounds, which are flat here.
            // Giving it height 2 and lowering its centre by 1 puts it under the surface, spanning
            // y -2 to 0 when the centre starts at 0.
            BoxCollider box = cellObj.AddComponent<BoxCollider>();
            Vector3 boxSize = box.size;

            boxSize.y = 2.0f;
            box.size = boxSize;

            Vector3 boxCenter = box.center;
            boxCenter.y = boxCenter.y - boxSize.y * 0.5f;
            box.center = boxCenter;

            #endregion // Collider

            // With trackHalfWidth 5 and driftLineOffset 1.5, the drift offset passed on is 3.5.
            float offset = MonoSingletonUndying<Pref>.Inst.track.buildtime.trackHalfWidth - MonoSingletonUndying<Pref>.Inst.drift.driftLineOffset;
            newCell.CreateDriftTracks(offset);

            #endregion // Cell

            #region blur

            CreateTrackGeometries(newCell);

            #endregion
        }

        private void CreateTrackGeometries(Cell cell)
        {
            TrackPref.BuildTime buildTime = MonoSingletonUndying<Pref>.Inst.track.buildtime;

            // split is rounded up to an even number and height works out to lengthAbs / split, so
            // the strips are equal and close to rectHeight. With lengthAbs 31.4 and rectHeight 2,
            // floor gives 15, split becomes 16 and height is 1.9625.
            int split = Mathf.FloorToInt(cell.track.lengthAbs / buildTime.rectHeight);

            if (split % 2 != 0)
            {
                split = split + 1;
            }

            float value = cell.track.lengthAbs - split * buildTime.rectHeight;
            float res = value / split;
            float height = buildTime.rectHeight + res;

            List<Vector3> XZHalfWidthVertices = new List<Vector3>();

            Vector3 enter = cell.track.start;
            enter.y = 0;
            enter.z += 0.001f; // z-fighting 해결용.

            // split strips need split + 1 pairs of side points.
            int numOfVertices = (split + 1) * 2;

            if ((cell.track.type & Define.Track.Arc) != 0)
            {
                Arc arc = cell.track as RALNEZO.Arc;

                // With clockWise true, the first point of each pair lies toward the arc centre;
                // otherwise it lies away from it. Both points sit 1 unit off the centre line along
                // the radius.
                float mul = -1.0f;
                if (arc.clockWise)
                    mul = 1.0f;
                
                for (int idx = 0; idx < numOfVertices; idx += 2)
                {
                    Vector3 normal = arc.center - enter;
                    normal.Normalize();

                    Vector3 arcPointLeft = enter + mul * normal;
                    Vector3 arcPointRight = enter - mul * normal;

                    XZHalfWidthVertices.Add(arcPointLeft);
                    XZHalfWidthVertices.Add(arcPointRight);

                    enter = cell.ParallelMove(enter, height);
                    enter.y = 0.0f;
                }
            }
            else
            {
                Vector3 prev = enter;

                for (int idx = 0; idx < numOfVertices; idx += 2)
                {
                    // On the first pass prev equals enter, so the zero direction is replaced by
                    // +z, the heading of the entry edge.
                    Vector3 dir = enter - prev;
                    dir.Normalize();

                    if (dir == Vector3.zero)
                        dir = Vector3.forward;

                    Quaternion quat = Quaternion.LookRotation(dir);
                    // The side points sit 1 unit out on each side. Both builders below read the
                    // list as alternating right and left pairs.
                    Vector3 pointRight = enter + quat * Vector3.right;
                    Vector3 pointLeft = enter + quat * Vector3.left;

                    XZHalfWidthVertices.Add(pointRight);
                    XZHalfWidthVertices.Add(pointLeft);

                    prev = enter;
                    enter = cell.ParallelMove(enter, height);
                    enter.y = 0.0f;
                }
            }

            // Both builders index the same point list by strip count and must finish with it
            // before it is cleared.
            GroundBuilder.Execute(cell, XZHalfWidthVertices, split);
            Linebuilder.Execute(cell, XZHalfWidthVertices, split);

            XZHalfWidthVertices.Clear();
        }

        private void CreateGate(Transform parent, Vector3 enter, Vector3 exit, Vector3 next)
        {
            TrackPref.BuildTime buildTime = MonoSingletonUndying<Pref>.Inst.track.buildtime;

            GameObject enterGate = GameObject.Instantiate(CellFactory.Inst.enterGatePrefab, enter, Quaternion.identity)
                as GameObject;

            // next is a copy, so normalizing it here only gives the exit gate its facing toward
            // the neighbouring cell's centre.
            next.Normalize();

            Quaternion nextRot = Quaternion.FromToRotation(Vector3.forward, next);

            GameObject exitGate = GameObject.Instantiate(CellFactory.Inst.exitGatePrefab, exit, nextRot)
                as GameObject;

            Vector3 scale = enterGate.transform.localScale;
            // Gates span 1.5 times the road width: with trackHalfWidth 5, a prefab x scale of 1
            // becomes 15. The enter gate's scale is used for both gates.
            scale.x *= buildTime.trackHalfWidth * 2.0f * 1.5f;

            enterGate.transform.localScale = scale;
            exitGate.transform.localScale = scale;

            enterGate.SetParent(parent);
            exitGate.SetParent(parent);
        }
    }
}
