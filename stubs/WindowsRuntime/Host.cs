// The stand-in Windows' own settings (not a Windows API): where the installed printers, the app
// package and the app's local data are on this machine, and where the "screen" prints. The
// stand-in's Application.Start sets them from the command line; tests may set them directly.
// Also the one lookup of a named entry in the stand-in's XML data files.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Windows.StandIn
{
    public static class Host
    {
        /// <summary>
        /// The installed printers: one sub-folder a queue (see stubs/printers).
        /// </summary>
        public static string PrintersFolder { get; set; }

        /// <summary>
        /// The app package's installed location (Package.Current.InstalledLocation).
        /// </summary>
        public static string InstalledLocation { get; set; } = AppContext.BaseDirectory;

        /// <summary>
        /// The app's local data (ApplicationData.Current.LocalFolder and LocalSettings), kept across runs.
        /// </summary>
        public static string LocalFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MetroDCA.StandIn");

        /// <summary>
        /// What the user would see outside the app's window: launched URIs, message dialogs, saved tickets.
        /// </summary>
        public static TextWriter Output { get; set; } = Console.Out;

        /// <summary>
        /// The element of that kind whose Name attribute is the name, below the root of the XML
        /// file (a property bag's values, a printer's bidi answers, the local settings); null when
        /// the file or the element is missing.
        /// </summary>
        public static XElement FindNamed(string file, string kind, string name)
        {
            return File.Exists(file) ? XElement.Load(file).Elements(kind).FirstOrDefault(e => (string)e.Attribute("Name") == name) : null;
        }
    }

    /// <summary>
    /// One installed printer queue as the stand-in Windows holds it: its folder under
    /// Host.PrintersFolder, and the print ticket of this print-dialog session (read from the
    /// folder's PrintTicket.xml, written by the app through the printer extension library, and
    /// what the print dialog takes back on save). This is the opaque object that
    /// PrintTaskConfiguration.PrinterExtensionContext and PrintExtensionContext.FromDeviceId hand over.
    /// </summary>
    public class PrinterDevice
    {
        public PrinterDevice(string folder)
        {
            Folder = folder;
            Name = Path.GetFileName(folder.TrimEnd(Path.DirectorySeparatorChar));
            string ticket = Path.Combine(folder, "PrintTicket.xml");
            PrintTicket = File.Exists(ticket) ? XDocument.Load(ticket) : null;
        }

        public string Folder { get; private set; }

        public string Name { get; private set; }

        public XDocument PrintTicket { get; set; }
    }
}
