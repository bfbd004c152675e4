/*
 * Per-receive state for the TCP socket callbacks: the socket, a fixed 10000-byte read buffer and a
 * string builder.
 */
using System.Text;

// State object for client socket.
namespace Zenvato {
public class CliStateObject {
    public System.Net.Sockets.Socket workSocket = null;
    public const int BufferSize = 10000;
    public byte[]           buffer = new byte[BufferSize];
    public StringBuilder    sb = new StringBuilder();   
}
}
