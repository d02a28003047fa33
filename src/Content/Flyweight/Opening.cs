/*
 * A single opening scene read from the opening table: dialogue text, NPC image, screen, rewards
 * and a support flag, with prev/next links that OpeningPool sets in load order. Link swaps the
 * reward item ID for the Item found in ItemPool and then drops the ID.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class Opening : IFlyweight
	{
		public string					content;		// npc 대화 내용
		public string					npc;			// npc 이미지
		public string					mainPage;		// 연관 화면
		public string					subPage;
		public int						rewardMito;		// 보상 재화량
		public int						rewardCash;
		public Item						rewardItemFly;	// 보상 물품
		public bool						support = false;// 현재 구동 상태

		// Fw
		public Opening					prev = null;	// 이전 씬
		public Opening					next = null;	// 다음 씬

		private string					rewardItemTmp;

		//==================================================================
		// @ IFlyweight
		//==================================================================
		public override void Dispose()
		{
		}

		/// <summary>
		/// Shortcut to the singleton pool that holds all openings.
		/// </summary>
		public static OpeningPool POOL	{ get { return TableLoaderSingle<OpeningPool>.Inst; } }

		#region Load & Link

		public void Load( CSVRow row )
		{
			row.Get( "id",				out id );
			row.Get( "contents",		out content );
			row.Get( "character",		out npc );
			row.Get( "position",		out mainPage );
			row.Get( "reward_mito",		out rewardMito );
			row.Get( "reward_cash",		out rewardCash );
			row.Get( "reward_item",		out rewardItemTmp );
			row.Get( "support",			out support );
		}

		/// <summary>
		/// An empty reward ID skips the lookup and leaves rewardItemFly null.
		/// </summary>
		public void Link()
		{
			// Fw
			if ( false == string.IsNullOrEmpty( rewardItemTmp ) && false == ItemPool.Inst.Get( rewardItemTmp, out rewardItemFly ) )
			{
				Evaluation.ASSERT( false, "[DC] cannot find reward item : " + rewardItemTmp + " : opening : " + ID );
			}

			// Cleared whether or not the lookup worked, so a second Link call has nothing to
			// resolve.
			rewardItemTmp = null;
		}

		#endregion Load & Link
	}
}
