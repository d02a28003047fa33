/*
 * Three overlay helpers plus a static stopwatch. FrameRate counts frames over 0.3-second windows,
 * and MemoryUsage tracks managed-heap size with running min and max. Performance places its
 * GUIText and writes the frame rate to it every OnGUI. When BinaryProperty.showFPS is false, it
 * destroys itself and its sibling components. Init and Check measure milliseconds between calls.
 */
using UnityEngine;
using RALNEZO;

public class FrameRate : MonoBehaviour 
{
	private float elapsed;
	private float until;
	private int count = 0;
	
	private float interval = 0.3f;
	private float rate;
	
	void Start() 
	{
		until = Time.time + interval;
	}
	
	void OnEnable() 
	{   
	}
	
	void Update() 
	{
		count++;
		elapsed += Time.deltaTime;
		
		if (Time.time < until)
			return;
		
		// Average over the window that just ended; 18 frames in 0.3 s gives 60.
		rate = count / elapsed;
		
		count = 0;
		elapsed = 0.0f;
		until = Time.time + interval;
	}
	
	void OnDisable() 
	{
		CancelInvoke("GCCount");
	}
	
	public string GetString()
	{
		return string.Format("{0:F2}", rate);
	}
	
	private void GCCount() 
	{
	}
}

public class MemoryUsage : MonoBehaviour 
{
	private float current;
	private float min = float.MaxValue;
	
	private float max = float.MinValue;
	
	void Start() 
	{
		UpdateUsage();
	}
	
	void Update() 
	{
		UpdateUsage();
	}
	
	void UpdateUsage()
	{
		// Bytes are converted to megabytes; false means no collection is forced before reading.
		current = System.GC.GetTotalMemory(false) / 1024f / 1024f;
		
		min = Mathf.Min(min, current);
		max = Mathf.Max(max, current);
	}
	
	public string GetString()
	{
		return string.Format("{0:F2}MB ( min:{1:F2}MB  max:{2:F2}MB )", current, min, max);
	}
}

public class Performance : MonoBehaviour 
{
	private GUIText gui;
	private MemoryUsage mem;
	private FrameRate frame;
	
	#region debugProfile
	
	static float prevTick = 0;
	public static void Init()
	{
		prevTick = Time.realtimeSinceStartup * 1000f;
	}
	
	/// <summary>
	/// Returns milliseconds since the last Init or Check and restarts the interval; calls at 1000
	/// ms and 1016.5 ms return 16.5.
	/// </summary>
	public static float Check()
	{
		float curTick = Time.realtimeSinceStartup * 1000f;
		float span = curTick - prevTick;
		prevTick = curTick;
		return span;
	}
	#endregion debugProfile


	
	void Start () 
	{
		Vector3 p = transform.position;
		// GUIText reads its transform position in viewport units, so 0.1 and 0.99 put the text
		// near the top-left.
		p.x = 0.1f;
		p.y = 0.99f;
		transform.position = p;
		
		this.gui = GetComponent<GUIText>();
		this.mem = GetComponent<MemoryUsage>();
		this.frame = GetComponent<FrameRate>();
		
		// Only when all three siblings are missing does it remove just itself.
		if (null == this.gui && null == this.mem && null == this.frame)
		{
			Destroy(this);
		}
		else
		{
			if (false == BinaryProperty.showFPS)
			{
				if (null != this.gui)
					Destroy(this.gui);
				
				if (null != this.mem)
					Destroy(this.mem);
				
				if (null != this.frame)
					Destroy(this.frame);
				
				Destroy(this);
			}
		}
	}
	
	void OnGUI()
	{
		if (null != frame)
		{
			gui.text = string.Format("{0}", frame.GetString());
		}
	}
}
