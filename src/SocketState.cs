namespace Zenvato
{
    /// <summary>
    /// Connection states kept in Net.nState as a short; main.NetMgr takes 0 and 1 as not
    /// connected.
    /// </summary>
    public enum SocketState
    {
        STATE_NOT_CONNECTED,
        STATE_CONNECTING,
        STATE_SOCKET_OPEN
    }
}
