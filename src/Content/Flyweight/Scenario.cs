/*
 * A scenario dialogue step read from the scenario table and tied to a stage, with reward fields
 * and prev/next links that ScenarioPool sets between consecutive rows of the same stage. Link
 * localizes the dialogue text and resolves the reward item ID through ItemPool.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class Scenario : IFlyweight
	{
		public string					content;		// npc 대화 내용
		public string					npc;			// npc 이미지
		public string					stage;			// 연관 스테이지
		public string					subPage;
		public int						rewardMito;		// 보상 재화량
		public int						rewardCash;
		public Item						rewardItemFly;	// 보상 물품
		public bool						support = false;// 현재 구동 상태

		// Fw
		public Scenario					prev = null;	// 이전 씬
		public Scenario					next = null;	// 다음 씬

		private string					rewardItemTmp;

		//==================================================================
		// @ IFlyweight
		//==================================================================
		public override void Dispose()
		{
		}

		public static ScenarioPool POOL	{ get { return TableLoaderSingle<ScenarioPool>.Inst; } }

		#region Load & Link

		public void Load( CSVRow row )
		{
			row.Get( "id",				out id );
			row.Get( "contents",		out content );
			row.Get( "character",		out npc );
			row.Get( "stage",			out stage );
			row.Get( "subpage",			out subPage );
			row.Get( "reward_mito",		out rewardMito );
			row.Get( "reward_cash",		out rewardCash );
			row.Get( "reward_item",		out rewardItemTmp );
			row.Get( "support",			out support );
		}

		/// <summary>
		/// Must run only once, because the reward ID is cleared at the end and a second call finds
		/// nothing to resolve.
		/// </summary>
		public void Link()
		{
			// The dialogue text goes through Localize.Set with no extra argument.
			Localize.Set( ref content, null );
			
			// Fw
			if ( false == string.IsNullOrEmpty( rewardItemTmp ) && false == ItemPool.Inst.Get( rewardItemTmp, out rewardItemFly ) )
			{
				// Reached only when a reward item is named but missing from ItemPool.
				Evaluation.ASSERT( false, "[DC] cannot find reward item : " + rewardItemTmp + " : Scenario : " + ID );
			}

			rewardItemTmp = null;
		}

		#endregion Load & Link
	}
}
