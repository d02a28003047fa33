/*
 * Hands out one group's building prefabs in rounds. Peek(out) bakes a round of the locked prefabs
 * followed by the random ones, shuffles only the random tail, and returns one entry per call. It
 * reports the end of a round, and the next call bakes a fresh order. Peek(int) instead picks a
 * random filler whose recorded width fits a gap, stepping down to smaller sizes when a bucket is
 * empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Helper;

namespace RALNEZO
{
	public class Group
	{
		public	List<BuildingPrefab> locked;
		public	List<BuildingPrefab> randoms;
		/// <summary>
		/// fillers[s] holds indexes into randoms for prefabs whose bounds width truncates to s.
		/// </summary>
		public	List<int>[] fillers;
		
		List<BuildingPrefab> bakedList;
		
		/// <summary>
		/// -1 means no round is in progress; Bake sets it to 0.
		/// </summary>
		int pointer	= -1;
		
		public Group()
		{
			this.locked		= new List<BuildingPrefab>(5);
			this.randoms	= new List<BuildingPrefab>(5);
			this.bakedList	= new List<BuildingPrefab>(5);
			
			BuildingCreationPref.BuildTime BT	= MonoSingletonUndying<Pref>.Inst.building.buildtime;
			this.fillers	= new List<int>[BT.fillerMaxSize];
			for(int size = 0; size < BT.fillerMaxSize; ++size)
			{
				this.fillers[size] = new List<int>();
			}
		}
		
		public void Dispose()
		{
			if(null != this.locked)
			{
				this.locked.Clear();
				this.locked = null;
			}
			if(null != this.randoms)
			{
				this.randoms.Clear();
				this.randoms= null;
			}
			if(null != this.bakedList)
			{
				this.bakedList.Clear();
				this.bakedList= null;
			}
			
			foreach(List<int> list in this.fillers)
			{
				list.Clear();
			}
			
			this.fillers = null;
		}

		public BuildingPrefab Peek(out bool rotationFinished)
		{
			rotationFinished	= false;
			
			if(null == this.bakedList || 0 == this.bakedList.Count || 0 > this.pointer)
			{
				Bake();
			}
			
			if(0 == this.bakedList.Count)
			{
				return null;
			}
			
			// With 2 locked and 3 random prefabs a round lasts five calls; the fifth sets
			// rotationFinished and resets the round.
			BuildingPrefab prefab = this.bakedList[this.pointer++];
			if(this.bakedList.Count <= this.pointer)
			{
				bakedList.Clear();
				rotationFinished = true;
				this.pointer	= -1;
			}
			
			return prefab;
		}
		
		public BuildingPrefab Peek(int holeSize)
		{
			if(null == this.fillers || 0 == this.fillers.Length)
			{
				return null;
			}
			
			BuildingCreationPref.BuildTime BT	= MonoSingletonUndying<Pref>.Inst.building.buildtime;
			
			if(BT.fillerMaxSize <= holeSize)
			{
				// Holes of fillerMaxSize or more are clamped to the largest bucket.
				holeSize	= Math.Max(BT.fillerMaxSize - 1, 0); // for exception
			}
			
			// Steps down to smaller buckets but stops at 1, so bucket 0 is checked only when
			// holeSize started at 0.
			while(0 == this.fillers[holeSize].Count && 1 < holeSize)
			{
				// search minimum one
				--holeSize;
			}
			
			if(0 == this.fillers[holeSize].Count)
			{
				return null;
			}
			
			int index = UnityEngine.Random.Range(0, this.fillers[holeSize].Count);
			int infoIndex = this.fillers[holeSize][index];
			// Each prefab's index is recorded in only one bucket, so clone count raises its weight
			// in rounds but not in filler picks.
			BuildingPrefab prefab = this.randoms[infoIndex];
			
			return prefab;
		}
		
		void Bake()
		{
			// discriminator
			foreach(BuildingPrefab info in this.locked)
			{
				this.bakedList.Add(info);
			}
			foreach(BuildingPrefab info in this.randoms)
			{
				this.bakedList.Add(info);
			}
			
			// shuffling
			Shuffle(this.bakedList, this.locked.Count);

			this.pointer	= 0;
		}
		
		/// <summary>
		/// Moves a random element from [from, Count) to the end, Length times; the first `from`
		/// entries (the locked ones) keep their places. With 2 locked in a list of 5, three moves
		/// each draw from indexes 2 to 4.
		/// </summary>
		void Shuffle(List<BuildingPrefab> list, int from)
		{
			int Length = list.Count - from;
			for(int ix = 0; ix < Length; ++ix)
			{
				int value = UnityEngine.Random.Range(from, list.Count);
				BuildingPrefab temp	= list[value];
				list.RemoveAt(value);
				list.Add(temp);
			}
		}
	}
}
