// Stand-in for the Windows Runtime: Windows.Networking's host name and Sockets' stream socket, over
// a real TCP connection.
using System.Net.Sockets;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;

namespace Windows.Networking
{
    public sealed class HostName
    {
        public HostName(string hostName)
        {
            RawName = hostName;
        }

        internal string RawName { get; private set; }
    }
}

namespace Windows.Networking.Sockets
{
    /// <summary>
    /// A TCP connection; it stays open as long as the socket lives.
    /// </summary>
    public sealed class StreamSocket
    {
        private readonly Socket _socket = new Socket(SocketType.Stream, ProtocolType.Tcp);

        /// <summary>
        /// Connects to the host on the service's port ("http" is 80, or a port number); fails as
        /// the connection does.
        /// </summary>
        public IAsyncAction ConnectAsync(HostName remoteHostName, string remoteServiceName)
        {
            int port = remoteServiceName == "http" ? 80 : int.Parse(remoteServiceName);
            string host = remoteHostName.RawName.TrimStart('[').TrimEnd(']');
            return AsyncInfo.Run(token => _socket.ConnectAsync(host, port, token).AsTask());
        }
    }
}
