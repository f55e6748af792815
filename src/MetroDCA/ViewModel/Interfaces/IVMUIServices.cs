using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.Common.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces
{
    /// <summary>
    /// Provides an interface which exposes the services common to both the package and DCA Extension.
    /// Since we started off with a Package extension called MetroDCA, the base functionality continues to be here 
    /// as regards plugin architecture. Once we move away from the package extension, we can start adding methods which
    /// expose the additional features in the DCA extensions as opposed to the Package extension.
    /// </summary>
    public interface IVMUIServices : IUIServices, IViewModelServices
    {
        /// <summary>
        /// Gets the UI builder used to construct the user interface
        /// </summary>
        /// <returns>IUIBuilder</returns>
        IUIBuilder GetUIBuilder();
    }
}
