// Namespaces that files name in their using lines although none of their types is used.

namespace Obrefen.Printers.Extensions.Common.Action { }
namespace Obrefen.Printers.Extensions.Common.Application { }
namespace Obrefen.Printers.Extensions.Common.ApplicationModel { }
namespace Obrefen.Printers.Extensions.Common.Constants { }
namespace Obrefen.Printers.Extensions.Common.Exceptions { }
namespace Obrefen.Printers.Extensions.Common.Localization { }
namespace Obrefen.Printers.Extensions.Common.Logging { }
namespace Obrefen.Printers.Extensions.Common.Model.Utility { }
namespace Obrefen.Printers.Extensions.Common.Molecules.PresentationModel { }
namespace Obrefen.Printers.Extensions.Common.Rules { }
namespace Obrefen.Printers.Extensions.Common.Utility.Constants { }
namespace Obrefen.Printers.Extensions.Common.Utils { }
namespace Obrefen.Printers.Extensions.Common.ViewModel.Constraints { }
namespace Obrefen.Printers.Extensions.Common.ViewModel.Data { }
namespace Obrefen.Printers.Extensions.DCAMode { }
namespace Obrefen.Printers.Extensions.MetroDCA.Data { }
namespace Obrefen.Printers.Extensions.MetroDCA.Presentation { }
namespace Obrefen.Printers.Extensions.MetroDCA.UserOption { }
namespace Obrefen.Printers.Extensions.MetroDCA.View.Molecules { }
namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles.Enums { }
namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Devices { }
namespace Obrefen.Printing.Engine { }
