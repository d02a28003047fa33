/*
 * Builds Group objects for one position layer from the current stage's building-group data, one
 * entry per call. PrepareLoad takes the stage's first building group and selects its list for the
 * layer; OnFather and OnInside get no list. Load then creates one Group per call and returns 1, or
 * returns 0 and drops the list once it is exhausted. CreateBuildingInfo fetches each named prefab
 * from the loader's loaded assets and measures bounds over its whole hierarchy. It gives
 * default-layer prefabs a layer by size and records each prefab in the group's lists and filler
 * buckets.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Helper;

namespace RALNEZO
{
	public class GroupLoader
	{
		IList<BuildingGroup.Entity> groupInfos;
		int pointer;
	
		public void Dispose()
		{
			if(null == this.groupInfos)
			{
				return;
			}

			this.groupInfos = null;
		}
		
		public int Count
		{
			get
			{
				return (null == groupInfos) ? 0 : groupInfos.Count;
			}
		}
		
		/// <summary>
		/// Shared by all loaders, so each BuildingPrefab gets a distinct id across layers;
		/// BuildingPool keys recycled objects on it.
		/// </summary>
		static int order = 0;
		
		public GroupLoader()
		{
			
		}
		
		public void PrepareLoad(Define.ObjectPositionLayer layer)
		{
			this.pointer			= 0;
			
			if(false == Enum.IsDefined(typeof(Define.ObjectPositionLayer), layer))
			{
				Evaluation.ASSERT(false);
			}

			// Only the first group is used. With no group, groupInfos stays null, so Count is 0
			// and Load returns 0.
			IList<BuildingGroup> groups = StageHelper.BuildingGroups(MonoSingletonUndying<Pref>.Inst.IStageInst);
			BuildingGroup group = null;
			if(groups.Count != 0)
				group = groups[0];

			if(null == group)
			{
				return;
			}
			
			switch(layer)
			{
				case Define.ObjectPositionLayer.OnFar :
				{
					this.groupInfos	= group.Far;
				}
				break;

				case Define.ObjectPositionLayer.OnNear :
				{
					this.groupInfos	= group.Near;
				}
				break;

				case Define.ObjectPositionLayer.OnEdge :
				{
					this.groupInfos	= group.Edge;
				}
				break;

				case Define.ObjectPositionLayer.OnFather :
				{
					// do nothing
					break;
				}

				case Define.ObjectPositionLayer.OnInside :
				{
					// do nothing
					break;
				}

				case Define.ObjectPositionLayer.OnCross :
				{
					this.groupInfos	= group.Cross;
					break;
				}
			}
		}
		
		public int Load(Define.ObjectPositionLayer layer, out Group result)
		{
			result	= null;
			
			// Once the pointer passes the last entry the list is dropped, so later calls also
			// return 0.
			if(null == this.groupInfos || 0 == this.groupInfos.Count || this.groupInfos.Count <= this.pointer)
			{
				this.groupInfos = null;
				return 0; // end
			}
			
			// parsing
			BuildingGroup.Entity groupInfo	= this.groupInfos[this.pointer++];
			// result can be null for an entry with no locked name and no random nodes, yet 1 is
			// still returned.
			result = this.CreateGroup(layer, groupInfo);
			
			return 1; // load more next time
		}
		
		Group CreateGroup(Define.ObjectPositionLayer layer, BuildingGroup.Entity groupInfo)
		{
			if(0 == groupInfo.Locked.Length + groupInfo.Randoms.Count)
			{
				return null;
			}

			Group group = new Group();
			// The locked entry is added once (repeat 0) and gets no filler buckets.
			CreateBuildingInfo(layer, groupInfo.Locked, 0, group.locked, null);

			foreach(BuildingGroup.Entity.Node node in groupInfo.Randoms)
			{
				CreateBuildingInfo(layer, node.Name, node.CloneCount, group.randoms, group.fillers);
			}
			
			return group;
		}
		
		void CreateBuildingInfo(Define.ObjectPositionLayer layer, string name, int repeat, List<BuildingPrefab> list, List<int>[] fillers)
        {
			if(0 == name.Length)
			{
				return;
			}
			else
			{
				string BuildingPath = "Prefab/Environment/Random/" + layer.ToString() + "/" + name;
				GameObject go = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_Environment, (BuildingPath +".prefab"));
				
				if(null == go)
				{
					Dev.Log.Warning(string.Format("[RALNEZO] cannot find building prefab [{0}]", BuildingPath));
					return;
				}
				
				Bounds bound = new Bounds();
				Bounds geomBound = new Bounds();
				Process(layer, go, ref bound, ref geomBound);

				BuildingPrefab info = new BuildingPrefab();
				info.id = GroupLoader.order = GroupLoader.order + 1;
				info.bounds	= bound;
				info.geomBounds	= geomBound;
				info.prefab	= go;
				// Only prefabs on layer 0 get a size-based layer here. All three geometry axes
				// under the small limit gives small; all under the middle limit gives middle;
				// anything else is large, which Reserve captures immediately.
				if(0 == go.layer)  // is default ?
				{
					if(geomBound.size.x < MonoSingletonUndying<Pref>.Inst.lod.small.lessSize				// small......
						&& geomBound.size.y < MonoSingletonUndying<Pref>.Inst.lod.small.lessSize
						&& geomBound.size.z < MonoSingletonUndying<Pref>.Inst.lod.small.lessSize)
					{
						info.layer	= MonoSingletonUndying<Layers>.Inst.defaultSmallLayer;
					}
					else if(geomBound.size.x < MonoSingletonUndying<Pref>.Inst.lod.middle.lessSize			// middle....
						&& geomBound.size.y < MonoSingletonUndying<Pref>.Inst.lod.middle.lessSize
						&& geomBound.size.z < MonoSingletonUndying<Pref>.Inst.lod.middle.lessSize)
					{
						info.layer	= MonoSingletonUndying<Layers>.Inst.defaultMiddleLayer;
					}
					else
					{
						info.layer	= MonoSingletonUndying<Layers>.Inst.defaultLargeLayer;
					}
				}

				
				// Added repeat + 1 times: a CloneCount of 2 gives three entries, so the prefab
				// appears three times per round.
				for(int ix = 0; ix < (repeat + 1); ++ix)
				{
					list.Add(info);
				}
				
				if(null != fillers)
				{
					BuildingCreationPref.BuildTime BT	= MonoSingletonUndying<Pref>.Inst.building.buildtime;
					
					for(int size = 1; size < BT.fillerMaxSize; ++size)
					{
						// Bucketed by the truncated x width, so 3.7 falls in bucket 3; widths
						// under 1 or of fillerMaxSize and above are never recorded.
						int bottom = (int)bound.size.x;
						if(bottom == size)
						{
							// Records the index of the last copy just added to randoms.
							fillers[size].Add(list.Count - 1); // child index
						}
					}
				}
			}
		}
		
		public void Process(Define.ObjectPositionLayer layer, GameObject go, ref Bounds bound, ref Bounds geomBound)
		{
			// bound includes every object's pivot as well as its renderer bounds, while geomBound
			// includes renderers only. Both start as default Bounds at the origin, so the origin
			// is always inside them.
			bound.Encapsulate(go.transform.position);
			
			Renderer renderer = go.renderer;

			if(null != renderer)
			{
				bound.Encapsulate(renderer.bounds);
				geomBound.Encapsulate(renderer.bounds);

				renderer.receiveShadows = false;
				renderer.castShadows = false;
			}

			// OnInside objects are left non-static; all other layers are marked static.
			if(Define.ObjectPositionLayer.OnInside == layer)
			{
				go.isStatic = false;
			}
			else
			{
				go.isStatic = true;
			}
			
			foreach(Transform child in go.transform)
			{
				Process(layer, child.gameObject, ref bound, ref geomBound);
			}
		}
	}
}
