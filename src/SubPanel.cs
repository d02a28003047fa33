/*
 * Base class for NGUI panels. Unity lifecycle messages forward to protected virtual hooks, which
 * subclasses override instead of the messages themselves. A static top holds the panel most
 * recently brought forward, and Dirty calls its OnPanelVisible.
 */
using UnityEngine;

namespace RALNEZO
{
	public class SubPanel : MonoBehaviour {
		protected UIPanel panel = null;
		public static SubPanel top = null;
		
		virtual protected void OnPanelVisible()
		{
		}
		
		virtual protected void _OnDestroy()
		{
		}
		
		virtual protected void _Awake()
		{
		}
		
		virtual protected void _Start()
		{
		}
		
		virtual protected void _OnEnable()
		{
		}
		
		virtual protected void _OnDisable()
		{
		}
		
		virtual public bool Close()
		{
			return true;
		}

		void Awake()
		{
			panel = GetComponent<UIPanel>();
			// The UIPanel is fetched before _Awake, so subclass hooks can use panel.
			Evaluation.ASSERT(panel);

			_Awake();
		}
		
		void Start()
		{
			_Start();
		}
		
		void OnEnable()
		{
			_OnEnable();
		}
		
		void OnDisable()
		{
			_OnDisable();
		}
		
		void OnDestroy()
		{
			_OnDestroy();
			
			panel = null;
		}
		
		static public void Dirty()
		{
			if (null != SubPanel.top)
			{
				SubPanel.top.OnPanelVisible();
			}
		}
		
		/// <summary>
		/// Moving forward activates the object and sets depth 6; moving back deactivates it and
		/// sets depth 5. Dirty runs only when top actually changes, and clearing top notifies
		/// nobody.
		/// </summary>
		virtual protected void MoveForward(bool forward)
		{
			int depth = 5;
			
			if (forward)
			{
				depth = depth + 1;
				gameObject.SetActive(true);
			}
			else
			{
				depth = depth - 1;
				gameObject.SetActive(false);
			}
			
			panel.depth = depth;
			
			if (true == forward && SubPanel.top != this)
			{
				SubPanel.top = this;
				Dirty();
			}
			else if (false == forward && SubPanel.top == this)
			{
				SubPanel.top = null;
				Dirty();
			}
		}
	}
}
