/*
 * Converts presses and drags on a widget into full-screen rotation events. A press stores the
 * touch position and sends StartDrag, and a release sends EndDrag. Each drag turns the movement
 * since the stored position into horizontal and vertical deltas, sends them as Dragging, and then
 * stores the new position.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;

namespace RALNEZO
{
// 차량 회전을 위한 Touch Event
// 차량에 붙이지 말고 별도의 Widget에 Collider와 같이 붙인다.
public class CarFullScreenRotationTouch : MonoBehaviour {
	
	const float angleSpeed = 180.0f;
	
	private Vector2 prevPos;
	
	public void OnPress( bool pressed ) {
		Define.FullScreenAction action;
		if( pressed ) {
			prevPos = UICamera.currentTouch.pos;
			action  = Define.FullScreenAction.StartDrag;
		}
		else {
			action  = Define.FullScreenAction.EndDrag;
		}
		
		FullScreenEvent fsEvent = FullScreenEvent.Instance();
		fsEvent.action = action;
		fsEvent.Execute();
		
	}
	
	public void OnDrag( Vector2 deltaPos ) {
		Vector2 delta = Vector3.zero;
		
		if( UICamera.currentTouch != null ) {
			Vector2 pos = UICamera.currentTouch.pos;
			
			Vector2 diff = pos - prevPos;
			
			// Scaling by screen width makes one full-width drag equal angleSpeed. For example, 540
			// px on a 1080 px screen gives ratio 0.5 and delta.x -90. The minus sign makes the
			// rotation run against the finger.
			Vector2 ratio = diff/(float)Screen.width;
			
			delta = -ratio * angleSpeed;
			
			prevPos = pos;
		}					
		
		FullScreenEvent fsEvent = FullScreenEvent.Instance();
		fsEvent.action   = Define.FullScreenAction.Dragging;
		fsEvent.rotDeltaH  = delta.x;
		fsEvent.rotDeltaV  = delta.y;
		fsEvent.Execute();
	}

}
}
