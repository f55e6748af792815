// The stand-in Windows' printers as network devices (not a Windows API): each printer whose folder
// holds a status page (StatusPage.xml) answers on port 80 of the address its Bidi.xml gives as its
// presentation URL, serving that page for GET /get-printer-attributes. A printer without a status
// page has no listener, so it cannot be reached. Screen.Start starts it for Host.PrintersFolder
// and Screen.Stop stops it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Windows.StandIn
{
    internal sealed class PrinterWebServer
    {
        private const string PresentationUrlQuery = @"\Printer.DeviceInfo.NetworkingInfo:PresentationUrl";
        private readonly List<TcpListener> _listeners = new List<TcpListener>();

        /// <summary>
        /// Starts listening for every printer in the folder that has a status page.
        /// </summary>
        internal static PrinterWebServer Start(string printersFolder)
        {
            PrinterWebServer server = new PrinterWebServer();
            if (printersFolder == null || !Directory.Exists(printersFolder))
            {
                return server;
            }
            foreach (string folder in Directory.GetDirectories(printersFolder))
            {
                string page = Path.Combine(folder, "StatusPage.xml");
                if (!File.Exists(page))
                {
                    continue;
                }
                XElement answer = Host.FindNamed(Path.Combine(folder, "Bidi.xml"), "Query", PresentationUrlQuery);
                Uri address;
                if (answer == null || !Uri.TryCreate(answer.Value.Trim(), UriKind.Absolute, out address))
                {
                    continue;
                }
                TcpListener listener = new TcpListener(IPAddress.Parse(address.Host), 80);
                try
                {
                    listener.Start();
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
                {
                    // Another run of the stand-in already has the printer on the network.
                    continue;
                }
                server._listeners.Add(listener);
                // On the thread pool, not in the caller's synchronization context (a test
                // framework's would wait for the loop to end).
                Task.Run(() => Accept(listener, page));
            }
            return server;
        }

        /// <summary>
        /// Stops every listener.
        /// </summary>
        internal void Stop()
        {
            foreach (TcpListener listener in _listeners)
            {
                listener.Stop();
            }
        }

        private static async Task Accept(TcpListener listener, string page)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    // Stopped.
                    return;
                }
                _ = Serve(client, page);
            }
        }

        /// <summary>
        /// Answers one request: the status page for GET /get-printer-attributes, 404 otherwise.
        /// A connection that sends nothing (a reachability check) is closed by its client.
        /// </summary>
        private static async Task Serve(TcpClient client, string page)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string requestLine = await reader.ReadLineAsync();
                    string line;
                    while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                    {
                    }
                    string[] parts = (requestLine ?? "").Split(' ');
                    bool found = parts.Length > 1 && parts[0] == "GET" && parts[1].Split('?')[0] == "/get-printer-attributes";
                    byte[] body = found ? File.ReadAllBytes(page) : new byte[0];
                    string head = (found ? "HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=utf-8\r\n" : "HTTP/1.1 404 Not Found\r\n")
                        + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    await stream.WriteAsync(headBytes, 0, headBytes.Length);
                    await stream.WriteAsync(body, 0, body.Length);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
