/*
 * Ties one layer's loader and group manager together. The constructor prepares the loader and
 * hands its Load method, with the expected entry count, to the in-game loading step. Each Load
 * call moves one loaded group into the manager; after the last entry it disposes the loader. Peek
 * calls go straight to the manager.
 */
using UnityEngine;

using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
	public class PrefabContainer
	{
		GroupManager groupMgr			= new GroupManager();
		GroupLoader groupLoader			= new GroupLoader();
		Define.ObjectPositionLayer layer;
		
		PrefabContainer()
		{
			
		}
		
		public PrefabContainer(Define.ObjectPositionLayer _layer)
		{
			this.layer		= _layer;
			this.PrepareLoad();
			
			Loading loading		= Loading.Instance();
			loading.cat = Loading.Cat.Ingame;
			loading.step		= Loading.Step.Regist;
			loading.count		= this.groupLoader.Count;
			loading.loader		= this.Load;
			loading.Execute();
		}
		
		public void Dispose()
		{
			if(null != this.groupMgr)
			{
				this.groupMgr.Dispose();
				this.groupMgr = null;
			}
			
			if(null != this.groupLoader)
			{
				this.groupLoader.Dispose();
				this.groupLoader = null;
			}
		}
		
		void PrepareLoad()
		{
			this.groupLoader.PrepareLoad(layer);
		}
		
		/// <summary>
		/// Returns 1 while more entries remain and 0 at the end; later calls also return 0 because
		/// the loader is then null.
		/// </summary>
		int Load()
		{
			if(null == this.groupLoader)
			{
				return 0;
			}
			
			Group group;
			int result	= this.groupLoader.Load(layer, out group);
			
			if(0 == result)
			{
				this.groupLoader.Dispose();
				this.groupLoader = null;
			}
			
			// group may be null here; Add ignores it.
			this.groupMgr.Add(group);
			
			return result;
		}
		
		public BuildingPrefab Peek()
		{
			return this.groupMgr.Peek();
		}
		
		public BuildingPrefab Peek(int holeSize)
		{
			return this.groupMgr.Peek(holeSize);
		}
	}
}
