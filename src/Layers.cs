/*
 * Looks up project layer indices by name once in Awake and keeps each one beside its single-bit
 * mask, in a singleton that other scripts read through Inst, as ObjectCulling and PivotController
 * do. The fields are NonSerialized, so they are not stored in scenes or prefabs and hold values
 * only after Awake has run.
 */
using UnityEngine;
using System;

namespace RALNEZO
{
	public class Layers : MonoSingletonUndying<Layers>
	{
    	/// <summary>
    	/// These are layer indices as returned by LayerMask.NameToLayer: 0 to 31, or -1 when no
    	/// layer has that name.
    	/// </summary>
    	[NonSerialized] public int playerLayer;
		[NonSerialized] public int friendLayer;
		[NonSerialized] public int gateLayer;
		[NonSerialized] public int cellLayer;
		[NonSerialized] public int guardRailLayer;
    	[NonSerialized] public int trafficLayer;
    	[NonSerialized] public int shadowLayer;
    	[NonSerialized] public int HUVLayer;
		[NonSerialized] public int Garage3DLayer;
		[NonSerialized] public int driftNoticeZoneLayer;

		// 디테일 제작시 적용할 layer
		[NonSerialized] public int defaultSmallLayer;
		[NonSerialized] public int defaultMiddleLayer;
		[NonSerialized] public int defaultLargeLayer;
		[NonSerialized] public int dangerousAreaLayer;

	    /// <summary>
	    /// Each mask has one bit set for its layer, for use in raycasts and similar queries; OR
	    /// masks together to test several layers at once.
	    /// </summary>
	    [NonSerialized] public int playerMask;
	    [NonSerialized] public int friendMask;
	    [NonSerialized] public int gateMask;
	    [NonSerialized] public int cellMask;
		[NonSerialized] public int guardRailMask;
		[NonSerialized] public int trafficMask;
		[NonSerialized] public int shadowMask;
		[NonSerialized] public int HUVMask;
		[NonSerialized] public int Garage3DMask;
		[NonSerialized] public int driftNoticeZoneMask;

		// 디테일 제작시 적용할 layer
		[NonSerialized] public int defaultSmallMask;
		[NonSerialized] public int defaultMiddleMask;
		[NonSerialized] public int defaultLargeMask;
		[NonSerialized] public int dangerousAreaMask;

    	/// <summary>
    	/// Indices must be read before masks are built from them. For example, a layer at index 8
    	/// gives mask 1 &lt;&lt; 8 = 256.
    	/// </summary>
    	void Awake()
		{
            playerLayer = LayerMask.NameToLayer("Player");
            friendLayer = LayerMask.NameToLayer("Friend");
            gateLayer = LayerMask.NameToLayer("Gate");   
            cellLayer = LayerMask.NameToLayer("Cell");
            guardRailLayer = LayerMask.NameToLayer("GuardRail");
            trafficLayer = LayerMask.NameToLayer("Traffic");
			shadowLayer = LayerMask.NameToLayer("Shadow");
			HUVLayer = LayerMask.NameToLayer("HUV");
			Garage3DLayer = LayerMask.NameToLayer("Garage3D");
			driftNoticeZoneLayer = LayerMask.NameToLayer("DriftNoticeZone");

			// 신규 추가 레이어 등록
			defaultSmallLayer = LayerMask.NameToLayer("DefaultSmall");
			defaultMiddleLayer = LayerMask.NameToLayer("DefaultMiddle");
			defaultLargeLayer = LayerMask.NameToLayer("DefaultLarge");
			dangerousAreaLayer = LayerMask.NameToLayer("DangerousArea");

	        playerMask = 1 << playerLayer;
	        friendMask = 1 << friendLayer;
	        gateMask = 1 << gateLayer;
	        cellMask = 1 << cellLayer;
			guardRailMask = 1 << guardRailLayer;
			trafficMask = 1 << trafficLayer;
			shadowMask = 1 << shadowLayer;
			HUVMask = 1 << HUVLayer;
			Garage3DMask = 1 << Garage3DLayer;
			driftNoticeZoneMask = 1 << driftNoticeZoneLayer;

			// 신규추가 layer를 mask에 등록
			defaultSmallMask = 1 << defaultSmallLayer;
			defaultMiddleMask = 1 << defaultMiddleLayer;
			defaultLargeMask = 1 << defaultLargeLayer;
			dangerousAreaMask = 1 << dangerousAreaLayer;
		}
	}
}
