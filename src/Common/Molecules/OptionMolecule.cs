using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Molecules
{
    /// <summary>
    /// One tile for a pick-list or on/off feature. It also applies the enabled and hidden state
    /// from its state id or read-only flag.
    /// </summary>
    class OptionMolecule : MoleculeBase
    {
        public OptionMolecule(OptionMoleculeData data, IUIServices uiServices) : base(uiServices)
        {
            _data = data;
            SetDataBinding(data.Feature, _uiServices);
        }

        /// <summary>
        /// Evaluates and returns an enum depicting whether this molecule should exist or not.
        /// Calls Allow if this molecule is a valid presentation in the current context.
        /// </summary>
        public override NeedsToExistEnum NeedsToExist()
        {
            if (_dataBinding == null)
            {
                return NeedsToExistEnum.NO;
            }

            // Some feature modifiers suppress the tile based on the option values offered.
            if (NoNeedToExistBasedOnFeatureModifier())
            {
                return NeedsToExistEnum.NO;
            }

            // A pick-list with one or no supported option gets no tile, since there is nothing to
            // choose. On/off bindings skip the count check.
            if (!_dataBinding.IsSupported() || ((_dataBinding is OptionFeatureDataBinding) ?  (_dataBinding as OptionFeatureDataBinding).SupportedOptions.Count <= 1 : false))
            {
                return NeedsToExistEnum.NO;
            }

            return NeedsToExistEnum.YES;
        }
		
		/// <summary>
        /// Create a Tile that contains this OptionMolecule.
        /// Pass this tile back up the tile hierarchy.
        /// </summary>
        public override void BuildUI()
        {
            if (_tile == null)
            {
                // For any other feature syntax the tile stays null.
                switch(_uiServices.GetFeatureManagerProvider().GetFeatureSyntax(_data.Feature))
                {
                    case FeatureSyntax.OPTION:
                        _tile = _uiServices.GetPresentationProvider().CreateOptionTile(_data, (_dataBinding as OptionFeatureDataBinding), _uiServices);
                        break;
                    case FeatureSyntax.BOOLEAN:
                        _tile = _uiServices.GetPresentationProvider().CreateOptionTile(_data, (_dataBinding as BooleanFeatureDataBinding), _uiServices);
                        break;
                }

                // If this molecule maintains its own state, then register for state change events for this state.
                if (_data.StateId != null)
                {
                    _uiServices.GetStateManager().AddListener(_data.StateId, this);
                }
            }
        }

        /// <summary>
        /// Called when this Molecule is added to a MoleculeLayout and later activated
        /// </summary>
        public override void Activate()
        {
            // Let the DataBinding know that the window is active.
            _dataBinding.Activate();

            // Include this OptionMolecule to the state event registrant list if it was state driven.
            if (_data.StateId != null)
            {
                // Applies the current state at once, so the tile is right before any change event
                // arrives.
                OnStateChanged(_data.StateId, _uiServices.GetStateManager().GetStateForId(_data.StateId));
            }
            else if (IsReadOnly())
            {
                // Without a state id, only read-only tiles are changed here; others keep their
                // defaults.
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

            if (eState == StateEnum.DISABLED)
            {
                // DISABLED shows the tile greyed out. HIDDEN hides it but leaves it enabled. Any
                // other state falls back to the read-only flag.
                _tile.IsEnabled = false;
                _tile.IsHidden = false;
            }
            else if (eState == StateEnum.HIDDEN)
            {
                _tile.IsEnabled = true;
                _tile.IsHidden = true;
            }
            else
            {
                if (IsReadOnly())
                {
                    _tile.IsEnabled = false;
                    _tile.IsHidden = false;
                }
                else
                {
                    _tile.IsEnabled = true;
                    _tile.IsHidden = false;
                }
            }
        }
		
        public override bool IsValid()
        {
            //May be null for constraints
            return _tile == null || _tile.IsValid();
        }


        private void SetDataBinding(FeatureIdentifierClr feature, IUIServices uiServices)
        {
            // No context is ever passed to the bindings created here.
            FeatureIdentifierClr context = null;

            switch (_uiServices.GetFeatureManagerProvider().GetFeatureSyntax(feature))
            {
                case FeatureSyntax.OPTION:
                    // The provider-level check comes first, then the binding's own check. An
                    // unsupported binding is disposed and _dataBinding stays null, which
                    // NeedsToExist reports as NO.
                    if (_uiServices.GetFeatureManagerProvider().IsFeatureSupported(feature))
                    {
                        OptionFeatureDataBinding db = new OptionFeatureDataBinding(feature, context, _uiServices);
                        if (db.IsSupported())
                        {
                            _dataBinding = db;
                        }
                        else
                        {
                            db.Dispose();
                        }
                    }
                    break;

                case FeatureSyntax.BOOLEAN:
                    if (_uiServices.GetFeatureManagerProvider().IsFeatureSupported(feature))
                    {
                        BooleanFeatureDataBinding db = new BooleanFeatureDataBinding(feature, context, _uiServices);
                        if (db.IsSupported())
                        {
                            _dataBinding = db;
                        }
                        else
                        {
                            db.Dispose();
                        }
                    }
                    break;
            }
        }

        private bool NoNeedToExistBasedOnFeatureModifier()
        {
            // For this modifier the tile exists only if at least one of the four half-sheet Z-fold
            // values is supported.
            if(_data.FeatureModifier == "z-fold-halfsheet")
            {
                OptionFeatureDataBinding dataBinding = _dataBinding as OptionFeatureDataBinding;
                foreach(ObbeNo.DataModelIdsClr.ValueEnum val in dataBinding.SupportedOptions)
                {
                    if(val == ObbeNo.DataModelIdsClr.ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB)
                    {
                        return false;
                    }
                    if (val == ObbeNo.DataModelIdsClr.ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB)
                    {
                        return false;
                    }
                    if (val == ObbeNo.DataModelIdsClr.ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB)
                    {
                        return false;
                    }
                    if (val == ObbeNo.DataModelIdsClr.ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB)
                    {
                        return false;
                    }
                }
                return true;
            }

            return false;
        }
		
		/// <summary>
        /// Dispose psrt of the Dispose pattern.Derived class specific dispose tasks.
        /// </summary>
        protected override void OnDispose()
        {
            _dataBinding.Dispose();
        }

        /// <summary>
        /// Get the tiles of molecule
        /// </summary>
        public override List<ITile> GetTiles()
        {
            // Activates first so the tile is built from refreshed capabilities and values. The
            // binding's active flag stops a later Activate from registering again.
            _dataBinding.Activate();
            this.BuildUI();
            List<ITile> tileList = new List<ITile>();
            tileList.Add(_tile);
            return tileList;
        }

        #region MemberVariables
        /// <summary>
        /// Molecule data and viewing behaviours
        /// </summary>
        OptionMoleculeData _data = null;

        /// <summary>
        /// In charge of communications with Views below this Molecular implementation
        /// </summary>
        IOptionTile _tile = null;

        /// <summary>
        /// In charge of communications with the underlying cue ids features model
        /// </summary>
        DataBindingBase _dataBinding = null;
        #endregion MemberVariables
    }
}
