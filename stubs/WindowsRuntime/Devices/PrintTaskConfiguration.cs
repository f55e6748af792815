// Stand-in for the Windows Runtime: Windows.Devices.Printers.Extensions, the print dialog's
// configuration with its save request, and the printer extension context of an installed printer.
using System.IO;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.StandIn;

namespace Windows.Devices.Printers.Extensions
{
    public static class PrintExtensionContext
    {
        /// <summary>
        /// The context of the installed printer with that id (its folder under
        /// Host.PrintersFolder); ArgumentException when there is no such printer.
        /// </summary>
        public static object FromDeviceId(string deviceId)
        {
            string folder = Path.Combine(Host.PrintersFolder, deviceId);
            if (!Directory.Exists(folder))
            {
                throw new global::System.ArgumentException("No printer with the id " + deviceId + " is installed.", "deviceId");
            }
            return new PrinterDevice(folder);
        }
    }

    /// <summary>
    /// The print dialog's configuration of one print task, for the printer it was opened on.
    /// </summary>
    public sealed class PrintTaskConfiguration
    {
        /// <summary>
        /// For the stand-in's host, which plays the print dialog.
        /// </summary>
        public PrintTaskConfiguration(object printerExtensionContext)
        {
            PrinterExtensionContext = printerExtensionContext;
        }

        public object PrinterExtensionContext { get; private set; }

        public event TypedEventHandler<PrintTaskConfiguration, PrintTaskConfigurationSaveRequestedEventArgs> SaveRequested;

        /// <summary>
        /// Host only (the user presses the print dialog's back button): raises SaveRequested with
        /// a new request. The task completes when the request's deferrals are completed (at once
        /// if none was taken) with the context that Request.Save received, or null if it was not
        /// saved. Await it rather than block on it: the app completes its deferral on the UI thread.
        /// </summary>
        public Task<object> RaiseSaveRequested()
        {
            PrintTaskConfigurationSaveRequest request = new PrintTaskConfigurationSaveRequest();
            TypedEventHandler<PrintTaskConfiguration, PrintTaskConfigurationSaveRequestedEventArgs> handler = SaveRequested;
            if (handler != null)
            {
                handler(this, new PrintTaskConfigurationSaveRequestedEventArgs(request));
            }
            return request.Finished();
        }
    }

    public sealed class PrintTaskConfigurationSaveRequestedEventArgs
    {
        internal PrintTaskConfigurationSaveRequestedEventArgs(PrintTaskConfigurationSaveRequest request)
        {
            Request = request;
        }

        public PrintTaskConfigurationSaveRequest Request { get; private set; }
    }

    /// <summary>
    /// The print dialog's request to keep the settings: Save hands back the context to print with.
    /// </summary>
    public sealed class PrintTaskConfigurationSaveRequest
    {
        private readonly object _lock = new object();
        private readonly TaskCompletionSource<object> _finished = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
        private int _deferrals;
        private bool _raised;
        private object _saved;

        internal PrintTaskConfigurationSaveRequest()
        {
        }

        public PrintTaskConfigurationSaveRequestedDeferral GetDeferral()
        {
            lock (_lock)
            {
                _deferrals++;
            }
            return new PrintTaskConfigurationSaveRequestedDeferral(this);
        }

        public void Save(object printerExtensionContext)
        {
            _saved = printerExtensionContext;
        }

        internal void DeferralCompleted()
        {
            lock (_lock)
            {
                _deferrals--;
                FinishIfDone();
            }
        }

        /// <summary>
        /// Called once the handlers have run; finishes when no deferral is still open.
        /// </summary>
        internal Task<object> Finished()
        {
            lock (_lock)
            {
                _raised = true;
                FinishIfDone();
            }
            return _finished.Task;
        }

        private void FinishIfDone()
        {
            if (_raised && _deferrals == 0)
            {
                _finished.TrySetResult(_saved);
            }
        }
    }

    public sealed class PrintTaskConfigurationSaveRequestedDeferral
    {
        private readonly PrintTaskConfigurationSaveRequest _request;

        internal PrintTaskConfigurationSaveRequestedDeferral(PrintTaskConfigurationSaveRequest request)
        {
            _request = request;
        }

        public void Complete()
        {
            _request.DeferralCompleted();
        }
    }
}
