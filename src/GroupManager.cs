/*
 * Keeps one layer's groups and serves prefabs from the active one, which starts at index 0. Peek()
 * takes the next prefab of the active group's round and, when that round ends, picks a random
 * group, possibly the same one, to be active next. Peek(int) asks the active group for a filler
 * without changing which group is active.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALNEZO
{
	public class GroupManager
	{
		List<Group> groups			= new List<Group>();
		int activeGroup;
		
		public void Dispose()
		{
			if(null == this.groups)
			{
				return;
			}
			
			foreach(Group group in this.groups)
			{
				group.Dispose();
			}
			
			this.groups	= null;
		}
		
		public void Add(Group group)
		{
			// Null groups from the loader are skipped.
			if(null == group)
			{
				return;
			}
			
			this.groups.Add(group);
		}
		
		public BuildingPrefab Peek()
		{
			if(null == this.groups || 0 == this.groups.Count)
			{
				return null;
			}
			
			bool finished;
			Group group		= this.groups[this.activeGroup];
			BuildingPrefab prefab	= group.Peek(out finished);

			if(true == finished)
			{
				this.activeGroup = UnityEngine.Random.Range(0, this.groups.Count);
			}
			
			return prefab;
		}
		
		public BuildingPrefab Peek(int holeSize)
		{
			if(null == this.groups || 0 == this.groups.Count)
			{
				return null;
			}
			
			Group group	= this.groups[this.activeGroup];
			return group.Peek(holeSize);
		}
	}
}
