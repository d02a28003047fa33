// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (coroutines, Invoke, print).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Invocation> invocations = new List<Invocation>();

		internal class Invocation
		{
			public string method;
			public float due;
			public float rate;
		}

		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				// An inactive object gets back an already finished Coroutine here, while Unity
				// logs the same error and returns null, so a caller's null check behaves
				// differently in this stub.
				return new Coroutine(this, routine, null) { done = true };
			}
			Coroutine co = new Coroutine(this, routine, null);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Messages.Invoke(this, methodName, value, true);
			if (result is IEnumerator routine)
			{
				Coroutine co = StartCoroutine(routine);
				co.methodName = methodName;
				return co;
			}
			return null;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.methodName == methodName)
					co.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.routine == routine)
					co.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
				co.Stop();
		}

		internal void StopAll()
		{
			StopAllCoroutines();
			invocations.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Invocation { method = methodName, due = Time.time + time, rate = -1f });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke() { invocations.Clear(); }

		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.method == methodName); }

		public bool IsInvoking() { return invocations.Count > 0; }

		public bool IsInvoking(string methodName) { return invocations.Exists(i => i.method == methodName); }

		// Runs the invocations that are due; called by the frame loop.
		internal void RunInvocations()
		{
			foreach (Invocation inv in invocations.ToArray())
			{
				if (destroyed || !invocations.Contains(inv) || inv.due > Time.time)
					continue;
				if (inv.rate < 0f)
					invocations.Remove(inv);
				else
					inv.due += Mathf.Max(inv.rate, 0.0001f);
				Messages.Call(this, inv.method);
			}
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
