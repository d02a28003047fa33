// Stand-in for the Unity engine: coroutines and yield instructions (WaitForSeconds, WaitForEndOfFrame, ...).
using System;
using System.Collections;

namespace UnityEngine
{
	// Anything a coroutine may yield that keeps it waiting until it is done (WWW, AsyncOperation).
	internal interface IYieldWait
	{
		bool keepWaiting { get; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction, IYieldWait
	{
		internal bool done;
		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress only ever reads 0 or 1 here, and allowSceneActivation is stored but never
		/// consulted, so a load always activates, unlike Unity, which reports progress as it goes
		/// and holds activation while that flag is false.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		bool IYieldWait.keepWaiting { get { return !done; } }
		internal void Finish() { done = true; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, Fixed, EndOfFrame }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal string methodName;
		internal bool done;
		object waitingFor;
		float resumeAt;
		internal Phase phase = Phase.Update;
		internal int lastStepFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}

		internal void Stop()
		{
			done = true;
			owner.coroutines.Remove(this);
		}

		// Whether the coroutine may go on now, in the given phase of the frame.
		internal bool Ready(Phase now)
		{
			if (done || phase != now || lastStepFrame == Time.frameCount)
				return false;
			switch (waitingFor)
			{
				case null:
					return true;
				case WaitForSeconds _:
					return Time.time >= resumeAt;
				case Coroutine nested:
					return nested.done;
				case IYieldWait wait:
					return !wait.keepWaiting;
				default:
					return true;
			}
		}

		// Runs the routine up to its next yield.
		internal void Step()
		{
			if (done)
				return;
			lastStepFrame = Time.frameCount;
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Host.Report(e);
				more = false;
			}
			if (done)
				return;
			if (!more)
			{
				Stop();
				return;
			}
			object current = routine.Current;
			phase = Phase.Update;
			waitingFor = current;
			switch (current)
			{
				case WaitForSeconds w:
					resumeAt = Time.time + w.seconds;
					break;
				case WaitForFixedUpdate _:
					phase = Phase.Fixed;
					break;
				case WaitForEndOfFrame _:
					phase = Phase.EndOfFrame;
					lastStepFrame = -1;
					break;
				case IEnumerator nested:
					waitingFor = owner.StartCoroutine(nested);
					break;
			}
		}
	}
}
