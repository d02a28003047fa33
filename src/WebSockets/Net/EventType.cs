/*
 * Connection event kinds for the socket layer; unknown = 0 is the default value.
 */
namespace WebSockets.Net
{
    [System.Serializable]
    public enum EventType
    {
        unknown = 0,
        message = 1,
        connect = 2,
        disconnect = 3,
        open = 4,
        close = 5,
        error = 6,
        retry = 7,
        reconnect = 8,
    }
}
