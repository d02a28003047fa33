/*
 * Logs as an error each sent or received packet whose class name contains an entry of the
 * packet-alarm list filled from the property file. One instance survives scene loads, and later
 * copies destroy themselves.
 */
using UnityEngine;

namespace RALNEZO
{
	public class PacketAlarm : MonoBehaviour, EventManager.IHandler
	{
		private static PacketAlarm Inst = null;

		protected virtual void Awake()
		{
			if (null != Inst)
			{
				GameObject.Destroy(this.gameObject);
				return;
			}

			Inst = this;
			DontDestroyOnLoad(gameObject);

			RecvPacketEvent.Register(this);
			SendPacketEvent.Register(this);
		}

		protected virtual void OnDestroy()
		{
			// A destroyed duplicate never registered, so it must not unregister or clear the live
			// instance.
			if (Inst != this)
			{
				return;
			}

			RecvPacketEvent.Unregister(this);
			SendPacketEvent.Unregister(this);

			Inst = null;
		}

		public void OnEvent(EventManager.IEvent iEvent)
		{
			if ( iEvent is SendPacketEvent )
			{
				var evt = iEvent as SendPacketEvent;
				Evaluation(evt.type, evt.json.ToString());
			}
			else if( iEvent is RecvPacketEvent )
			{
				var evt = iEvent as RecvPacketEvent;
				Evaluation(evt.type, evt.json.ToString());
			}
		}

		private void Evaluation(int packetType, string packet)
		{
			System.Type packetClassType = RALNEZO.Network.PacketSchema.Pool.Inst.GetType(packetType);

			if( null == packetClassType )
			{
				return;
			}
			// Matching is a lower-case substring test on the full type name, so an entry login
			// matches any packet class whose name contains login. The break logs each packet once.
			string packetName = packetClassType.ToString().ToLower();
		
			var targetList = DevSetup.Inst.packetAlarms;
			for (int i = 0; i < targetList.Count; ++i)
			{
				if (true == packetName.Contains(targetList[i].ToLower()))
				{
					Dev.Log.Error("PacketAlarm [" + packetClassType + "]" + packet);
					break;
				}
			}
		}
	}
}
