/*
 * Serves building prefabs per position layer and passes instance creation and release through to
 * BuildingPool. Start builds one PrefabContainer per layer and stores it at the slot equal to the
 * layer's enum value, which is how Peek finds a container by casting the layer. The static Count
 * is raised when the pool captures an instance and lowered on release, and Trace logs it every ten
 * seconds, starting ten seconds after Start.
 */
using UnityEngine;
using System;
using System.Diagnostics;

namespace RALNEZO
{
	public class BuildingFactory : MonoBehaviour
	{
		PrefabContainer[] containers;
		
		public	static	BuildingFactory Inst	= null;
		public	static	int Count				= 0;
		
		void Awake()
		{
			Evaluation.ASSERT(null == BuildingFactory.Inst);
			BuildingFactory.Inst = this;
		}
		
		void Start()
		{
			int size			= Enum.GetValues(typeof(Define.ObjectPositionLayer)).Length;
			this.containers		= new PrefabContainer[size];
			// Each slot index must equal (int)layer for the Peek lookups to hit the right
			// container.
			this.containers[0]	= new PrefabContainer(Define.ObjectPositionLayer.OnFather);
			this.containers[1]	= new PrefabContainer(Define.ObjectPositionLayer.OnFar);
			this.containers[2]	= new PrefabContainer(Define.ObjectPositionLayer.OnNear);
			this.containers[3]	= new PrefabContainer(Define.ObjectPositionLayer.OnEdge);
			this.containers[4]	= new PrefabContainer(Define.ObjectPositionLayer.OnInside);
			this.containers[5]	= new PrefabContainer(Define.ObjectPositionLayer.OnCross);

			InvokeRepeating("Trace", 10.0f, 10.0f);
		}
		
		void OnDestroy()
		{
			CancelInvoke();

			if(null != this.containers)
			{
				foreach(PrefabContainer container in this.containers)
				{
					container.Dispose();
				}
			}
			
			this.containers	= null;
			
			BuildingFactory.Inst = null;
		}
		
		public BuildingPrefab Peek(Define.ObjectPositionLayer layer)
		{
			// Rejects an integer cast that names no layer before it is used as an array index.
			if(false == Enum.IsDefined(typeof(Define.ObjectPositionLayer), layer))
			{
				Evaluation.ASSERT(false);
				return null;
			}
			
			return this.containers[(int)layer].Peek();
		}
		
		public BuildingPrefab Peek(Define.ObjectPositionLayer layer, ref int holeSize)
		{
			if(false == Enum.IsDefined(typeof(Define.ObjectPositionLayer), layer))
			{
				Evaluation.ASSERT(false);
				return null;
			}
			
			return this.containers[(int)layer].Peek(holeSize);
		}
		
		public GameObject Capture(BuildingPrefab build)
		{
			return BuildingPool.Inst.Capture(build);
		}
		
		public void Release(ref GameObject deleteObj)
		{
			BuildingPool.Inst.Release(ref deleteObj);
			
			--Count;

			// Clamped so the logged count never drops below zero.
			if(0 > Count)
			{
				Count = 0;
			}
		}

		void Trace()
		{
			Dev.Log.Normal("[RALNEZO] Building Count : " + Count);
		}
	}
}
