/*
 * Holds one tutorial step: its text, speaker, type, flags, and the IDs it compares against or
 * links to. It also has prev and next links to the neighbouring steps, which TutorialPool fills in
 * table row order.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class Tutorial : IFlyweight
	{
		public string content;	// <= TXT
		public string npc;		// <= TXT
		public string type;		// <= CSV
		public bool support;	// <= CSV
		public bool isCheckPoint;	// <= CSV
		public string compareID;	// prev와 비교할 대화 id
		public string contentsID;	// 튜토리얼에 컨텐츠가 연계되어 있을 시 할당할 id
		public Tutorial prev;
		public Tutorial next;

		public Tutorial() {}
		public override void Dispose() {}

		public static TutorialPool POOL { get { return TutorialPool.Inst; } }

		public void Load(CSVRow row)
		{
			row.Get("id", out id);
			row.Get("contents", out content);
			row.Get("character", out npc);
			row.Get("support", out support);
			row.Get("type", out type);
			row.Get("check_point", out isCheckPoint);
			row.Get("compareID", out compareID);
			row.Get("contentsID", out contentsID);
		}

		public void Link()
		{
			// Link runs after all rows are loaded and passes content by reference to Localize.Set,
			// so the stored text can be changed in place.
			Localize.Set(ref content);
		}
	}
}
