// Namespaces that files name in their using lines although none of their types is used.

namespace Obrefen.Printers.Extensions.MetroDCA.Data { }
namespace Obrefen.Printers.Extensions.MetroDCA.View.Molecules { }
namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles.Enums { }
namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Devices { }
