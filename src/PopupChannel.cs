/*
 * Channel popup style that only reports Channel as its content kind and keeps all base behaviour.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
	public class PopupChannel : DCPopupStyle {
		public override Define.Contents Content { get { return Define.Contents.Channel; } }
	}
}
