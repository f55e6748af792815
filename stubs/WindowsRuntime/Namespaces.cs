// Stand-in for the Windows Runtime: the namespaces the app names only in `using` lines.
namespace Windows.Data.Xml.Dom
{
    /// <summary>
    /// A type, so that the namespace exists for the app's assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Windows.Devices.Input
{
    /// <summary>
    /// A type, so that the namespace exists for the app's assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Windows.Graphics.Display
{
    /// <summary>
    /// A type, so that the namespace exists for the app's assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Windows.Graphics.Printing
{
    /// <summary>
    /// A type, so that the namespace exists for the app's assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Windows.UI.Input
{
    /// <summary>
    /// A type, so that the namespace exists for the app's assembly.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
