/*
 * Places and removes building instances for track cells. Allocate starts a coroutine that handles
 * one position layer per frame and sends the cell to a line, arc or mixed allocator, chosen by
 * track type. Reserve takes building mementos: large-layer ones are captured at once, and the rest
 * are queued per cell, ordered by squared distance from the track start. Update drains a per-frame
 * budget from the front queue. Withdraw returns a cell's live buildings to the factory and drops
 * its pending queue; it runs before a cell is deallocated, or for the previous cell when the
 * player leaves through an entrance gate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Object = UnityEngine.Object;

namespace RALNEZO
{
	public class BuildingAllocator : MonoBehaviour, EventManager.IHandler
	{
		/// <summary>
		/// Pending buildings for one cell. The SortedList is keyed by squared distance to the track
		/// start, so GetByIndex(0) is always the nearest remaining one.
		/// </summary>
		public class ReservedPerCell
		{
			public long cellIndex;
			public SortedList buildings;
			
			public ReservedPerCell()
			{
				this.buildings = new SortedList();
			}
			
			public void Dispose()
			{
				this.buildings.Clear();
				this.buildings = null;
			}
		}
		
		public	static	BuildingAllocator Inst	= null;
		
		/// <summary>
		/// Queues in the order their cells were first reserved; Update consumes only from the
		/// front.
		/// </summary>
		LinkedList<ReservedPerCell> reservedPerCells = new LinkedList<ReservedPerCell>();
		
		void Awake()
		{
			Evaluation.ASSERT(null == Inst);
			Inst = this;
		}
		
		void OnDestroy()
		{
			Inst = null;
			
			if(null != reservedPerCells)
			{
				foreach(ReservedPerCell rpc in reservedPerCells)
				{
					rpc.Dispose();
				}
				
				reservedPerCells.Clear();
				reservedPerCells = null;
			}
		}
		
		void OnEnable()
		{
			PlayerPassCell.Register(this);
			PreCellDeallocation.Register(this);
		}
		
		void OnDisable()
		{
			PlayerPassCell.Unregister(this);
			PreCellDeallocation.Unregister(this);
		}
		
		void Update()
		{
			LinkedListNode<ReservedPerCell> node = this.reservedPerCells.First;
			// The budget is truncated to an int. At 120 per second and a deltaTime of 0.016, the
			// product 1.92 gives 1 placement; any product below 1 places nothing that frame.
			int procCount = (int)(MonoSingletonUndying<Pref>.Inst.building.deployPerSec * Time.deltaTime);
			
			for(int iter = 0; iter < procCount && null != node; ++iter)
			{
				ReservedPerCell rpc = node.Value;
				BuildingMemento memento = rpc.buildings.GetByIndex(0) as BuildingMemento;
				rpc.buildings.RemoveAt(0);
				Capture(memento);
				// An emptied queue is removed and the loop continues with the next cell, so one
				// frame's budget can span several cells.
				if(0 == rpc.buildings.Count)
				{
					rpc.Dispose();
					node = node.Next;
					this.reservedPerCells.RemoveFirst();
				}
			}
		}
		
		GameObject Capture(BuildingMemento m)
		{
			GameObject go = BuildingFactory.Inst.Capture(m.prefabInfo);

			if(null != go)
			{
				go.transform.position = m.pos;
				go.transform.rotation = m.rot;
				m.cell.RegisterBuilding(go);
			}

			return go;
		}
		
		public void OnEvent(IEvent iEvent)
		{
			if(typeof(PreCellDeallocation) == iEvent.GetType())
			{
				var evt = iEvent as PreCellDeallocation;
				Withdraw(evt.cell);
			}
			else if(typeof(PlayerPassCell) == iEvent.GetType())
			{
				var evt = iEvent as PlayerPassCell;

				// Only an exit through an object tagged EntranceGate triggers this, and only when
				// a previous cell exists.
				if(false == evt.isEntering && "EntranceGate" == evt.gateObj.tag && null != evt.cell.prev)
				{
					Withdraw(evt.cell.prev);
				}
			}
			else
			{
				Evaluation.ASSERT(false);
			}
		}
		
		public void Withdraw(Cell cell)
		{
			// A null list marks a cell already withdrawn, so repeated calls return here.
			if(null == cell.buildings)
			{
				return;
			}

			BuildingFactory factory = BuildingFactory.Inst;

			for(LinkedListNode<GameObject> node = cell.buildings.First; null != node; node = node.Next)
			{
				GameObject deleteObj = node.Value;
				factory.Release(ref deleteObj);
			}

			cell.buildings.Clear();
			cell.buildings = null;

			// Drops any still-pending entries for this cell so that Update does not place
			// buildings into a withdrawn cell.
			for(LinkedListNode<ReservedPerCell> node = this.reservedPerCells.First; null != node; node = node.Next)
			{
				ReservedPerCell rpc = node.Value;

				if(rpc.cellIndex == cell.index)
				{
					rpc.Dispose();
					this.reservedPerCells.Remove(node);
					break;
				}
			}
		}
		
		public void Allocate(Cell cell)
		{
			if(BinaryProperty.debugVars.ContainsKey("DisableAllBuildings"))
			{
				return;
			}
			
			StartCoroutine(this.AllocateStart(cell));
		}
		
		public void Reserve(BuildingMemento m)
		{
			// Large-layer buildings bypass the queue and appear immediately.
			if(m.prefabInfo.layer == MonoSingletonUndying<Layers>.Inst.defaultLargeLayer)
			{
				this.Capture(m);
			}
			else
			{
				ReservedPerCell rpc = null;
				
				// Searches from the most recently added queue backwards.
				for(LinkedListNode<ReservedPerCell> node = this.reservedPerCells.Last; null != node; node = node.Previous)
				{
					if(m.cell.index == node.Value.cellIndex)
					{
						rpc = node.Value;
						break;
					}
				}
				
				if(null == rpc)
				{
					rpc = new ReservedPerCell();
					rpc.cellIndex = m.cell.index;
					this.reservedPerCells.AddLast(rpc);
				}
				
				float distSqr = (m.cell.track.start - m.pos).sqrMagnitude;
				// SortedList keys must be unique, so an equal distance is raised by 1% until it is
				// free: 100 becomes 101, then 102.01.
				while(rpc.buildings.Contains(distSqr))
				{
					distSqr += distSqr * 0.01f;
				}
				
				rpc.buildings.Add(distSqr, m);
			}
		}
		
		IEnumerator AllocateStart(Cell cell)
		{
			// Enum names come in declaration order; the yield below spreads the layers over one
			// frame each.
			string[] poses = System.Enum.GetNames(typeof(Define.ObjectPositionLayer));
			
			bool skipNearLayer	= BinaryProperty.debugVars.ContainsKey("DisableNearBuildings");
			bool skipEdgeLayer	= BinaryProperty.debugVars.ContainsKey("DisableEdgeBuildings");
			
			foreach(string pos in poses)
			{
				Define.ObjectPositionLayer layer = (Define.ObjectPositionLayer)System.Enum.Parse(typeof(Define.ObjectPositionLayer), pos);
				
				// Low quality skips the near and edge layers entirely; each debug key skips one of
				// them individually.
				if(Define.Quality.Low == GameStartingInfo.quality && (Define.ObjectPositionLayer.OnNear == layer || Define.ObjectPositionLayer.OnEdge == layer))
				{
					/* IGNORE */
				}
				else if(true == skipNearLayer && Define.ObjectPositionLayer.OnNear == layer)
				{
					/* IGNORE */
				}
				else if(true == skipEdgeLayer && Define.ObjectPositionLayer.OnEdge == layer)
				{
					/* IGNORE */
				}
				else
				{
					this.Allocate(layer, cell);
				}

				yield return null;
			}
		}
		
		void Allocate(Define.ObjectPositionLayer layer, Cell cell)
		{
			CellCreationPref.BuildTime cellBT	= MonoSingletonUndying<Pref>.Inst.cellCreation.buildtime;
			TrackPref.BuildTime trackBT	= MonoSingletonUndying<Pref>.Inst.track.buildtime;
			
			// Every layer starts at the track half width; far adds primaryDist, near adds
			// secondaryDist, and other layers keep only the half width.
			float distance	= trackBT.trackHalfWidth;
			
			switch(layer)
			{
				case Define.ObjectPositionLayer.OnFar:
				{
					distance	+= MonoSingletonUndying<Pref>.Inst.building.buildtime.primaryDist;
					break;
				}
				case Define.ObjectPositionLayer.OnNear:
				{
					distance	+= MonoSingletonUndying<Pref>.Inst.building.buildtime.secondaryDist;
					break;
				}
			}
			
			if(false == MonoSingletonUndying<Pref>.Inst.debug.enableBuilding)
			{
				return;
			}
			
			float cellSize	= cellBT.cellRadius *2;
			
			Transform holder = cell.buildingHolder;
			
			// The track type is tested as bit flags with Line first, so a type carrying both the
			// Line and Arc bits goes to LineAllocator.
			if(Define.Track.Line == (cell.track.type & Define.Track.Line))
			{
				LineAllocator.Alloc(layer, cell, distance, cellSize, holder, true);
			}
			else if(Define.Track.Arc == (cell.track.type & Define.Track.Arc))
			{
				ArcAllocator.Alloc(layer, cell, distance, holder);
			}
			else
			{
				LineArcAllocator.Alloc(layer, cell, distance, holder);
			}
		}
	}
}
