/*
 * Groups an IPEndPoint and a UdpClient as two public fields.
 */
using System.Net;
using System.Net.Sockets;

namespace Zenvato
{
    public class UdpState
    {
        public IPEndPoint e;
        public UdpClient u;
    }
}
