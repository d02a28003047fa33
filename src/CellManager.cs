using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	/// <summary>
	/// Lays the endless track: it keeps a chain of cells (copies of CellFactory's prototypes) from
	/// a little behind the player to preCombineCount cells ahead, adding one per combine interval
	/// and dropping the ones left behind. The layout alternates runs of straights and of turns,
	/// or follows the debug track list when one is scheduled (the tutorial).
	/// </summary>
	public class CellManager : DCIngameMonoFast, EventManager.IHandler
	{
		public static CellManager Inst = null;

		/// <summary>
		/// Cells kept behind the player's cell.
		/// </summary>
		const int keepBehind = 2;

		static readonly Define.Track[] turns = new Define.Track[]
		{
			Define.Track.ShortRight, Define.Track.ShortLeft, Define.Track.LongRight, Define.Track.LongLeft,
			Define.Track.LineShortRight, Define.Track.LineShortLeft, Define.Track.LineLongRight, Define.Track.LineLongLeft,
		};

		LinkedList<Cell> cells = new LinkedList<Cell>();
		long lastIndex = 0;

		int scheduled = 0;
		bool inTurns = true;
		int runLeft = 0;
		/// <summary>
		/// Heading of the track end against the first cell, in degrees; turns keep it within 120
		/// and end a run of turns within 60, so the road never folds back onto itself.
		/// </summary>
		float heading = 0f;

		void Awake()
		{
			Evaluation.ASSERT(null == Inst);
			Inst = this;
		}

		void OnEnable()
		{
			PlayerPassCell.Register(this);
		}

		void OnDisable()
		{
			PlayerPassCell.Unregister(this);
		}

		void OnDestroy()
		{
			CancelInvoke();
			cells.Clear();
			Inst = null;
		}

		/// <summary>
		/// Runs once the in-game loading is over, so the prototypes exist. The first cell is laid
		/// under the player, facing the player's way.
		/// </summary>
		protected override void DcStart()
		{
			CellAllocationPref pref = MonoSingletonUndying<Pref>.Inst.cellCombine;
			for (int i = 0; i <= pref.preCombineCount; ++i)
			{
				Allocate();
			}

			PlayerStock player = PlayerStock.Inst;
			if (null != player && null != cells.First)
			{
				player.cell = cells.First.Value;
			}
			AllocateBuildings();

			float interval = Mathf.Max(pref.buildtime.combineIntervalSec, 0.01f);
			InvokeRepeating("Combine", interval, interval);
		}

		public Cell GetCell(long index)
		{
			foreach (Cell cell in cells)
			{
				if (index == cell.index)
				{
					return cell;
				}
			}
			return null;
		}

		/// <summary>
		/// Entering a cell through its entrance gate makes it the player's cell; the cells too far
		/// behind are dropped and the buildings ahead are placed.
		/// </summary>
		public void OnEvent(IEvent iEvent)
		{
			PlayerPassCell evt = iEvent as PlayerPassCell;
			if (null == evt || !evt.isEntering || null == evt.cell || "EntranceGate" != evt.gateObj.tag)
			{
				return;
			}

			if (null != PlayerStock.Inst)
			{
				PlayerStock.Inst.cell = evt.cell;
			}

			while (null != cells.First && cells.First.Value.index < evt.cell.index - keepBehind)
			{
				Deallocate(cells.First.Value);
			}
			AllocateBuildings();
		}

		long PlayerCellIndex()
		{
			PlayerStock player = PlayerStock.Inst;
			if (null != player && null != player.cell)
			{
				return player.cell.index;
			}
			return null == cells.First ? 0 : cells.First.Value.index;
		}

		void Combine()
		{
			if (lastIndex < PlayerCellIndex() + MonoSingletonUndying<Pref>.Inst.cellCombine.preCombineCount)
			{
				Allocate();
				AllocateBuildings();
			}
		}

		void AllocateBuildings()
		{
			long from = PlayerCellIndex();
			long to = from + MonoSingletonUndying<Pref>.Inst.building.buildtime.deployDistFromPlayerCell;
			foreach (Cell cell in cells)
			{
				if (from <= cell.index && cell.index <= to)
				{
					cell.BuildingAllocate();
				}
			}
		}

		/// <summary>
		/// The next cell starts where the last one's track leaves it: at its localPosOfNextCell,
		/// turned toward that point.
		/// </summary>
		void Allocate()
		{
			PreCellAllocation.EXECUTE();

			Cell last = null == cells.Last ? null : cells.Last.Value;
			GameObject obj = CellFactory.Inst.Capture(NextType());
			Cell cell = obj.GetComponent<Cell>();

			Vector3 pos = Vector3.zero;
			Quaternion rot = Quaternion.identity;
			if (null != last)
			{
				Vector3 next = last.localPosOfNextCell;
				pos = last.transform.TransformPoint(next);
				rot = last.transform.rotation * Quaternion.LookRotation(next, Vector3.up);
			}
			else if (null != PlayerStock.Inst)
			{
				Transform player = PlayerStock.Inst.transform;
				pos = new Vector3(player.position.x, 0f, player.position.z);
				rot = Quaternion.Euler(0f, player.eulerAngles.y, 0f);
			}

			obj.transform.parent = transform;
			obj.transform.position = pos;
			obj.transform.rotation = rot;

			cell.prev = last;
			if (null != last)
			{
				last.next = cell;
			}
			cells.AddLast(cell);
			cell.OnDeployed(++lastIndex);

			DriftPath.Inst.OnCellAllocated(cell);

			PostCellAllocation evt = PostCellAllocation.Instance();
			evt.cell = cell;
			evt.Execute();
		}

		void Deallocate(Cell cell)
		{
			PreCellDeallocation evt = PreCellDeallocation.Instance();
			evt.cell = cell;
			evt.Execute();

			DriftPath.Inst.OnCellDeallocated(cell);

			if (null != cell.next)
			{
				cell.next.prev = null;
			}
			cells.Remove(cell);
			CellFactory.Inst.Release(cell.gameObject);
		}

		Define.Track NextType()
		{
			DebugPref debug = MonoSingletonUndying<Pref>.Inst.debug;
			if (debug.scheduledCell && null != debug.trackList && 0 < debug.trackList.Length)
			{
				return debug.trackList[scheduled++ % debug.trackList.Length];
			}

			CellAllocationPref pref = MonoSingletonUndying<Pref>.Inst.cellCombine;
			if (runLeft <= 0)
			{
				inTurns = !inTurns;
				runLeft = inTurns
					? Random.Range(pref.minCurveCount, pref.maxCurveCount + 1)
					: Random.Range(pref.minStraightCount, pref.maxStraightCount + 1);
				runLeft = Mathf.Max(runLeft, 1);
			}

			--runLeft;
			if (!inTurns)
			{
				return Define.Track.Line;
			}
			return NextTurn(debug.disableLongDrift);
		}

		/// <summary>
		/// A random turn that keeps the heading within 120 degrees, and within 60 for the last
		/// turn of a run; the run goes on when no turn brings the heading back that far.
		/// </summary>
		Define.Track NextTurn(bool noLongTurns)
		{
			float limit = 0 == runLeft ? 60f : 120f;
			List<Define.Track> picks = new List<Define.Track>();
			Define.Track closest = Define.Track.ShortRight;
			float closestHeading = float.MaxValue;

			foreach (Define.Track turn in turns)
			{
				if (noLongTurns && 0 != (turn & Define.Track.Long))
				{
					continue;
				}
				float after = Mathf.Abs(heading + TurnAngle(turn));
				if (after <= limit)
				{
					picks.Add(turn);
				}
				if (after < closestHeading)
				{
					closestHeading = after;
					closest = turn;
				}
			}

			Define.Track pick = closest;
			if (0 < picks.Count)
			{
				pick = picks[Random.Range(0, picks.Count)];
			}
			else if (0 == runLeft)
			{
				runLeft = 1;
			}

			heading += TurnAngle(pick);
			return pick;
		}

		/// <summary>
		/// A short turn bends 120 degrees, a long one 60; right is positive.
		/// </summary>
		static float TurnAngle(Define.Track turn)
		{
			float angle = 0 != (turn & Define.Track.Short) ? 120f : 60f;
			return 0 != (turn & Define.Track.Right) ? angle : -angle;
		}
	}
}
