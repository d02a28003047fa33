/*
 * Recycles building GameObjects, keyed by prefab id. Capture reuses an inactive pooled instance
 * with the same id when there is one. Otherwise it instantiates the prefab, sets its layer
 * recursively, and adds LODControl plus a BuildingPrefabID carrying the id. Release deactivates
 * the object, parents it under holder and appends it to its id's list. The id stamped at creation
 * is how Release finds the right list, so Release expects objects made by Capture.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Diagnostics;

namespace RALNEZO
{
	public class BuildingPool : MonoBehaviour
	{
		public	Transform holder;
		
		Dictionary<int, LinkedList<GameObject>> recycleBin	= new Dictionary<int, LinkedList<GameObject>>();
		
		public	static	BuildingPool	Inst	= null;
		
		void Awake()
		{
			// holder must already be assigned when Awake runs, since released objects are parented
			// under it.
			Evaluation.ASSERT(null != this.holder);
			Evaluation.ASSERT(null == BuildingPool.Inst);
			BuildingPool.Inst = this;
			
			InvokeRepeating("Trace", 5.0f, 5.0f);
		}

		void Trace()
		{
			int count = 0;
			if(null != this.recycleBin)
			{
				foreach(KeyValuePair<int, LinkedList<GameObject>> pair in this.recycleBin)
				{
					LinkedList<GameObject> list = pair.Value;
					count += list.Count;
				}
			}
			
			Dev.Log.Normal("[RALNEZO] BuildingPool Count : " + count);
		}
		
		void OnDestroy()
		{
			if(null != this.recycleBin)
			{
				foreach(KeyValuePair<int, LinkedList<GameObject>> pair in this.recycleBin)
				{
					LinkedList<GameObject> list = pair.Value;
					
					list.Clear();
				}
				
				this.recycleBin.Clear();
				this.recycleBin	= null;
			}
			
			this.holder	= null;
			
			BuildingPool.Inst = null;
		}

		public GameObject Capture(BuildingPrefab prefab)
		{
			++BuildingFactory.Count;

			LinkedList<GameObject> list;
			if(this.recycleBin.TryGetValue(prefab.id, out list))
			{
				// A key whose list is empty falls through to instantiation.
				if(null != list && 0 != list.Count)
				{
					GameObject go = list.First.Value;
					// The instance is only reactivated here; position, rotation and parenting are
					// left to the caller.
					go.SetActive(true);
					list.RemoveFirst();
					
					return go;
				}
			}
			
			GameObject obj = GameObject.Instantiate(prefab.prefab) as GameObject;
			
			Utility.SetLayerRecursive(obj, prefab.layer);
			obj.AddComponent<LODControl>();
			BuildingPrefabID bprefabID = obj.AddComponent<BuildingPrefabID>();
			bprefabID.id = prefab.id;

			return obj;
		}

		public void Release(ref GameObject obj)
		{
			--BuildingFactory.Count;

			BuildingPrefabID prefabID = obj.GetComponent<BuildingPrefabID>();
			Evaluation.ASSERT(null != prefabID);
			
			obj.SetActive(false);
			obj.SetParent(this.holder);

			LinkedList<GameObject> list;
			if(this.recycleBin.TryGetValue(prefabID.id, out list))
			{
				// do nothing
			}
			else
			{
				list = new LinkedList<GameObject>();
				this.recycleBin.Add(prefabID.id, list);
			}
			
			// Appended at the end while Capture takes from the front, so the longest-idle instance
			// is reused first.
			list.AddLast(obj);
		}
	}
}
