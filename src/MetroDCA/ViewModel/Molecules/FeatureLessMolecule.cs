/*
 * Supplies at most one tile for a molecule with no feature behind it; the presentation kind in its
 * data decides whether the molecule is needed and which tile is built. Only STATUS produces a
 * tile, which is created once through the presentation provider and then reused. Other kinds are
 * reported as needed but give an empty tile list. Activate and Deactivate do nothing.
 */
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.Common;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.ViewModel.Data;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Utility;
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.Common.ViewModel;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Molecules
{
    internal class FeaturelessMolecule : MoleculeBase
    {
        #region Private Data
        private FeaturelessMoleculeData _data = null;
        private ITile _tile = null;
        #endregion

        #region Constructors
        public FeaturelessMolecule(FeaturelessMoleculeData data, IUIServices uiServices)
            : base(uiServices)
        {
            _data = data;
        }
        #endregion

        #region MoleculeBase
        /// <summary>
        /// STATUS returns NO only while the bidi state is NEVER_REPORTED, reaching the final NO
        /// through the break. Every other presentation returns YES without consulting the provider.
        /// </summary>
        public override NeedsToExistEnum NeedsToExist()
        {
            switch (_data.Presentation)
            {
                // The status tile is wanted in every bidi state the status provider reports.
                case FeaturelessMoleculeData.PresentationType.STATUS:
                    IStatusProvider statusProvider = ((IVMUIServices)base._uiServices).GetStatusProvider();
                    if (statusProvider.GetBidiState() != DeviceStatusDataSource.BidiState.NEVER_REPORTED)
                    {
                        return NeedsToExistEnum.YES;
                    }

                    break;

                default:
                    return NeedsToExistEnum.YES;
            }

            return NeedsToExistEnum.NO;
        }

        public override void BuildUI()
        {
            // The null check makes the build happen once. For presentations other than STATUS the
            // tile stays null, so this switch runs again on each call.
            if (_tile == null)
            {
                switch (_data.Presentation)
                {
                    case FeaturelessMoleculeData.PresentationType.STATUS:
                        IVMPresentationProvider presentationProvider = _uiServices.GetPresentationProvider() as IVMPresentationProvider;
                        _tile = presentationProvider.CreateStatusTile(_uiServices);
                        break;

                    default:
                        break;
                }
            }
        }

        public override void Activate()
        {
        }

        public override void Deactivate()
        {
        }
        #endregion

        #region MoleculeBase Overrides
        public override List<ITile> GetTiles()
        {
            // Building on demand lets GetTiles work even if BuildUI was never called. Each call
            // returns a new list that is either empty or holds the one cached tile.
            BuildUI();

            List<ITile> tileSet = new List<ITile>();
            if (_tile != null)
            {
                tileSet.Add(_tile);
            }

            return (tileSet);
        }
        #endregion
    }
}
