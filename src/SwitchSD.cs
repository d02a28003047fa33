/*
 * On screens no wider than 1.37:1, copies the anchor targets and offsets of SD's widget onto this
 * object's widget, moves this object to SD's local position and removes this component. On wider
 * screens it changes nothing and stays attached.
 */
using UnityEngine;

namespace RALNEZO
{
	// hd widget 을 sd 에 맞춰서 재구성 후 파괴
	public class SwitchSD : MonoBehaviour
	{
		public Transform	SD;
		
		private UIWidget hdWidget;
		private UIWidget sdWidget;
		
		/// <summary>
		/// Example: 1920x1080 gives 1.78 and counts as HD; 1024x768 gives 1.33 and does not.
		/// </summary>
		static public bool IsHDSize
		{
			get
			{
				float aspectRatio = (float)Screen.width / (float)Screen.height;
				if (1.37f < aspectRatio)
				{
					return true;
				}
				
				return false;
			}
		}

		void Start()
		{
			Evaluation.ASSERT(SD);
			
			this.hdWidget = GetComponent<UIWidget>();
			this.sdWidget = SD.gameObject.GetComponent<UIWidget>();
			
			Evaluation.ASSERT(this.hdWidget);
			Evaluation.ASSERT(this.sdWidget);
			
			Switch();
		}
		
		void Switch()
		{
			if (IsHDSize)
			{
				return;
			}
			
			this.hdWidget.ResetAnchors();
			
			// Each side copies both the target and its relative and absolute offsets, so the HD
			// widget follows exactly the same anchors as the SD one.
			this.hdWidget.topAnchor.target = this.sdWidget.topAnchor.target;
			this.hdWidget.topAnchor.Set(this.sdWidget.topAnchor.relative, this.sdWidget.topAnchor.absolute);
			
			this.hdWidget.bottomAnchor.target = this.sdWidget.bottomAnchor.target;
			this.hdWidget.bottomAnchor.Set(this.sdWidget.bottomAnchor.relative, this.sdWidget.bottomAnchor.absolute);
			
			this.hdWidget.leftAnchor.target = this.sdWidget.leftAnchor.target;
			this.hdWidget.leftAnchor.Set(this.sdWidget.leftAnchor.relative, this.sdWidget.leftAnchor.absolute);
			
			this.hdWidget.rightAnchor.target = this.sdWidget.rightAnchor.target;
			this.hdWidget.rightAnchor.Set(this.sdWidget.rightAnchor.relative, this.sdWidget.rightAnchor.absolute);
			
			this.transform.localPosition = SD.localPosition;
			
			Destroy(this);
		}
	}
}
