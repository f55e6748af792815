// Stand-in for Microsoft's printer extension sample library: namespaces that the app only names in
// `using` lines. A namespace is known to a referencing assembly only through a type in it, so each
// holds one empty internal class.

namespace Microsoft.Samples.Printing.PrinterExtension.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Samples.Printing.PrinterExtensionLibrary
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.Samples.Printing.PrinterExtensionLibrary.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace Devices.Printers.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
