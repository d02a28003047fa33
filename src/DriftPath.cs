using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Keeps the drift zones of the laid track (one per run of turns), follows the player through
	/// their control points and answers the drift questions of the player's car: where the next
	/// corner starts and where the drift line leads.
	/// </summary>
	public class DriftPath : MonoSingleton<DriftPath>
	{
		LinkedList<Zone> zones = new LinkedList<Zone>();
		/// <summary>
		/// The zone that takes the next turning cell; a straight closes it.
		/// </summary>
		Zone building;
		/// <summary>
		/// The zone the player is in, or null.
		/// </summary>
		Zone entered;

		void OnDestroy()
		{
			foreach (Zone zone in zones)
			{
				zone.OnRemove();
			}
			zones.Clear();
		}

		#region Zones

		public void OnCellAllocated(Cell cell)
		{
			if (cell.track.Is(Define.Track.Line))
			{
				building = null;
			}
			else
			{
				if (null == building)
				{
					building = Zone.Factory.Create();
					zones.AddLast(building);
				}
				building.Register(cell);
			}

			foreach (Zone zone in zones)
			{
				zone.OnCellAllocated(cell);
			}
		}

		/// <summary>
		/// Zones that end before the dropped cell go with it.
		/// </summary>
		public void OnCellDeallocated(Cell cell)
		{
			LinkedListNode<Zone> node = zones.First;
			while (null != node)
			{
				LinkedListNode<Zone> nextNode = node.Next;
				if (node.Value != entered && node.Value != building && node.Value.lastCellIndex <= cell.index)
				{
					Remove(node.Value);
				}
				node = nextNode;
			}
		}

		void Remove(Zone zone)
		{
			zones.Remove(zone);
			if (building == zone)
			{
				building = null;
			}
			zone.OnRemove();
			Zone.Factory.Destroy(ref zone);
		}

		/// <summary>
		/// The first zone the player has not entered yet.
		/// </summary>
		Zone Upcoming()
		{
			foreach (Zone zone in zones)
			{
				if (zone != entered && null != zone.firstCP)
				{
					return zone;
				}
			}
			return null;
		}

		#endregion

		#region Following the player

		/// <summary>
		/// A control point is passed once the player is past its start, near its line.
		/// </summary>
		void FixedUpdate()
		{
			PlayerStock stock = PlayerStock.Inst;
			if (null == stock)
			{
				return;
			}
			Vector3 pos = stock.transform.position;
			float near = MonoSingletonUndying<Pref>.Inst.track.buildtime.trackHalfWidth * 2f;

			Zone zone = null != entered ? entered : Upcoming();
			// a fast car may pass several short points in one step
			for (int guard = 0; null != zone && guard < 16; ++guard)
			{
				ControlPoint current = zone.currentCP.Target as ControlPoint;
				ControlPoint nextPoint = null == current ? zone.firstCP : current.next.Target as ControlPoint;
				if (null == nextPoint)
				{
					break;
				}

				float along, shift;
				nextPoint.track.Project(pos, out along, out shift);
				if (along < 0f || near < Mathf.Abs(shift))
				{
					break;
				}

				zone.OnPlayerPass(nextPoint);
				zone = entered;
			}
		}

		public void OnPlayerEnterZone(Zone zone, ControlPoint controlPoint)
		{
			entered = zone;
			EnterDriftZone.EXECUTE();
		}

		/// <summary>
		/// The zone is behind the player now, so it goes.
		/// </summary>
		public void OnPlayerLeaveZone(Zone zone)
		{
			if (entered == zone)
			{
				entered = null;
			}
			LeaveDriftZone.EXECUTE();
			Remove(zone);
		}

		public void OnPlayerPassZone(Zone zone, ControlPoint controlPoint)
		{
			PlayerPassDriftCP evt = PlayerPassDriftCP.Instance();
			evt.isNewConer = controlPoint.isNewConer;
			evt.Execute();
		}

		#endregion

		#region Questions of the player's car

		/// <summary>
		/// The drift line advanceTo ahead of the player, inside the zone the player is in.
		/// </summary>
		public bool GetNextPosition(float advanceTo, ref Zone.Prediction result)
		{
			return null != entered && entered.Predict(advanceTo, ref result);
		}

		/// <summary>
		/// Distance along the road to where the next corner starts, or 0 when none lies ahead.
		/// </summary>
		public float GetNextDistance(out bool toRight, out Vector3 startPos)
		{
			toRight = false;
			startPos = Vector3.zero;

			PlayerStock stock = PlayerStock.Inst;
			Zone zone = null != entered ? entered : Upcoming();
			if (null == stock || null == stock.cell || null == zone)
			{
				return 0f;
			}

			Cell startCell;
			if (!zone.GetNextDistance(out toRight, out startPos, out startCell) || null == startCell)
			{
				return 0f;
			}
			return RoadPosition(startCell, startPos) - RoadPosition(stock.cell, stock.transform.position);
		}

		/// <summary>
		/// Distance along the road from the race start (cell totals count to each cell's end).
		/// </summary>
		static float RoadPosition(Cell cell, Vector3 worldPoint)
		{
			return (float)cell.totalLength - cell.track.Remained(cell.transform.InverseTransformPoint(worldPoint));
		}

		#endregion
	}
}
