/*
 * Represents the player's progress on one normal stage, linking the server's stage ID to a
 * NormalStage flyweight and converting between server and client state codes. Each constructor and
 * Update fill the Stock and call Link, which asserts when the ID is missing from the pool.
 * IsLocked reads the flyweight's required stage and looks up that stage's progress in the
 * NormalStage bag.
 */
using RALNEZO.Content.Flyweight;
using UnityEngine;

namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class NormalStage : IStage
	{
		public struct Stock
		{
			public string ID;
			public Flyweight.NormalStage flyweight;

			public Define.StageState state;
			public string param;
			public long cDate;

			/// <summary>
			/// Default values: state None, empty param and cDate -1.
			/// </summary>
			public void Init()
			{
				state = Define.StageState.None;
				param = "";
				cDate = -1;
			}
		}

		NormalStage.Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		NormalStage()
		{
			isEventStage = false;
		}
		
		public NormalStage(ListStageRes.Stage info)
		{
			isEventStage = false;
			mStock.ID = info.id;
			mStock.state = ToClientState(info.state);
			mStock.param = info.param;
			mStock.cDate = info.cdate;
			
			Link( ref mStock );
			
			Dirty();
		}
		
		public NormalStage(StartStageRes info)
		{
			isEventStage = false;
			mStock.ID = info.id;
			mStock.state = Define.StageState.None;
			mStock.param = string.Empty;
			// A freshly started stage has no stored progress, so state is None and cDate 0.
			mStock.cDate = 0;

			Link(ref mStock);

			Dirty();
		}
		
		public NormalStage(ref Stock _stock)
		{
			isEventStage = false;
			// Link writes through the ref, so the caller's struct also receives the flyweight
			// before being copied in.
			Link( ref _stock);
			
			stock = _stock;
		}
		
		public NormalStage.Stock stock
		{
			get
			{
				return mStock;
			}
			set
			{
				mStock = value;
				Dirty();
			}
		}

		public override bool IsPlayedNever()
		{
			return (stock.state == Define.StageState.None);
		}

		public override bool IsLocked()
		{
			// A stage with no prerequisite is open; stock.flyweight must be non-null here.
			if( stock.flyweight.ReqStageFly == null ) return false;

			NormalStage reqStage =  Content.Instance.Bag.NormalStage.Inst.Get( stock.flyweight.ReqStageFly.ID );
			// If the prerequisite has no progress entry in the bag it counts as locked; otherwise
			// the stage unlocks only once that entry is Cleared.
			if( reqStage == null ) return true;
			
			return ( reqStage.stock.state != Define.StageState.Cleared ) ;
		}
		
		public override long ToServerState(Define.StageState state)
		{
			int nState = 0;
			// Only Cleared and Played have server codes of their own; every other client state is
			// sent as the server's None.
			switch( state )
			{
			case Define.StageState.Cleared:
				nState = (int) Define.ServerStageState.Cleared;
				break;
			case Define.StageState.Played:
				nState = (int) Define.ServerStageState.Played;
				break;
			default:
				nState = (int) Define.ServerStageState.None;
				break;
			}

			return nState;
		}

		public override Define.StageState ToClientState(long state)
		{
			Define.StageState nState = Define.StageState.None;
			// Unknown server codes fall back to None, so the stage reads as never played.
			switch( state )
			{
			case (int)Define.ServerStageState.Played:
				nState = Define.StageState.Played;
				break;
			case (int)Define.ServerStageState.Cleared:
				nState = Define.StageState.Cleared;
				break;
			default:
				nState = Define.StageState.None;
				break;
			}
			return nState;
		}

		public void Update(ListStageRes.Stage info)
		{
			isEventStage = false;
			mStock.ID = info.id;
			mStock.state = ToClientState(info.state);
			mStock.param = info.param;
			mStock.cDate = info.cdate;
			
			Link( ref mStock );
			
			Dirty();
		}

		//---------------------------------------------------------------------
		static void Link( ref Stock stock )
		{
			stock.flyweight = null;
			// On a miss the flyweight stays null and an assertion fires; later calls such as
			// IsLocked read it.
			if( !Flyweight.NormalStage.POOL.Get( stock.ID, out stock.flyweight ) )
			{
				Evaluation.ASSERT(false, "[DC] Cannot find normal stage [" + stock.ID + "]");
			}
		}
	}
}
