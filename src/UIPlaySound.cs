/*
 * Plays one audio clip when the event picked by Trigger fires. Unity and NGUI call the handlers
 * below by name. Each play stores the returned AudioSource so that Stop and stopOnDisable can halt
 * it. For scroll-view drags, movement is summed and a sound plays each time the total passes
 * scrollViewDragOffset.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a button and linking up an audio clip will make it play when the button gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Play Sound")]
public class UIPlaySound : MonoBehaviour
{
	/// <summary>
	/// Each value except Passive is checked by one handler below; Passive matches none, so sound
	/// comes only from Play or PlayLoop.
	/// </summary>
	public enum Trigger
	{
   		OnClick,
   		OnMouseOver,
   		OnMouseOut,
		OnPress,
   		OnRelease,
		OnEnable,
		OnDisable,
		OnScrollViewDrag,
		Passive,
	}
	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	[Range(0f, 1f)] public float volume = 1f;
	[Range(0f, 2f)] public float pitch = 1f;
	public bool stopOnDisable = false;	// play 도중 비활성화 되었다면 Play를 멈춘다. 챕터 선택 가기/메인 화면 가기 버튼 음악 처리시 필요함.
	private AudioSource audioSource;

	/// <summary>
	/// Compared squared against the summed drag: 100 means the drag length must pass 100
	/// (sqrMagnitude above 10000).
	/// </summary>
	public int scrollViewDragOffset = 100;
	// 중복 재생을 막을 것인지?
	public bool dontOverlap = true;

	private float audioPlayedSec = 0.0f;
	private Vector3 dragAmount = Vector3.zero;

	/// <summary>
	/// Clears the summed drag on each enable. It assigns onDragging, replacing any delegate already
	/// there.
	/// </summary>
	void OnEnable ()
	{
		dragAmount = Vector3.zero;
		if (trigger == Trigger.OnEnable)
		{
			audioSource = NGUITools.PlaySound(audioClip, volume, pitch);
		}
		else if (trigger == Trigger.OnScrollViewDrag)
		{
			UIScrollView scrollView = gameObject.GetComponent<UIScrollView>();
			if (null == scrollView)
			{
				RALNEZO.Evaluation.ASSERT(false);
				return;
			}
			else
			{
				scrollView.onDragging = OnScrollViewDragging;	// scroll view에서 driven - passive
			}
		}
	}
    void OnDisable()
    {
		// Stopping comes first because the OnDisable play below overwrites audioSource.
		if (null != audioSource && stopOnDisable)
		{
			Stop();
		}
		if (trigger == Trigger.OnDisable)
		{
			audioSource = NGUITools.PlaySound(audioClip, volume, pitch);
		}
    }
	void OnClick () { if (enabled && trigger == Trigger.OnClick) audioSource = NGUITools.PlaySound(audioClip, volume, pitch); }
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if (isOver && trigger == Trigger.OnMouseOver ||
				!isOver && trigger == Trigger.OnMouseOut)
				audioSource = NGUITools.PlaySound(audioClip, volume, pitch);
		}
	}
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (isPressed && trigger == Trigger.OnPress ||
				!isPressed && trigger == Trigger.OnRelease)
				audioSource = NGUITools.PlaySound(audioClip, volume, pitch);
		}
	}
	public void Play()
	{
		audioSource = NGUITools.PlaySound(audioClip, volume, pitch);
	}
	public void PlayLoop()
	{
		// Each call adds another AudioSource component and overwrites the reference, so Stop
		// reaches only the newest one.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = audioClip;
		audioSource.pitch = this.pitch;
		audioSource.volume = this.volume;
		audioSource.loop = true;
		audioSource.Play();
	}
	public void Stop()
	{
		if (null != audioSource)
		{
			audioSource.Stop();
			// Clearing the reference makes a later Stop or OnDisable skip this source.
			audioSource = null;
		}
	}

	private void OnScrollViewDragging(Vector3 delta)
	{
		dragAmount += delta;
		if (scrollViewDragOffset*scrollViewDragOffset < dragAmount.sqrMagnitude)
		{
			// Adds one frame's time for each callback past the threshold, not real elapsed time.
			audioPlayedSec += Time.deltaTime;
			// While the last clip still counts as playing, the drag sum is kept, so the next
			// callback tries again.
			if ((null != audioSource) && (audioPlayedSec < audioClip.length) && dontOverlap)
			{
				return;
			}
			dragAmount = Vector3.zero;
			audioSource = NGUITools.PlaySound(audioClip, volume, pitch);
			audioPlayedSec = 0.0f;
		}
	}
}
