// Stands for a Windows Runtime namespace that the app's files name only in using directives and
// take no type from (yet). A namespace with no type in it does not reach another assembly, so it
// holds one internal marker class.

namespace Windows.Foundation.Collections
{
    internal static class NamespaceMarker
    {
    }
}
