// Stand-in for iTween: ValueTo runs a float from "from" to "to" over "delay" then "time" seconds of game time, handing each value to the "onupdate" method; a punch shakes and settles back where it started, so it leaves nothing moved.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Tweens not yet finished or stopped, for StopByName.
	/// </summary>
	static readonly List<iTween> running = new List<iTween>();

	string tweenName;
	float from;
	float to;
	float time;
	float delay;
	string onUpdate;
	float elapsed;

	/// <summary>
	/// Keys read: name, from, to (floats), time (default 1), delay (default 0), onupdate (a method
	/// name on the target, sent the value each frame, the last one being "to").
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.tweenName = (string)args["name"];
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.onUpdate = (string)args["onupdate"];
		running.Add(tween);
	}

	public static void PunchPosition(GameObject target, Hashtable args)
	{
	}

	public static void PunchRotation(GameObject target, Hashtable args)
	{
	}

	public static void StopByName(string name)
	{
		for (int i = running.Count - 1; 0 <= i; --i)
		{
			if (running[i].tweenName == name)
				running[i].Stop();
		}
	}

	void Stop()
	{
		running.Remove(this);
		Destroy(this);
	}

	void Update()
	{
		// A stopped tween waits for the end of the frame to be destroyed and sends nothing more.
		if (!running.Contains(this))
			return;

		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;

		float t = 0f < time ? Math.Min(1f, (elapsed - delay) / time) : 1f;
		if (null != onUpdate)
			gameObject.SendMessage(onUpdate, from + (to - from) * t);
		if (1f <= t)
			Stop();
	}

	void OnDestroy()
	{
		running.Remove(this);
	}
}
