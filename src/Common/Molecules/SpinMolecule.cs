using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Molecules
{
    /// <summary>
    /// One number-spinner tile for an integer feature. It adds a SYNCED state to the enabled and
    /// hidden handling.
    /// </summary>
    class SpinMolecule : MoleculeBase
    {
        public SpinMolecule(SpinMoleculeData data, IUIServices uiServices) : base(uiServices)
        {
            _data = data;
            FeatureIdentifierClr context = null;
            // Always created. NeedsToExist relies on the binding's own support check.
            _dataBinding = new IntegerFeatureDataBinding(data.Feature, context, uiServices);
        }

        /// <summary>
        /// Evaluates and returns an enum depicting whether this molecule should exist or not.
        /// Calls Allow if this molecule is a valid presentation in the current context.
        /// </summary>
        public override NeedsToExistEnum NeedsToExist()
        {
            if (_dataBinding.IsSupported())
            {
                return NeedsToExistEnum.YES;
            }
            else
            {
                return NeedsToExistEnum.NO;
            }
        }
		
		/// <summary>
        /// Create a Tile that contains this SpinMolecule.
        /// Pass this tile back up the tile hierarchy.
        /// </summary>
        public override void BuildUI()
        {
            if (_tile == null)
            {
                _tile = _uiServices.GetPresentationProvider().CreateSpinTile(_data, _dataBinding, _uiServices);
            }

            // If this molecule maintains its own state, then register for state change events for this state.
            if (_data.StateId != null)
            {
                _uiServices.GetStateManager().AddListener(_data.StateId, this);
            }
        }

        /// <summary>
        /// Called when this Molecule is added to a MoleculeLayout and later activated
        /// </summary>
        public override void Activate()
        {
            // Let the DataBinding know that the window is active.
            _dataBinding.Activate();

            // Include this SpinMolecule to the state event registrant list if it was state driven.
            if (_data.StateId != null)
            {
                OnStateChanged(_data.StateId, _uiServices.GetStateManager().GetStateForId(_data.StateId));
            }
            else if (IsReadOnly())
            {
                _tile.IsEnabled = false;
                _tile.IsHidden = false;
            }
        }
		
		/// <summary>
        /// Called when this Molecule is removed from a MoleculeLayout
        /// </summary>
        public override void Deactivate()
        {
            _dataBinding.Deactivate();
        }
		
		/// <summary>
        /// Called when state contorl changes
        /// </summary>
        public override void OnStateChanged(string stateId, StateEnum eState)
        {
            base.OnStateChanged(stateId, eState);

            // Only SYNCED sets IsSynced; every other branch clears it. DISABLED greys the tile
            // out, HIDDEN hides it but leaves it enabled, and other states follow the read-only
            // flag.
            if (eState == StateEnum.DISABLED)
            {
                _tile.IsEnabled = false;
                _tile.IsHidden = false;
                _tile.IsSynced = false;
            }
            else if (eState == StateEnum.HIDDEN)
            {
                _tile.IsEnabled = true;
                _tile.IsHidden = true;
                _tile.IsSynced = false;
            }
            else if (eState == StateEnum.SYNCED)
            {
                _tile.IsEnabled = true;
                _tile.IsHidden = false;
                _tile.IsSynced = true;
            }
            else
            {
                if (IsReadOnly())
                {
                    _tile.IsEnabled = false;
                    _tile.IsHidden = false;
                    _tile.IsSynced = false;
                }
                else
                {
                    _tile.IsEnabled = true;
                    _tile.IsHidden = false;
                    _tile.IsSynced = false;
                }
            }
        }

        /// <summary>
        /// Get the tiles of molecule
        /// </summary>
        public override List<ITile> GetTiles()
        {
            // Unlike OptionMolecule.GetTiles, this does not activate the binding before building.
            this.BuildUI();
            List<ITile> tileList = new List<ITile>();
            tileList.Add(_tile);
            return tileList;
        }

        protected override void OnDispose()
        {
            _dataBinding.Dispose();
        }

        #region MemberVariables
        /// <summary>
        /// Molecule data and viewing behaviours
        /// </summary>
        SpinMoleculeData _data = null;

        /// <summary>
        /// In charge of communications with Views below this Molecular implementation
        /// </summary>
        ISpinTile _tile = null;

        /// <summary>
        /// In charge of communications with the underlying cue ids features model
        /// </summary>
        IntegerFeatureDataBinding _dataBinding = null;
        #endregion MemberVariables
    }


}
