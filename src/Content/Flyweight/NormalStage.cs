/*
 * Stage entry that, beyond the base stage data, records its nation ID at load time; on link it
 * turns the required-stage and nation IDs into references, clears the temporary IDs and registers
 * itself with the stage bag.
 */
using UnityEngine;

namespace RALNEZO.Content.Flyweight
{
	public class NormalStage : IStage
	{
		protected NormalNation nationFly = null;
		protected string nationIDTmp = null;

		public NormalNation NationFly { get { return nationFly; } }
		public new static NormalStagePool POOL { get { return NormalStagePool.Inst; } }

		#region Overrides

		public override void Load( CSVRow row )
		{
			isEvent = false;

			base.Load(row);

			// Kept as text until Link, when the nation pool can be searched.
			row.Get( "nation_id", out nationIDTmp );
		}

		public override void Link()
		{
			base.Link();

			// Fw
			if ( false == string.IsNullOrEmpty( reqStageTmp ) )
			{
				NormalStage flyweight = null;
				// A failed lookup leaves flyweight null, so reqStageFly becomes null after the
				// pool's assert.
				POOL.Get( reqStageTmp, out flyweight );
				reqStageFly = flyweight;
			}

			if ( false == string.IsNullOrEmpty( nationIDTmp ) )
			{
				NormalNation.POOL.Get( nationIDTmp, out nationFly );
			}

			// Clear
			ClearTempVars();
			nationIDTmp = null;

			// 캐릭터를 생성할 때 스테이지 정보를 가져와 존재하는지 판단하기 때문에
			// 초기정보생성시에 한해 주입한다.
			RALNEZO.Content.Instance.Bag.NormalStage.Inst.InitalCreate( this );
		}

		#endregion Overrides
	}
}
