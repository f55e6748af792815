/*
 * Presents secure printing as one tile driven by two feature bindings, an on/off option and a
 * password string, both created in the constructor and handed to the tile. The molecule exists
 * only when both features are supported. The tile is built lazily by BuildUI or GetTiles and must
 * exist before Activate, which refreshes both bindings from the model, starts their change events
 * and then activates the tile. Deactivate stops only the bindings' events, and disposal releases
 * both bindings.
 */
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Molecules
{
    public class SecurePrintMolecule : MoleculeBase
    {
        public SecurePrintMolecule(Data.SecurePrintMoleculeData data, IUIServices uiServices)
            : base(uiServices)
        {
            _data = data;
            // Both bindings are built even when a feature is unsupported; NeedsToExist checks
            // IsSupported on each instead of the constructor dropping them.
            _onOffDataBinding = new OptionFeatureDataBinding(data.Feature, null, _uiServices);
            _passwordDataBinding = new StringFeatureDataBinding(data.PasswordFeature, null, _uiServices);
        }

        public override NeedsToExistEnum NeedsToExist()
        {
            //Molecule should display only if both on_off and password is supported.
            if (_onOffDataBinding.IsSupported() && _passwordDataBinding.IsSupported())
            {
                return NeedsToExistEnum.YES;
            }
            else
            {
                return NeedsToExistEnum.NO;
            }
        }

        public override void BuildUI()
        {
            // This guard keeps one tile for the molecule's lifetime, so repeated GetTiles calls
            // return the same tile.
            if (_tile == null)
            {
                IVMPresentationProvider presentationProvider = _uiServices.GetPresentationProvider() as IVMPresentationProvider;
                _tile = presentationProvider.CreateSecurePrintTile(_data, _onOffDataBinding, _passwordDataBinding, _uiServices);
            }
        }

        public override void Activate()
        {
            // The bindings are activated before the tile, so the tile activates against values
            // just refreshed from the model.
            _onOffDataBinding.Activate();
            _passwordDataBinding.Activate();
            _tile.Activate();
        }

        public override void Deactivate()
        {
            _onOffDataBinding.Deactivate();
            _passwordDataBinding.Deactivate();
        }

        public override bool IsValid()
        {
            // With no tile built yet, the molecule counts as valid.
            return _tile != null ? _tile.GetIsValid() : true;
        }

        public override List<ITile> GetTiles()
        {
            this.BuildUI();
            List<ITile> tileList = new List<ITile>();
            tileList.Add(_tile);
            return tileList;
        }

        protected override void OnDispose()
        {
            _onOffDataBinding.Dispose();
            _passwordDataBinding.Dispose();
        }

        #region MemberVariables
        /// <summary>
        /// Molecule data and viewing behaviours
        /// </summary>
        Data.SecurePrintMoleculeData _data = null;

        /// <summary>
        /// In charge of communications with Views below this Molecular implementation
        /// </summary>
        ISecurePrintTile _tile = null;

        /// <summary>
        /// Binding for the secure print password
        /// </summary>
        StringFeatureDataBinding _passwordDataBinding = null;

        /// <summary>
        /// Binding for the secure print on/off option
        /// </summary>
        OptionFeatureDataBinding _onOffDataBinding = null;
        #endregion MemberVariables
    }
}
