/*
 * Reports whether an extension is needed for a given container id.
 */
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces
{
    public interface IVMExtensionListener
    {
        bool IsExtensionNeeded(string containerId);
    }
}
