/*
 * Keeps molecule containers by string id. Callers can add or replace a container, look it up,
 * check its validity, or delete it, which disposes it. Disposing the manager disposes every
 * container it holds and sets a flag that makes later deletions do nothing.
 */
namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    using Obrefen.Printers.Extensions.Common.Interfaces;
    using Obrefen.Printers.Extensions.MetroDCA.Model;
    using Obrefen.Printers.Extensions.Common.Data;
    using Obrefen.Printers.Extensions.Common.Utility;
    using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
    using Obrefen.Printers.Extensions.Common.Molecules;
    using System.Collections.Generic;
    using System;

    public class MoleculeContainerManager : IDisposable
    {
        public MoleculeContainerManager()
        {
        }

        public void AddMoleculeContainer(string sContainerId, MoleculeContainer container)
        {
            // An existing id is overwritten. The replaced container is not disposed here.
            if (!moleculeContainers.ContainsKey(sContainerId))
            {
                moleculeContainers.Add(sContainerId, container);
            }
            else 
            {
                moleculeContainers[sContainerId] = container;
            }
        }

        public MoleculeContainer GetMoleculeContainer(string sContainerId)
        {
            MoleculeContainer moleculeContainer = null;

            if (moleculeContainers.TryGetValue(sContainerId, out moleculeContainer))
            {
                return moleculeContainer;
            }

            return null;
        }

        public void DeleteMoleculeContainer(string sContainerId)
        {
            // Once Dispose has started, deletions are ignored. Removing an entry while Dispose is
            // enumerating the dictionary would throw InvalidOperationException.
            if (_isDisposing) return;

            MoleculeContainer moleculeContainer = GetMoleculeContainer(sContainerId);

            if (moleculeContainer != null)
            {
                // The container is disposed, which deactivates its molecules, before its entry is
                // removed.
                moleculeContainer.Dispose();                
                moleculeContainers.Remove(sContainerId);
            }
        }

        public bool IsValid(string sContainerId)
        {
            MoleculeContainer moleculeContainer = null;

            if (moleculeContainers.TryGetValue(sContainerId, out moleculeContainer))
            {
                return moleculeContainer.IsValid();
            }

            // An unknown id counts as valid.
            return true;
        }

        public void Dispose()
        {
            _isDisposing = true;

            // Entries are disposed but not removed, so GetMoleculeContainer can still return a
            // disposed container afterwards.
            foreach (var moleculeContainer in moleculeContainers)
            {
                moleculeContainer.Value.Dispose();
            }
        }

        private bool _isDisposing = false;
        private Dictionary<string, MoleculeContainer> moleculeContainers = new Dictionary<string, MoleculeContainer>();
    }
}
