/*
 * One entry in a doubly linked chain of scroll nodes, with an index. Subclasses hook into the
 * lifecycle through the virtual _Awake, _Start and _OnDestroy.
 */
using UnityEngine;

namespace RALNEZO
{
	public class VerticalScrollNode : MonoBehaviour
	{
		public VerticalScrollNode Prev = null;
		public VerticalScrollNode Next = null;
		int index = -1;

		public int Index {
			get { return index; }
			set { index = value; }
		}

		void Awake()
		{
			_Awake();
		}

		void Start()
		{
			_Start();
		}

		void OnDestroy()
		{
			// The subclass hook runs before the links and index are cleared, so it can still read
			// them.
			_OnDestroy();
			Prev = null;
			Next = null;
			index = -1;
		}

		protected virtual void _Awake()
		{
		}

		protected virtual void _Start()
		{
		}

		protected virtual void _OnDestroy()
		{
		}
	}

}
