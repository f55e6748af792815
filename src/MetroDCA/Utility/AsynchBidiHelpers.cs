using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

using Microsoft.Samples.Printing.PrinterExtension.Types;
using Windows.Networking;
using Windows.Networking.Sockets;

using System.Text.RegularExpressions;

namespace Obrefen.Printers.Extensions.MetroDCA.Utility
{
    class AsynchBidiHelpers
    {
        /// <summary>
        /// Sends a standing BiDi request.
        /// Parses BiDiResponse to determine IP Address.
        /// Pings IP Address to see if printer is online.
        /// </summary>
        /// <param name="printerQueue"></param>
        /// <returns></returns>
        public static async Task<string> GetIP(IPrinterQueue printerQueue)
        {
            // Returns an empty string, not null, when there is no BiDi reply, the reply is not an
            // address, or the host cannot be reached.
            string ipAddressStr = "";

            //
            // Send BiDi request.
            //
            ipAddressStr = await System.Runtime.InteropServices.WindowsRuntime.AsyncInfo.Run<string>(async (cancellationToken) =>
            {
                string bidiResponse = "";
                AutoResetEvent waitHandler = new AutoResetEvent(false);

                string queryString = @"\Printer.DeviceInfo.NetworkingInfo:PresentationUrl";
                // The handler is attached before the query is sent, so a quick reply is not
                // missed.
                printerQueue.OnBidiResponseReceived += delegate(object sender, PrinterQueueEventArgs responseArguments)
                {
                    bidiResponse = ParseResponse(responseArguments);
                    waitHandler.Set();
                };

                printerQueue.SendBidiQuery(queryString);

                // Waits on a pool thread, so the awaiting caller's thread is not blocked.
                await Task.Run(() => waitHandler.WaitOne());

                return bidiResponse;
            });

            bool bidi = false;
            bool pingable = false;

            //
            // Check for BiDi response.
            //
            if (Regex.IsMatch(ipAddressStr, "bidi", RegexOptions.IgnoreCase))
            {
                bidi = true;
            }

            //
            // PresentationUrl contains extra info.
            // Verify that what we've got is actually
            // an IP address and only an IP address
            // before we ping it.
            //
            if (!ipAddressStr.Equals("") && bidi)
            {
                XElement parsedText = XElement.Parse(ipAddressStr);
                IEnumerable<XNode> contentNodes = parsedText.DescendantNodes();
                // If there are several text nodes, the last one wins.
                foreach (var node in contentNodes)
                {
                    if (node is XText)
                    {
                        ipAddressStr = node.ToString();
                    }
                }

                try
                {
                    Uri uriAddress = new Uri(ipAddressStr);
                    ipAddressStr = uriAddress.Host;
                }
                catch (Exception)
                {
                    // If the UriAddress constructor throws, 
                    // then we've got an IPV6 address.
                    // We need to make sure that the address has
                    // the brackets placed around it only if it has
                    // a port number attached.
                    string tmpAddressStr = ipAddressStr;
                    tmpAddressStr = tmpAddressStr.Replace("http://", "");
                    tmpAddressStr = tmpAddressStr.Replace("https://", "");

                    if (tmpAddressStr.Contains(":"))
                    {
                        ipAddressStr = "[" + tmpAddressStr + "]";
                    }
                }

                //
                // Ping
                // Using StreamSocket to check if
                // printer is on network.
                //
                StreamSocket tcpConnector = new StreamSocket();

                try
                {
                    HostName hostName = new HostName(ipAddressStr);
                    // The service name "http" means port 80. A successful TCP connect counts as
                    // reachable.
                    await tcpConnector.ConnectAsync(hostName, "http");
                    pingable = true;
                }
                catch (Exception)
                {
                    pingable = false;
                }
            }

            //
            // If we don't have a response, we can't ping, or the response
            // from the printer is not actually an IP address, 
            // return null.
            //
            if (ipAddressStr.Equals("") || !bidi ||!pingable)
            {
                ipAddressStr = "";
            }

            return ipAddressStr;
        }

        #region Private Functions
        private static string ParseResponse(PrinterQueueEventArgs responseArguments)
        {
            // Any status other than S_OK becomes readable text, which GetIP then treats as no
            // response.
            if (responseArguments.StatusHResult == (uint)HRESULT.S_OK)
            {
                return responseArguments.Response;
            }
            else
            {
                return InvalidHResult(responseArguments.StatusHResult);
            }
        }
        private static string InvalidHResult(Int32 result)
        {
            switch ((HRESULT)result)
            {
                case HRESULT.S_FALSE:
                    return "False";
                case HRESULT.S_PT_NO_CONFLICT:
                    return "PT No Conflict";
                case HRESULT.E_INVALIDARG:
                    return "Invalid Arguments";
                case HRESULT.E_OUTOFMEMORY:
                    return "Out of Memory";
                case HRESULT.ERROR_NOT_FOUND:
                    return "Not found";
                default:
                    return "Undefined status: " + result;
            }
        }
        #endregion Private Functions

        #region Enums
        private enum HRESULT
        {
            S_OK = 0,
            S_FALSE = 1,
            S_PT_NO_CONFLICT = 0x00040001,

            //
            // Unusual
            //
            E_INVALID_DATA = unchecked((int)0x8007000D),
            /// <summary>
            /// unchecked lets HRESULTs above int.MaxValue be stored as negative int members.
            /// </summary>
            E_INVALIDARG = unchecked((int)0x80070057),
            E_OUTOFMEMORY = unchecked((Int32)0x8007000E),
            ERROR_NOT_FOUND = unchecked((int)0x80070490)
        }
        #endregion Enums

    }
}
