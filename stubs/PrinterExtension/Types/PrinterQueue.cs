// Stand-in for Microsoft's printer extension sample library: the printer queue and its bidi queries.
// The printer's bidi answers are in its folder's Bidi.xml
// (<Bidi><Query Name="\Printer...">bidi response XML or text</Query></Bidi>); its queue property
// bag is QueueProperties.xml.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Windows.StandIn;

namespace Microsoft.Samples.Printing.PrinterExtension.Types
{
    /// <summary>
    /// An installed printer queue.
    /// </summary>
    public interface IPrinterQueue
    {
        string Name { get; }

        IPrinterPropertyBag GetProperties();

        /// <summary>
        /// Sends a bidi query; the answer comes with OnBidiResponseReceived.
        /// </summary>
        void SendBidiQuery(string query);

        event EventHandler<PrinterQueueEventArgs> OnBidiResponseReceived;
    }

    /// <summary>
    /// The answer to a bidi query: its status (0 = S_OK) and the bidi response XML.
    /// </summary>
    public class PrinterQueueEventArgs : EventArgs
    {
        public PrinterQueueEventArgs(int statusHResult, string response)
        {
            StatusHResult = statusHResult;
            Response = response;
        }

        public int StatusHResult { get; private set; }

        public string Response { get; private set; }
    }

    internal class PrinterQueue : IPrinterQueue
    {
        /// <summary>
        /// HRESULT_FROM_WIN32(ERROR_NOT_FOUND): the printer has no answer to the query.
        /// </summary>
        private const int ErrorNotFound = unchecked((int)0x80070490);

        private readonly PrinterDevice _device;

        public PrinterQueue(PrinterDevice device)
        {
            _device = device;
        }

        public string Name
        {
            get { return _device.Name; }
        }

        public event EventHandler<PrinterQueueEventArgs> OnBidiResponseReceived;

        public IPrinterPropertyBag GetProperties()
        {
            return new PrinterPropertyBag(Path.Combine(_device.Folder, "QueueProperties.xml"), null);
        }

        /// <summary>
        /// Looks the query up in the printer's Bidi.xml and raises OnBidiResponseReceived on a
        /// thread-pool thread, with ERROR_NOT_FOUND and an empty response for an unknown query.
        /// </summary>
        public void SendBidiQuery(string query)
        {
            XElement answer = Host.FindNamed(Path.Combine(_device.Folder, "Bidi.xml"), "Query", query);
            PrinterQueueEventArgs args;
            if (answer == null)
            {
                args = new PrinterQueueEventArgs(ErrorNotFound, "");
            }
            else
            {
                args = new PrinterQueueEventArgs(0, answer.HasElements ? string.Concat(answer.Elements().Select(e => e.ToString(SaveOptions.DisableFormatting))) : answer.Value);
            }
            ThreadPool.QueueUserWorkItem(state =>
            {
                EventHandler<PrinterQueueEventArgs> handler = OnBidiResponseReceived;
                if (handler != null)
                {
                    handler(this, args);
                }
            });
        }
    }
}
