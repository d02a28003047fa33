/*
 * Keeps the single live Lobby in Inst, asserting none exists yet, and marks DCPanel dirty on
 * DcStart.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
public class Lobby : DCLobbyMonoFast
{	
	public static Lobby Inst = null;
	
    void Awake()
	{
		Evaluation.ASSERT(null == Inst);
		Inst = this;
    }

    void OnDestroy()
	{
		Inst = null;
    }
		
	protected override void DcStart()
	{
		DCPanel.Dirty();
	}
}
}
