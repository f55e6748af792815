/*
 * Groups molecules by column for one container described by MoleculeContainerData. Molecules are
 * added per column and also kept in one flat list. That list drives activation, deactivation,
 * validation and disposal. On first Activate, the container asks the presentation provider for a
 * container presentation, builds the column lists and hands them to the presentation builder.
 */
namespace Obrefen.Printers.Extensions.Common.Molecules
{
    using Obrefen.Printers.Extensions.Common.Interfaces;
    using Obrefen.Printers.Extensions.Common.Data;
    using System.Collections.Generic;
    using System;

    public class MoleculeContainer : IDisposable
    {        
        public MoleculeContainer(MoleculeContainerData data, IUIServices uiServices)
        {
            _data = data;
            _uiServices = uiServices;
        }

        public IContainerPresentation TileContainer
        {
            get
            {
                return _tileContainer;
            }
        }

        public List<IMolecule> AllMolecules
        {
            get
            {
                return _allMolecules;
            }
        }

        public string GetContainerId()
        {
            return _data.ContainerId;
        }

        /// <summary>
        /// This registers an empty column so that it still produces an entry when the presentation
        /// is built. Calling it again for an existing column changes nothing.
        /// </summary>
        public void AddColumn(int iColumn)
        {
            List<IMolecule> moleculeList;

            if (!_moleculesByColumn.TryGetValue(iColumn, out moleculeList))
            {
                moleculeList = new List<IMolecule>();
                _moleculesByColumn.Add(iColumn, moleculeList);
            }
        }

        /// <summary>
        /// The molecule goes into both its column's list and the flat list. Adding the same
        /// molecule twice makes it activate, deactivate and dispose twice.
        /// </summary>
        public void AddMolecule(int iColumn, IMolecule molecule)
        {
            List<IMolecule> moleculeList;

            if (!_moleculesByColumn.TryGetValue(iColumn, out moleculeList))
            {
                moleculeList = new List<IMolecule>();
                moleculeList.Add(molecule);
                _moleculesByColumn.Add(iColumn, moleculeList);
            }
            else
            {
                moleculeList.Add(molecule);
            }

            _allMolecules.Add(molecule);
        }

        public void Activate()
        {
            // The presentation is built before any molecule is activated. The molecules are then
            // activated in the order they were added.
            InitializeContainerPresentation();

            foreach (var molecule in _allMolecules)
            {
                molecule.Activate();
            }
        }

        public void Deactivate()
        {
            foreach (var molecule in _allMolecules)
            {
                molecule.Deactivate();
            }
        }

        public bool IsValid()
        {
            foreach (var molecule in _allMolecules)
            {
                // Checking stops at the first invalid molecule.
                if (!molecule.IsValid())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The null check makes the build happen only once. Molecules added afterwards never reach
        /// the presentation.
        /// </summary>
        public void InitializeContainerPresentation()
        {
            if (_tileContainer == null)
            {
                _tileContainer = _uiServices.GetPresentationProvider().CreateContainerPresentation(_data);

                List<List<ITileProvider>> columns = new List<List<ITileProvider>>();
                // Only columns 0 to ColumnCount-1 are used, and indices with no entry are skipped
                // rather than left empty. For example, with ColumnCount 3 and molecules only in
                // columns 0 and 2, the builder receives two lists, and column 2's molecules land
                // in the second one.
                for (int iColumn = 0; iColumn < _data.ColumnCount; iColumn++)
                {
                    List<IMolecule> moleculeList;
                    if (_moleculesByColumn.TryGetValue(iColumn, out moleculeList))
                    {
                        List<ITileProvider> tileProviders = new List<ITileProvider>();
                        foreach (IMolecule m in moleculeList)
                        {
                            tileProviders.Add(m);
                        }
                        columns.Add(tileProviders);
                    }
                }

                _uiServices.GetPresentationProvider().GetContainerPresentationBuilder().BuildPresentation(_tileContainer, columns);
            }
        }

        /// <summary>
        /// Each molecule is deactivated before it is disposed. The lists and the presentation are
        /// not cleared.
        /// </summary>
        public void Dispose()
        {
            foreach (var molecule in _allMolecules)
            {
                molecule.Deactivate();
                molecule.Dispose();
            }
        }

        MoleculeContainerData _data;
        IContainerPresentation _tileContainer;
        IUIServices _uiServices;
        List<IMolecule> _allMolecules = new List<IMolecule>();
        Dictionary<int, List<IMolecule>> _moleculesByColumn = new Dictionary<int, List<IMolecule>>();
    }
}
