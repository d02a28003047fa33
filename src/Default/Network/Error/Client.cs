namespace RALNEZO.Default.Network.Error
{
	/// <summary>
	/// Errors the client side of the connection reports as a received packet, by type number.
	/// </summary>
	public enum Client
	{
		/// <summary>
		/// The connection stopped listening: the disconnect packet.
		/// </summary>
		ListenFailed = Consts.PacketID.DisConnect,
	}
}
