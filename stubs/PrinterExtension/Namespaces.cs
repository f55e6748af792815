// Stands for printer extension library namespaces that the app's files name only in using
// directives and take no type from (yet). A namespace with no type in it does not reach another
// assembly, so each holds one internal marker class.

namespace Microsoft.Samples.Printing.PrinterExtension.Types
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
