using System;
using Obrefen.Printers.Extensions.Common.Molecules;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// A UI unit of a molecule container.
    /// </summary>
    public interface IMolecule : ITileProvider, IDisposable
    {
        void Activate();

        void Deactivate();

        bool IsValid();

        MoleculeBase.NeedsToExistEnum NeedsToExist();
    }
}
