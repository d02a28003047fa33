/*
 * Turns a two-finger pinch into zoom events for the full-screen character. The finger distance is
 * stored on press. Each drag compares the new distance with the stored one, sends a scale factor
 * as CharacterTouchScreen, and then stores the new distance.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
// 캐릭터 Zoom을 위한 Touch Event
// 캐릭터에 붙이지 말고 별도의 Widget에 Collider와 같이 붙인다.
public class CharacterZoomTouch : MonoBehaviour {
	
	private float prevDist;
	
	private float maxScale = 2.0f;
	
	private float maxDelta       = 1000.0f;	
		
	
	public void OnPress() {
	
		// With a single touch prevDist is not reset, so the first pinch drag measures against an
		// older value.
		if( Input.touchCount > 1 ) {
			Touch t0 = Input.touches[0];
			Touch t1 = Input.touches[1];
			prevDist = Vector2.Distance( t0.position, t1.position );
		}
	
	}
	
	public void OnDrag() {
		if( Input.touchCount > 1 ) {
			Touch t0 = Input.touches[0];
			Touch t1 = Input.touches[1];
			
			float dist = Vector2.Distance( t0.position, t1.position );
			float delta    = dist - prevDist;
			// Limits the change to plus or minus maxDelta pixels per drag.
			if( delta > 0 )
				delta = Mathf.Clamp( delta, 0, maxDelta );
			else				
				delta = Mathf.Clamp( delta, -maxDelta, 0 );
			
			
			// Fingers moving 100 px apart give 1 + 2 × 0.1 = 1.2. Moving 1000 px or more together
			// gives -1. The factor therefore lies between -1 and 3, and FullScreenViewer clamps
			// the resulting size.
			float zoomScale = 1.0f + maxScale * ( delta/maxDelta );
			
			
			prevDist = dist;
			
			FullScreenEvent fsEvent = FullScreenEvent.Instance();
			fsEvent.action      = Define.FullScreenAction.CharacterTouchScreen;
			fsEvent.zoomScale   = zoomScale;
			fsEvent.Execute();
		}		
	
	}
}
}
