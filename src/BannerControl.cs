/*
 * Runs a scrolling text ticker over the bg sprite. Messages drained from the banner bag become
 * labels cloned from template. Each label is queued in activeList and placed after the one before
 * it. Update moves them all left and drops those that scroll out. Looping messages become
 * ContinousBanner, which waits in suspendList after it leaves and is appended again once its delay
 * passes. A TweenAlpha fades the background in when the first banner arrives and out when the list
 * empties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
	public class BannerControl : MonoBehaviour, EventManager.IHandler
	{
		public UISprite				bg;
		public UILabel				template;
		
		public int					maxCount = 10;
		public float				speed = 100;
		
		private float areaWidth;
		
		private LinkedList<Banner>	activeList = new LinkedList<Banner>();
		private LinkedList<ContinousBanner> suspendList = new LinkedList<ContinousBanner>();
		
		private TweenAlpha			tween;
		
		private string space = "                                                     ";
		
		private float				bgDefalutAlpha = 1.0f;
		
		/// <summary>
		/// Hides the template, which only serves as the prototype cloned in Create. It records the
		/// background alpha for the fades and then shows every stocked banner, including ones
		/// already shown.
		/// </summary>
		void Start()
		{
			this.tween = GetComponent<TweenAlpha>();
			this.bg = GetComponent<UISprite>();
			Evaluation.ASSERT(null != this.bg);
			Evaluation.ASSERT(null != this.template);
			Evaluation.ASSERT(null != this.tween);
			
			this.template.gameObject.SetActive(false);
			
			this.bgDefalutAlpha = this.bg.color.a;
			
			this.tween.enabled = false;
			
			this.areaWidth = this.bg.width;
			
			CollectBanner(true);
			
			ContentChanged.Register(this);
			ShopButtonEvent.Register(this);
		}
		
		void OnDestroy()
		{
			ContentChanged.Unregister(this);
			ShopButtonEvent.Unregister(this);
		}
		
		/// <summary>
		/// Only a ContentChanged whose trigger is a NotifyEventRes with eventtype 6 collects
		/// banners, and then only the ones not shown before.
		/// </summary>
		public void OnEvent(IEvent iEvent)
		{
			if (iEvent is ContentChanged)
			{
				ContentChanged argument = iEvent as ContentChanged;
				
				if (argument.triggerPacket is NotifyEventRes)
				{
					NotifyEventRes bigTrigger = argument.triggerPacket as NotifyEventRes;
					
					if (6 == bigTrigger.eventtype)
					{
						CollectBanner(false);
					}
				}
			}
		}
		
		void Update()
		{
			this.areaWidth = this.bg.width;
			UpdateAll();
			TryWakeUpSuspended();
		}
		
		
		/// <summary>
		/// Drains the bag. With all true, every ticket gets a banner; otherwise only tickets whose
		/// scrapted flag is unset do. Every popped ticket is then flagged, and looping ones get a
		/// 60-second repeat.
		/// </summary>
		void CollectBanner(bool all)
		{
			List<Content.Instance.Banner> loopTickets = new List<Content.Instance.Banner>(12);
			
			Content.Instance.Bag.Banner bag = Content.Instance.Bag.Banner.Inst;
			Content.Instance.Banner ticket = bag.PopFirst();
			while (null != ticket)
			{
				Content.Instance.Banner.Stock banner = ticket.stock;
				if (true == all || false == banner.scrapted)
				{
					Create(ticket.stock.text, ticket.stock.loop ? 60 : 0);
				}
				banner.scrapted = true;
				// Writes the flagged copy back, which keeps the change when Stock is a value type.
				ticket.stock = banner;
				
				if (true == ticket.stock.loop)
				{
					loopTickets.Add(ticket);
				}
				
				ticket = bag.PopFirst();
			}
			
			// Returning looping tickets only after the drain keeps the while loop from popping
			// them a second time.
			foreach (Content.Instance.Banner loop in loopTickets)
			{
				bag.AddLast(loop);
			}
			loopTickets.Clear();
			loopTickets = null;
		}
		
		public void Create(string msg, int repeatSec)
		{
			Banner banner = null;
			if (0 < repeatSec)
			{
				banner = new ContinousBanner() { repeatSec = repeatSec };
			}
			else
			{
				banner = new Banner();
			}
			
			GameObject instance = NGUITools.AddChild(this.template.transform.parent.gameObject, this.template.gameObject);
			instance.SetActive(true);
			
			banner.label = instance.GetComponent<UILabel>();
			banner.label.text = msg + space;
			
			this.Append(banner);
		}
		
		/// <summary>
		/// Trimming runs before CalcPosition, so the new banner lands after the shifted queue. The
		/// banner is added only after it is positioned, so CalcPosition measures from the previous
		/// last banner.
		/// </summary>
		public void Append(Banner banner)
		{
			if (0 == this.activeList.Count)
			{
				Show();
			}
			
			RemoveOldestIfNeed();
			
			banner.Pos = CalcPosition(banner);
			
			activeList.AddLast(banner);
		}
		
		public void Suspend(ContinousBanner banner)
		{
			banner.awakeAt = Time.time + banner.repeatSec;
			this.suspendList.AddLast(banner);
		}
		
		/// <summary>
		/// Places the banner just after the last one's end, but no earlier than the right edge at
		/// half the area width. Example: with areaWidth 800 and the last banner at 100 with width
		/// 200, 300 is raised to 400; a last banner at 350 gives 550.
		/// </summary>
		private float CalcPosition(Banner banner)
		{
			float pos = 0;
			
			if (null != this.activeList.Last && this.activeList.Last.Value != banner)
			{
				Banner last = this.activeList.Last.Value;
				pos = last.Pos + last.Width;
			}

			float hVisibleArea = this.areaWidth * 0.5f;
			if (pos < hVisibleArea)
			{
				pos = (int)hVisibleArea;
			}
			
			return pos;
		}
		
		/// <summary>
		/// Next is read before Remove because a removed LinkedListNode no longer links to its
		/// neighbours.
		/// </summary>
		private void UpdateAll()
		{
			LinkedListNode<Banner> node = this.activeList.First;
			while (null != node)
			{
				Banner banner = node.Value;
				if (false == banner.Move(this, speed, this.areaWidth))
				{
					banner.OnDisppear(this);
					
					LinkedListNode<Banner> t = node;
					node = node.Next;
					this.activeList.Remove(t);
					
					if (0 == this.activeList.Count)
					{
						Hide();
					}
				}
				else
				{
					node = node.Next;
				}
			}
		}

		/// <summary>
		/// Due banners go back through Append, so they are placed behind the current queue and can
		/// restart the fade-in.
		/// </summary>
		private void TryWakeUpSuspended()
		{
			LinkedListNode<ContinousBanner> node = this.suspendList.First;
			while (null != node)
			{
				ContinousBanner banner = node.Value;
				if (Time.time < banner.awakeAt)
				{
					node = node.Next;
					continue;
				}
				
				this.Append(banner);
				
				LinkedListNode<ContinousBanner> t = node;
				node = node.Next;
				this.suspendList.Remove(t);
			}
		}
		
		/// <summary>
		/// At maxCount, drops the first plain banner not yet marked visible, then moves every later
		/// banner left by its width to close the gap. If all banners are continuous or visible,
		/// nothing is removed. Example: removing a 300-wide banner shifts the following ones by
		/// -300.
		/// </summary>
		private void RemoveOldestIfNeed()
		{
			if (this.activeList.Count < this.maxCount)
			{
				return;
			}
			
			LinkedListNode<Banner> node = this.activeList.First;
			float gap = 0;
			while (null != node)
			{
				Banner banner = node.Value;
				
				if (banner is ContinousBanner || banner.isVisible)
				{
					node = node.Next;
					continue;
				}
				
				gap = banner.label.width;
				banner.OnDisppear(this);
				
				LinkedListNode<Banner> t = node;
				node = node.Next;
				this.activeList.Remove(t);
				
				break;
			}
			
			while (null != node)
			{
				Banner banner = node.Value;
				
				banner.Shift(-gap);
				
				node = node.Next;
			}	
		}
		
		/// <summary>
		/// Restarts the shared tween from 0 to the alpha read in Start; Hide runs the same tween
		/// the other way.
		/// </summary>
		private void Show()
		{
			this.tween.from = 0;
			this.tween.to = this.bgDefalutAlpha;
			this.tween.ResetToBeginning();
			this.tween.PlayForward();
		}
		
		private void Hide()
		{
			this.tween.from = this.bgDefalutAlpha;
			this.tween.to = 0;
			this.tween.ResetToBeginning();
			this.tween.PlayForward();
		}
	}
}
