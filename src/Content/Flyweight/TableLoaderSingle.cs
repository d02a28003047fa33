using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace RALNEZO.Content.Flyweight
{
	/// <summary>
	/// Base of every data-table pool: one instance per pool type, on its own object kept across
	/// scenes. The pool names its tables in paths and calls DoLoad from Awake; the tables are then
	/// read in LoadingCon's Table worker (each row handed to the pool's load callback), and once
	/// every table of every pool has been read the link callbacks run.
	/// </summary>
	public class TableLoaderSingle<T> : MonoBehaviour, IEnumerable where T : TableLoaderSingle<T>
	{
		private static T inst = null;

		/// <summary>
		/// The pool, or null before CREATE (it is not created here).
		/// </summary>
		public static T Inst
		{
			get { return inst; }
		}

		public static T INST
		{
			get { return inst; }
		}

		/// <summary>
		/// Creates the pool once; its Awake queues its tables for loading.
		/// </summary>
		public static void CREATE()
		{
			if (null != inst)
				return;

			GameObject go = new GameObject("(table) " + typeof(T).Name);
			DontDestroyOnLoad(go);
			inst = go.AddComponent<T>();
		}

		/// <summary>
		/// Resource paths of the pool's tables, without extension, read in this order.
		/// </summary>
		protected List<string> paths = new List<string>();

		private Delegator.CSV load = null;
		private int nextPath = 0;

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual IEnumerator GetEnumerator()
		{
			yield break;
		}

		protected virtual void _OnDestroy()
		{
		}

		private void OnDestroy()
		{
			_OnDestroy();
			this.load = null;
			if (this == inst)
				inst = null;
		}

		/// <summary>
		/// Queues the pool's tables in the Table worker: one unit of progress per path. link runs
		/// after every queued table has been read, then onComplete with Finished0 and Finished1.
		/// Without a LoadingCon (no loading screen) the tables are read and linked at once.
		/// </summary>
		protected void DoLoad(Delegator.CSV load, Delegator.VOID link, Delegator.LoadingStep onComplete = null)
		{
			this.load = load;
			this.nextPath = 0;

			if (null == LoadingCon.Inst)
			{
				for (int i = 0; i < this.paths.Count; ++i)
					this.LoadNext();
				if (null != link)
					link();
				if (null != onComplete)
				{
					onComplete(Loading.Step.Finished0);
					onComplete(Loading.Step.Finished1);
				}
				return;
			}

			Loading loading = Loading.Instance();
			loading.cat = Loading.Cat.Table;
			loading.step = Loading.Step.Regist;
			loading.count = this.paths.Count;
			loading.loader = this.LoadNext;
			loading.linker = link;
			loading.onComplete = onComplete;
			loading.Execute();
		}

		/// <summary>
		/// Reads the next table. It always reports one unit, so a table that fails to load does not
		/// stall the worker.
		/// </summary>
		private int LoadNext()
		{
			if (this.nextPath >= this.paths.Count || null == this.load)
				return 1;

			string path = this.paths[this.nextPath++];
			try
			{
				CSVParser.Parse(path, this.load);
			}
			catch (Exception e)
			{
				Dev.Log.Error("[RALNEZO] " + typeof(T).Name + " failed to load " + path + " : " + e);
			}
			return 1;
		}
	}
}
