/*
 * In Awake, classifies the screen aspect ratio. For screens that are not 16:9, it overwrites the
 * UIGrid's cell width, cell height and maxPerLine with the matching resolutionSize entry; zero
 * fields keep the grid's own values. It then re-clamps the parent scroll view and removes itself.
 */
using UnityEngine;

namespace RALNEZO
{
	// hd widget 을 sd 에 맞춰서 재구성 후 파괴
	public class SwitchSDGrid : MonoBehaviour
	{
		[System.Serializable]
		public class ResolutionSize
		{
			public AspectRatios ratio;
			
			public float	cellWidth;
			public float	cellHeight;
			public int		maxPerLine;
		}
		
		public ResolutionSize[] resolutionSize;
		
		public float CalcAspectRatio
		{
			get
			{
				float aspectRatio = (float)Screen.width / (float)Screen.height;
				return aspectRatio;
			}
		}
		
		public enum AspectRatios
		{
			_16by9 = 0,
			_4by3,
			_16by10,
		}; 
		
		private UIGrid grid;
		private UIScrollView scroll;
		
		void Awake()
		{
			this.grid = GetComponent<UIGrid>();
			Evaluation.ASSERT(this.grid);
			this.scroll = NGUITools.FindInParents<UIScrollView>(this.gameObject);
			Evaluation.ASSERT(this.scroll);
			
			Switch();
		}
		
		void Switch()
		{
			// With no entries configured, it returns before the scroll restriction, and the
			// component stays attached.
			if (null == this.resolutionSize ||
				0 == this.resolutionSize.Length)
			{
				return;
			}
			
			float ratio = this.CalcAspectRatio;
			AspectRatios aspect = AspectRatios._16by9;
			
			// Up to 1.37 counts as 4:3 (1024x768 gives 1.33); above that, up to 1.6 counts as
			// 16:10 (1280x800 gives 1.6); anything wider stays 16:9 with no changes.
			if (1.37f >= ratio)
			{
				aspect = AspectRatios._4by3;
			}
			else if ( 1.37f < ratio && 1.6f >= ratio ) 
			{
				aspect = AspectRatios._16by10;
			}
			
			if (AspectRatios._16by9 != aspect)
			{
				// Every matching entry is applied in order, so with duplicates the last non-zero
				// value for each field wins.
				foreach (ResolutionSize choice in this.resolutionSize)
				{
					if (aspect == choice.ratio)
					{
						this.grid.cellWidth =		choice.cellWidth == 0 ? this.grid.cellWidth : choice.cellWidth;
						this.grid.cellHeight =		choice.cellHeight == 0 ? this.grid.cellHeight : choice.cellHeight;
						this.grid.maxPerLine =		choice.maxPerLine == 0 ? this.grid.maxPerLine : choice.maxPerLine;
					}
				}
			}
			
			this.scroll.RestrictWithinBounds(false);
			
			Destroy(this);
		}
	}
}
