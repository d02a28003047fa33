namespace RALNEZO
{
	/// <summary>
	/// States of a message in the message box, as the server sends them in msgstate.
	/// </summary>
	public class Message
	{
		public enum State
		{
			// Not yet seen: it lights the lobby's message bubble.
			NEW = 1,
			// The gift was taken (MessageNode shows such a message as read).
			TAKED = 3,
		}
	}
}
