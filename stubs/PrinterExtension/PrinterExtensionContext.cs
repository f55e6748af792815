// Stand-in for Microsoft's printer extension sample library: PrinterExtensionContext, what the app
// reaches an installed printer through (its queue, the session's print ticket, the driver's and the
// user's property bags). Built over the stand-in Windows' PrinterDevice (its folder under
// stubs/printers); the user bag is kept in Host.LocalFolder/<queue>/.
using System.IO;
using System.Xml.Linq;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using Windows.StandIn;

namespace Microsoft.Samples.Printing.PrinterExtension
{
    /// <summary>
    /// The printer extension context of one installed printer.
    /// </summary>
    public class PrinterExtensionContext
    {
        private readonly PrinterDevice _device;

        /// <summary>
        /// Builds the context from the object that PrintTaskConfiguration.PrinterExtensionContext
        /// or PrintExtensionContext.FromDeviceId hands over (a PrinterDevice).
        /// </summary>
        public PrinterExtensionContext(object context)
        {
            _device = (PrinterDevice)context;
            Queue = new PrinterQueue(_device);
            Ticket = new PrintSchemaTicket(_device);
            DriverProperties = new PrinterPropertyBag(Path.Combine(_device.Folder, "DriverProperties.xml"), Path.Combine(_device.Folder, "DriverProperties"));
            string userFolder = Path.Combine(Host.LocalFolder, _device.Name);
            UserProperties = new PrinterPropertyBag(Path.Combine(userFolder, "UserProperties.xml"), userFolder);
        }

        public IPrinterQueue Queue { get; private set; }

        /// <summary>
        /// The print ticket of this session (the PrinterDevice's single ticket store).
        /// </summary>
        public IPrintSchemaTicket Ticket { get; private set; }

        /// <summary>
        /// The driver's property bag: stream files in the printer's DriverProperties folder,
        /// strings and integers in its DriverProperties.xml.
        /// </summary>
        public IPrinterPropertyBag DriverProperties { get; private set; }

        /// <summary>
        /// The user's property bag for this printer, kept across runs.
        /// </summary>
        public IPrinterPropertyBag UserProperties { get; private set; }

        /// <summary>
        /// Returns the prefix that the session's print ticket declares for a namespace URI, or null.
        /// </summary>
        public string GetNamespacePrefix(string nsUri)
        {
            return _device.PrintTicket.Root.GetPrefixOfNamespace(nsUri);
        }

        /// <summary>
        /// Returns the installed value of an installable option (from the printer's
        /// InstallableOptions.xml: &lt;InstallableOptions&gt;&lt;Option Name="..."&gt;value&lt;/Option&gt;...),
        /// or null when it is not set.
        /// </summary>
        public string GetInstallableOption(string name)
        {
            XElement option = Host.FindNamed(Path.Combine(_device.Folder, "InstallableOptions.xml"), "Option", name);
            return option == null ? null : option.Value;
        }
    }
}
