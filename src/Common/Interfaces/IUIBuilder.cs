using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Molecules;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// Builds molecule containers from the UI description.
    /// </summary>
    public interface IUIBuilder
    {
        MoleculeContainer BuildUI(string sContainerId);

        MoleculeContainerData GetDataForContainer(string sContainerId);
    }
}
