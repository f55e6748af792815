// Stand-in for the Windows Runtime: the namespaces the app names only in `using` lines.
namespace Devices.Printers.Extensions
{
}

namespace Windows.Data.Xml.Dom
{
}

namespace Windows.Devices.Input
{
}

namespace Windows.Graphics.Display
{
}

namespace Windows.Graphics.Printing
{
}

namespace Windows.UI.Input
{
}
