/*
 * Decides whether a print-settings summary tile should appear, builds that tile once, and keeps
 * its feature data bindings in step with the molecule's life cycle. The constructor creates one
 * binding per distinct leaf feature among the summary items. NeedsToExist then answers from those
 * bindings, a feature's capability count, a UI feature flag or the printer's bidirectional status.
 * BuildUI, also reached through GetTiles, creates the tile lazily and subscribes to the state
 * manager. Activate and Deactivate pass through to every binding, and Activate reads the tile, so
 * the tile must be built first.
 */
using System;
using System.Collections.Generic;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Model;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Molecules
{
    /// <summary>
    /// Molecule described by a SummaryMoleculeData; its single tile is created by the presentation
    /// provider and is given the same _dataBindings dictionary.
    /// </summary>
    internal class SummaryMolecule : MoleculeBase
    {
        private SummaryMoleculeData _data;
        private ISummaryTile _tile;
        /// <summary>
        /// Keyed by leaf feature, so two summary items on the same leaf feature share one binding;
        /// only supported integer or option bindings are stored, and a non-empty dictionary is what
        /// lets default-type summaries exist.
        /// </summary>
        private Dictionary<FeatureEnum, DataBindingBase> _dataBindings = new Dictionary<FeatureEnum, DataBindingBase>();

        #region Constructor

        public SummaryMolecule(SummaryMoleculeData data, IUIServices uiServices)
            : base(uiServices)
        {
            _data = data;
            // Bindings are built here, before NeedsToExist can run, because the ANNOTATION and
            // default branches decide by their count.
            CreateDataBindings();
        }

        #endregion

        #region IMolecule Public Method Implementations

        public override NeedsToExistEnum NeedsToExist()
        {
            switch (_data.SummaryData.Type)
            {
                case SummaryType.STATUS:
                    // Cast to IVMUIServices because the status provider is exposed only there; a
                    // STATUS summary is shown once the printer has ever reported a bidirectional
                    // state.
                    var iSupplies = (_uiServices as IVMUIServices).GetStatusProvider();
                    if (iSupplies.GetBidiState() != DeviceStatusDataSource.BidiState.NEVER_REPORTED)
                    {
                        return (NeedsToExistEnum.YES);
                    }
                    else
                    {
                        return (NeedsToExistEnum.NO);
                    }

                case SummaryType.JOB_TYPE:
                    // JOB_TYPE, DUPLEX and PRINT_QUALITY first need a real choice of two or more
                    // capability values, then fall through to default, which also requires at
                    // least one binding.
                    if (!IsFeatureSupportedWithSufficientValues(FeatureEnum.FEAT_JOB_TYPE))
                    {
                        return NeedsToExistEnum.NO;
                    }
                    goto default;
                case SummaryType.DUPLEX:
                    if (!IsFeatureSupportedWithSufficientValues(FeatureEnum.FEAT_SIDES_IMAGED))
                    {
                        return NeedsToExistEnum.NO;
                    }
                    goto default;

                case SummaryType.BASIC_FINISHING:
                    // Finishing summaries depend on a UI-level feature looked up by its XML
                    // element name rather than on a FeatureEnum; the variable declared here is
                    // reused by the next case because all switch sections share one scope.
                    FeatureIdentifierClr feature = FeatureIdentifierClr.ConstructFromXmlFeatureElement("FEAT_UI_BASIC_FINISHING");
                    if (!_uiServices.GetFeatureManagerProvider().IsFeatureSupported(feature))
                    {
                        return NeedsToExistEnum.NO;
                    }
                    goto default;
                case SummaryType.ADVANCED_FINISHING:
                    feature = FeatureIdentifierClr.ConstructFromXmlFeatureElement("FEAT_UI_ADVANCED_FINISHING");
                    if (!_uiServices.GetFeatureManagerProvider().IsFeatureSupported(feature))
                    {
                        return NeedsToExistEnum.NO;
                    }
                    goto default;

                case SummaryType.PRINT_QUALITY:
                    if (!IsFeatureSupportedWithSufficientValues(FeatureEnum.FEAT_PRINT_QUALITY_LEVEL))
                    {
                        return NeedsToExistEnum.NO;
                    }
                    goto default;

                case SummaryType.LOADED_STOCK:
                    // Loaded stock is shown whatever its bindings are.
                    return NeedsToExistEnum.YES;

                case SummaryType.ANNOTATION:                
                default:
                    // E.g. an ANNOTATION summary whose items all have unsupported features, or
                    // features that are neither integer nor option, has no bindings and is not
                    // shown.
                    if (this._dataBindings.Count > 0)
                    {
                        return (NeedsToExistEnum.YES);
                    }
                    else
                    {
                        return (NeedsToExistEnum.NO);
                    }
            }
        }

        public override void BuildUI()
        {
            // Built at most once; later calls, such as repeated GetTiles, reuse the same tile and
            // do not register the listener again.
            if (_tile == null)
            {
                IVMPresentationProvider presenter = _uiServices.GetPresentationProvider() as IVMPresentationProvider;
                _tile = presenter.CreateSummaryTile(_data, _dataBindings, _uiServices);

                if (_data.StateId != null)
                {
                    // Registers this molecule to be told through OnStateChanged when the state
                    // with this id changes.
                    _uiServices.GetStateManager().AddListener(_data.StateId, this);
                }
            }
        }

        public override void Activate()
        {
            foreach (KeyValuePair<FeatureEnum, DataBindingBase> entry in this._dataBindings)
            {
                entry.Value.Activate();
            }

            // With a state id the tile's look is driven by the state manager; without one,
            // read-only mode is applied directly to _tile, so BuildUI must already have run.
            if (_data.StateId != null)
            {
                // Refresh the UI with the current state (because it was probably not displayed previously due to the container being de-activated)
                OnStateChanged(_data.StateId, _uiServices.GetStateManager().GetStateForId(_data.StateId));
            }
            else if (IsReadOnly())
            {
                // Gray out if this molecule doesn't correspond to a single feature that has a state
                _tile.IsEnabled = false;
                // Keep the molecule visible in read only mode
                _tile.IsHidden = false;
            }
        }

        public override void Deactivate()
        {
            foreach (KeyValuePair<FeatureEnum, DataBindingBase> entry in this._dataBindings)
            {
                entry.Value.Deactivate();
            }
        }

        #endregion

        #region Public Methods

        #endregion

        #region Private Methods

        private void CreateDataBindings()
        {
            DataBindingBase dataBinding;
            FeatureEnum eFeature;
            FeatureSyntax featureSyntax;
            
            foreach (var summaryItemData in _data.SummaryData.SummaryItems)
            {
                // add databinding only if tiles of the same feature doesn't exist
                eFeature = summaryItemData.Feature.GetLeafFeatureEnum();
                // TryGetValue leaves dataBinding null when the key is missing, so each new feature
                // starts from null; a later item on a stored feature is skipped, but one whose
                // earlier binding was unsupported gets another try because nothing was stored.
                if (!_dataBindings.TryGetValue(eFeature, out dataBinding))
                {
                    featureSyntax = _uiServices.GetFeatureManagerProvider().GetFeatureSyntax(summaryItemData.Feature);
                    if (featureSyntax == FeatureSyntax.INTEGER)
                    {
                        dataBinding = new IntegerFeatureDataBinding(summaryItemData.Feature, null, _uiServices);
                    }
                    else if (featureSyntax == FeatureSyntax.OPTION)
                    {
                        dataBinding = new OptionFeatureDataBinding(summaryItemData.Feature, null, _uiServices);
                    }
                    // Syntaxes other than INTEGER and OPTION leave dataBinding null and add
                    // nothing.
                    if (dataBinding != null && dataBinding.IsSupported())
                    {
                        _dataBindings.Add(eFeature, dataBinding);
                    }
                }
            }
        }

        private bool IsFeatureSupportedWithSufficientValues(FeatureEnum eFeature)
        {
            FeatureIdentifierClr featureId = new FeatureIdentifierClr(eFeature);

            if (_uiServices.GetFeatureManagerProvider().IsFeatureSupported(featureId))
            {
                IOptionFeatureManager fm = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureId);
                // E.g. duplex capabilities holding only one-sided give a count of 1, so the method
                // returns false and the summary is hidden.
                List<ValueEnum> values = fm.GetCapabilities();

                // Must have more than 1 value for the summary molecule to exist
                if (values.Count > 1)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region IContainerable Method Implementations

        public override List<ITile> GetTiles()
        {
            // Ensures the tile exists, so a container can ask for tiles without calling BuildUI
            // first; the list always holds this one tile.
            BuildUI();
            List<ITile> tiles = new List<ITile>();
            tiles.Add(_tile);

            return tiles;
        }

        #endregion

        #region IDisposable

        protected override void
        OnDispose()
        {
            foreach (KeyValuePair<FeatureEnum, DataBindingBase> entry in this._dataBindings)
            {
                // Releases every binding created in the constructor.
                entry.Value.Dispose();
            }
        }

        #endregion
    }
}
