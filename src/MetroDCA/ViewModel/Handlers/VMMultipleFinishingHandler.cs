/*
 * Keeps a printer's separate stapling, hole-punch and fold settings in step with three combined
 * settings for staple, punch and Z-fold, plus a shared bind-edge setting. IntegrateSourceData runs
 * once to look up each supported setting, register the combined and bind-edge settings, pick a
 * starting edge and subscribe to change events. A change to a combined setting flows down into the
 * matching settings and clears the other settings in that group. A change to one of those settings
 * flows back up into the combined value and the bind edge. A change of bind edge or orientation
 * moves every active option to the matching position for the new edge. Two guards, a flag and a
 * list, stop these two directions from triggering each other in a loop.
 */
using System;
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers
{
    /// <summary>
    /// Holds nullable references to the data-model finishing managers and to the UI managers it
    /// registers. The UI managers exist only after IntegrateSourceData, so every handler and helper
    /// below assumes that call has run.
    /// </summary>
    class VMMultipleFinishingHandler : IUIHandler, IDisposable
    {
        /// <summary>
        /// Supplies the feature manager provider used to look up both the data-model and the UI
        /// feature managers.
        /// </summary>
        protected IUIServices _uiServices;

        /// <summary>
        /// The staple data-model managers. Each one is null when its feature is missing or fails
        /// IsFeatureSupported, which is why nearly every use below checks for null first.
        /// </summary>
        private IOptionFeatureManager _1StapleFeatureManager;
        private IOptionFeatureManager _2StapleFeatureManager;
        private IOptionFeatureManager _4StapleFeatureManager;
        private IOptionFeatureManager _centerStapleFeatureManager;

        /// <summary>
        /// The hole-punch data-model managers. They are null when unsupported, in the same way as
        /// the staple managers.
        /// </summary>
        private IOptionFeatureManager _2PunchFeatureManager;
        private IOptionFeatureManager _3PunchFeatureManager;
        private IOptionFeatureManager _4PunchFeatureManager;

        /// <summary>
        /// Set only when the fold feature offers at least one halfsheet Z-fold capability.
        /// Otherwise it stays null and there is no Z-fold UI feature.
        /// </summary>
        private IOptionFeatureManager _foldFeatureManager;
        /// <summary>
        /// The plain fold manager, kept only when halfsheet folding is unavailable, so that
        /// choosing a staple or punch can still clear whatever fold is set.
        /// </summary>
        private IOptionFeatureManager _foldWithoutHalfsheetFeatureManager;

        /// <summary>
        /// Optional. When present, its value changes are routed to the same handler as the bind
        /// edge.
        /// </summary>
        private IOptionFeatureManager _orientationFeatureManager;

        /// <summary>
        /// The bind-edge UI feature shared by all groups. After IntegrateSourceData it always holds
        /// one of the four positions, and GetBindEdge relies on that.
        /// </summary>
        private IOptionFeatureManager _uiBindEdgeFeatureManager;
        private IOptionFeatureManager _uiStapleFeatureManager;
        private IOptionFeatureManager _uiPunchFeatureManager;
        private IOptionFeatureManager _uiZFoldFeatureManager;
        /// <summary>
        /// Stored in a field so that Unregister can remove the same delegate instance that Register
        /// added.
        /// </summary>
        private EventHandler _uiFeatureChangedEventHandler;
        /// <summary>
        /// Each data-model manager that passed IsFeatureSupported and had its events subscribed is
        /// appended here.
        /// </summary>
        private List<IOptionFeatureManager> _dataModelFeatureManagerList = new List<IOptionFeatureManager>();

        /// <summary>
        /// The same delegate is attached to both the bind-edge and the orientation features.
        /// </summary>
        private EventHandler _bindLocationChangedEventHandler;

        /// <summary>
        /// UI managers whose change handler is currently writing into data-model features. The
        /// data-model handler uses this list to ignore the echoes of those writes, and the
        /// bind-edge handler does nothing while the list is non-empty.
        /// </summary>
        private List<IOptionFeatureManager> _uiFeaturesBeingUpdated = new List<IOptionFeatureManager>();

        /// <summary>
        /// True while CoreFeature_CurrentValueChanged is copying a data-model value back to the UI.
        /// The UI and bind-edge handlers return at once while it is set, so their own writes don't
        /// feed back.
        /// </summary>
        bool _isProcessingCoreValueChange;


        /// <summary>
        /// Only stores the services. All lookups and registration wait for IntegrateSourceData.
        /// </summary>
        public VMMultipleFinishingHandler(IUIServices uiServices)
        {
            _uiServices = uiServices;
        }


        #region UI Features

        /// <summary>
        /// Works out the combined UI value from the current data-model values. Unsupported or
        /// unspecified managers are skipped, and VAL_UNSPECIFIED comes back when no match is found.
        /// </summary>
        private ValueEnum GetCurrentUiValueFromDataModelFeatures(FeatureEnum featureEnum)
        {
            switch (featureEnum)
            {
                // Settings are checked in a fixed order: 1-staple, 2 staples, 4 staples, center.
                // The first one that is set wins. A 1-staple corner is returned as it is, because
                // the UI staple options include the raw 1-staple capabilities, while the others
                // collapse to a single UI value whatever their edge.
                case FeatureEnum.FEAT_UI_MULTI_FINISHING_STAPLE:
                    if (_1StapleFeatureManager != null && _1StapleFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                    {
                        return _1StapleFeatureManager.GetCurrentValue();
                    }
                    else if (_2StapleFeatureManager != null && _2StapleFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                    {
                        return ValueEnum.VAL_UI_FINISHING_2_STAPLES;
                    }
                    else if (_4StapleFeatureManager != null && _4StapleFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                    {
                        return ValueEnum.VAL_UI_FINISHING_4_STAPLES;
                    }
                    else if (_centerStapleFeatureManager != null && _centerStapleFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                    {
                        return ValueEnum.VAL_UI_FINISHING_CENTER_STAPLE;
                    }
                    return ValueEnum.VAL_UNSPECIFIED;
                // Punch settings are checked in the order 2, 3, 4 holes. Every edge variant maps
                // to one UI punch value.
                case FeatureEnum.FEAT_UI_MULTI_FINISHING_PUNCH:
                    if (_2PunchFeatureManager != null && _2PunchFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                    {
                        return ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH;
                    }
                    else if (_3PunchFeatureManager != null && _3PunchFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                    {
                        return ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH;
                    }
                    else if (_4PunchFeatureManager != null && _4PunchFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                    {
                        return ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH;
                    }
                    return ValueEnum.VAL_UNSPECIFIED;
                // Only the four halfsheet Z-fold values count as the UI fold. Any other fold
                // value, or a missing fold manager, gives VAL_UNSPECIFIED.
                case FeatureEnum.FEAT_UI_MULTI_FINISHING_Z_FOLD:
                    if (_foldFeatureManager != null)
                    {
                        ValueEnum foldValue = _foldFeatureManager.GetCurrentValue();
                        if (foldValue == ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB ||
                            foldValue == ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB ||
                            foldValue == ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB ||
                            foldValue == ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB)
                        {
                            return ValueEnum.VAL_UI_FINISHING_FOLD;
                        }
                    }
                    return ValueEnum.VAL_UNSPECIFIED;

                default:
                    return ValueEnum.VAL_UNSPECIFIED;
            }
        }

        /// <summary>
        /// Runs when the user changes the combined staple, punch or Z-fold setting. It writes the
        /// choice into the matching data-model setting at the current bind edge and clears the
        /// other settings in that group.
        /// </summary>
        void UIFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            // A non-empty value here means the change came from CoreFeature_CurrentValueChanged
            // copying a data-model value up, so pushing it back down would loop.
            if (_isProcessingCoreValueChange)
            {
                return;
            }
            // The sender is listed for the whole method. The data-model change events raised by
            // the writes below then find their UI feature in the list and return early.
            IOptionFeatureManager featureManager = sender as IOptionFeatureManager;
            if (!_uiFeaturesBeingUpdated.Contains(featureManager))
            {
                _uiFeaturesBeingUpdated.Add(featureManager);
            }

            // Staple group. A 1-staple corner is written exactly as chosen. The multi-staple
            // choices are placed at the current edge. Whichever setting is chosen, the other three
            // are reset.
            if (sender == _uiStapleFeatureManager)
            {
                ValueEnum value = _uiStapleFeatureManager.GetCurrentValue();
                // The four corner values reach the UI staple options because
                // InitializeFeatureManager copied the 1-staple capabilities into them.
                if (value == ValueEnum.VAL_FINISHING_1_STAPLE_TL ||
                    value == ValueEnum.VAL_FINISHING_1_STAPLE_BL ||
                    value == ValueEnum.VAL_FINISHING_1_STAPLE_TR ||
                    value == ValueEnum.VAL_FINISHING_1_STAPLE_BR)
                {
                    _1StapleFeatureManager.SetCurrentValue(value);
                    if (_2StapleFeatureManager != null)
                    {
                        _2StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_4StapleFeatureManager != null)
                    {
                        _4StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_centerStapleFeatureManager != null)
                    {
                        _centerStapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else if (value == ValueEnum.VAL_UI_FINISHING_2_STAPLES)
                {
                    // Passing true sets the positional value even though 2 staples is still
                    // unspecified at this point. If that position is restricted for the current
                    // edge, the setting is left unspecified.
                    SetCurrentValueBasedOnBindingEdge(_2StapleFeatureManager, true);
                    if (_1StapleFeatureManager != null)
                    {
                        _1StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_4StapleFeatureManager != null)
                    {
                        _4StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_centerStapleFeatureManager != null)
                    {
                        _centerStapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else if (value == ValueEnum.VAL_UI_FINISHING_4_STAPLES)
                {
                    SetCurrentValueBasedOnBindingEdge(_4StapleFeatureManager, true);
                    if (_1StapleFeatureManager != null)
                    {
                        _1StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_2StapleFeatureManager != null)
                    {
                        _2StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_centerStapleFeatureManager != null)
                    {
                        _centerStapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else if (value == ValueEnum.VAL_UI_FINISHING_CENTER_STAPLE)
                {
                    SetCurrentValueBasedOnBindingEdge(_centerStapleFeatureManager, true);
                    if (_1StapleFeatureManager != null)
                    {
                        _1StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_2StapleFeatureManager != null)
                    {
                        _2StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_4StapleFeatureManager != null)
                    {
                        _4StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else
                {
                    // VAL_UNSPECIFIED, or any value not matched above, clears all four staple
                    // settings.
                    if (_1StapleFeatureManager != null)
                    {
                        _1StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_2StapleFeatureManager != null)
                    {
                        _2StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_4StapleFeatureManager != null)
                    {
                        _4StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_centerStapleFeatureManager != null)
                    {
                        _centerStapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }

                // Any real staple choice removes a fold that is not a halfsheet Z-fold. A
                // halfsheet Z-fold is kept.
                if (value != ValueEnum.VAL_UNSPECIFIED)
                {
                    ClearFoldingIfNotZFoldHalfsheet();
                }
            }
            else if (sender == _uiPunchFeatureManager)
            {
                // Punch group. It works the same way as the staple group, without a raw-value
                // case, because every punch setting is placed by bind edge.
                ValueEnum value = _uiPunchFeatureManager.GetCurrentValue();

                if (value == ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH)
                {
                    SetCurrentValueBasedOnBindingEdge(_2PunchFeatureManager, true);
                    if (_3PunchFeatureManager != null)
                    {
                        _3PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_4PunchFeatureManager != null)
                    {
                        _4PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else if (value == ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH)
                {
                    SetCurrentValueBasedOnBindingEdge(_3PunchFeatureManager, true);
                    if (_2PunchFeatureManager != null)
                    {
                        _2PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_4PunchFeatureManager != null)
                    {
                        _4PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else if (value == ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH)
                {
                    SetCurrentValueBasedOnBindingEdge(_4PunchFeatureManager, true);
                    if (_2PunchFeatureManager != null)
                    {
                        _2PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_3PunchFeatureManager != null)
                    {
                        _3PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else
                {
                    // VAL_UNSPECIFIED, or any other value, clears all three punch settings.
                    if (_2PunchFeatureManager != null)
                    {
                        _2PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_3PunchFeatureManager != null)
                    {
                        _3PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (_4PunchFeatureManager != null)
                    {
                        _4PunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }

                // A real punch choice also removes a fold that is not a halfsheet Z-fold.
                if (value != ValueEnum.VAL_UNSPECIFIED)
                {
                    ClearFoldingIfNotZFoldHalfsheet();
                }
            }
            else if (sender == _uiZFoldFeatureManager)
            {
                // The Z-fold UI feature only exists when _foldFeatureManager was found, so that
                // manager is non-null here.
                ValueEnum value = _uiZFoldFeatureManager.GetCurrentValue();

                if (value == ValueEnum.VAL_UNSPECIFIED)
                {
                    _foldFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                }
                else
                {
                    // Any non-empty Z-fold choice becomes the halfsheet Z-fold for the current
                    // edge. For example, a TOP edge gives VAL_FINISHING_Z_FOLD_HALFSHEET_TB.
                    SetCurrentValueBasedOnBindingEdge(_foldFeatureManager, true);
                }
            }
            // The sender is removed from the list only after all writes, so the data-model echoes
            // of those writes stay suppressed until this point.
            _uiFeaturesBeingUpdated.Remove(featureManager);
        }

        /// <summary>
        /// Called after a staple or punch choice. With halfsheet folding it clears only fold values
        /// outside the four halfsheet variants. Without it, the plain fold manager, when there is
        /// one, is set to unspecified whatever its value.
        /// </summary>
        private void ClearFoldingIfNotZFoldHalfsheet()
        {
            if (_foldFeatureManager != null)
            {
                switch (_foldFeatureManager.GetCurrentValue())
                {
                    case ValueEnum.VAL_UNSPECIFIED:
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB:
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB:
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB:
                        // Halfsheet - Don't do anything
                        break;
                    default:
                        // Not halfsheet, so clear
                        _foldFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                        break;
                }
            }
            else if (_foldWithoutHalfsheetFeatureManager != null)
            {
                _foldWithoutHalfsheetFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
            }
        }

        /// <summary>
        /// Runs when the bind edge or the orientation changes. It moves each active option to the
        /// position that matches the current bind edge, then refreshes which UI options are
        /// restricted.
        /// </summary>
        void BindLocation_CurrentValueChanged(object sender, EventArgs e)
        {
            // Edge changes made while the data-model handler is running, or while a UI choice is
            // being pushed down, come from this class itself. Moving options again at that point
            // could undo the change in progress.
            if (_isProcessingCoreValueChange || _uiFeaturesBeingUpdated.Count > 0)
            {
                return;
            }

            ValueEnum bindEdge = _uiBindEdgeFeatureManager.GetCurrentValue();
            
            // A 1-staple corner must touch the bind edge. It is mirrored across the sheet to the
            // matching corner on the new edge. For example, TR with a LEFT edge becomes TL.
            if (_1StapleFeatureManager != null)
            {
                ValueEnum oneStapleValue = _1StapleFeatureManager.GetCurrentValue();
                if (oneStapleValue != ValueEnum.VAL_UNSPECIFIED)
                {
                    // Each edge needs two mirror rules, one for each corner that doesn't touch it.
                    // A corner that already touches the edge matches neither rule and is left as
                    // it is.
                    switch(bindEdge)
                    {
                        case ValueEnum.VAL_UI_FINISHING_POSITION_LEFT:
                            AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum.VAL_FINISHING_1_STAPLE_TR, ValueEnum.VAL_FINISHING_1_STAPLE_TL);
                            AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum.VAL_FINISHING_1_STAPLE_BR, ValueEnum.VAL_FINISHING_1_STAPLE_BL);
                            break;
                        case ValueEnum.VAL_UI_FINISHING_POSITION_RIGHT:
                            AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum.VAL_FINISHING_1_STAPLE_TL, ValueEnum.VAL_FINISHING_1_STAPLE_TR);
                            AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum.VAL_FINISHING_1_STAPLE_BL, ValueEnum.VAL_FINISHING_1_STAPLE_BR);
                            break;
                        case ValueEnum.VAL_UI_FINISHING_POSITION_TOP:
                            AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum.VAL_FINISHING_1_STAPLE_BL, ValueEnum.VAL_FINISHING_1_STAPLE_TL);
                            AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum.VAL_FINISHING_1_STAPLE_BR, ValueEnum.VAL_FINISHING_1_STAPLE_TR);
                            break;
                        case ValueEnum.VAL_UI_FINISHING_POSITION_BOTTOM:
                            AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum.VAL_FINISHING_1_STAPLE_TL, ValueEnum.VAL_FINISHING_1_STAPLE_BL);
                            AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum.VAL_FINISHING_1_STAPLE_TR, ValueEnum.VAL_FINISHING_1_STAPLE_BR);
                            break;
                    }
                }
            }

            // Passing false means only settings that are currently set get moved. An unspecified
            // setting stays unspecified, so changing the edge never switches a finishing option
            // on.
            SetCurrentValueBasedOnBindingEdge(_2StapleFeatureManager, false);
            SetCurrentValueBasedOnBindingEdge(_4StapleFeatureManager, false);
            SetCurrentValueBasedOnBindingEdge(_centerStapleFeatureManager, false);
            SetCurrentValueBasedOnBindingEdge(_2PunchFeatureManager, false);
            SetCurrentValueBasedOnBindingEdge(_3PunchFeatureManager, false);
            SetCurrentValueBasedOnBindingEdge(_4PunchFeatureManager, false);
            SetCurrentValueBasedOnBindingEdge(_foldFeatureManager, false);
            // Refreshed last so that the restrictions reflect both the new edge and the values
            // just written.
            UpdateMultipleFinishingStates();
        }

        /// <summary>
        /// Precondition: _1StapleFeatureManager is non-null, which the caller checks. If the
        /// current corner equals testValue, it moves to suggestedValue. If that corner is
        /// restricted, the setting is cleared instead.
        /// </summary>
        private void AdjustOneStapleFeatureForBindingEdgeChange(ValueEnum testValue, ValueEnum suggestedValue)
        {
            if (_1StapleFeatureManager.GetCurrentValue() == testValue)
            {
                if (!_1StapleFeatureManager.GetOptionWithStateForValue(suggestedValue).IsRestricted)
                {
                    _1StapleFeatureManager.SetCurrentValue(suggestedValue);
                }
                else
                {
                    _1StapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                }
            }
        }


        /// <summary>
        /// Writes the positional value for the current bind edge into featureManager. When that
        /// position is restricted, the value is cleared to VAL_UNSPECIFIED.
        /// </summary>
        private void SetCurrentValueBasedOnBindingEdge(IOptionFeatureManager featureManager, bool setValueEvenIfFeatureUnspecified)
        {
            ValueEnum bindEdge = _uiBindEdgeFeatureManager.GetCurrentValue();
            // A null manager does nothing. An unspecified manager does nothing unless
            // setValueEvenIfFeatureUnspecified is true, which is how a fresh UI choice switches a
            // setting on.
            if (featureManager != null && (featureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED || setValueEvenIfFeatureUnspecified))
            {
                ValueEnum desiredValue;

                // A bind edge outside the four positions matches no case, so nothing is written.
                switch (bindEdge)
                {
                    case ValueEnum.VAL_UI_FINISHING_POSITION_LEFT:
                        // The lookup uses the leaf data-model feature, because
                        // GetLocationValueForFeature only knows data-model feature ids. For
                        // example, 4 staples with LEFT gives VAL_FINISHING_4_STAPLES_L.
                        desiredValue = GetLocationValueForFeature(featureManager.GetFeature().GetLeafFeatureEnum(), BindEdge.LEFT);
                        if (!featureManager.GetOptionWithStateForValue(desiredValue).IsRestricted)
                        {
                            featureManager.SetCurrentValue(desiredValue);
                        }
                        else
                        {
                            featureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                        }
                        break;

                    case ValueEnum.VAL_UI_FINISHING_POSITION_RIGHT:
                        desiredValue = GetLocationValueForFeature(featureManager.GetFeature().GetLeafFeatureEnum(), BindEdge.RIGHT);
                        if (!featureManager.GetOptionWithStateForValue(desiredValue).IsRestricted)
                        {
                            featureManager.SetCurrentValue(desiredValue);
                        }
                        else
                        {
                            featureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                        }
                        break;

                    case ValueEnum.VAL_UI_FINISHING_POSITION_TOP:
                        desiredValue = GetLocationValueForFeature(featureManager.GetFeature().GetLeafFeatureEnum(), BindEdge.TOP);
                        if (!featureManager.GetOptionWithStateForValue(desiredValue).IsRestricted)
                        {
                            featureManager.SetCurrentValue(desiredValue);
                        }
                        else
                        {
                            featureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                        }
                        break;

                    case ValueEnum.VAL_UI_FINISHING_POSITION_BOTTOM:
                        desiredValue = GetLocationValueForFeature(featureManager.GetFeature().GetLeafFeatureEnum(), BindEdge.BOTTOM);
                        if (!featureManager.GetOptionWithStateForValue(desiredValue).IsRestricted)
                        {
                            featureManager.SetCurrentValue(desiredValue);
                        }
                        else
                        {
                            featureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                        }
                        break;
                }
            }
        }


        #endregion

        #region Core Features

        /// <param name="feature">Expected to be the LeafNode of feature.  Not a UI feature.</param>
        private ValueEnum GetLocationValueForFeature(FeatureEnum feature, BindEdge bindEdge)
        {
            // Maps a data-model feature and an edge to its positional value. The 1-staple feature
            // is not handled here, and its corners are moved by
            // AdjustOneStapleFeatureForBindingEdgeChange. An unhandled combination fires a debug
            // assert and returns VAL_UNSPECIFIED.
            switch (feature)
            {
                case FeatureEnum.FEAT_FINISHING_2_STAPLES:
                    if (bindEdge == BindEdge.LEFT)
                    {
                        return ValueEnum.VAL_FINISHING_2_STAPLES_L;
                    }
                    else if (bindEdge == BindEdge.RIGHT)
                    {
                        return ValueEnum.VAL_FINISHING_2_STAPLES_R;
                    }
                    else if (bindEdge == BindEdge.TOP)
                    {
                        return ValueEnum.VAL_FINISHING_2_STAPLES_T;
                    }
                    else if (bindEdge == BindEdge.BOTTOM)
                    {
                        return ValueEnum.VAL_FINISHING_2_STAPLES_B;
                    }
                    break;
                case FeatureEnum.FEAT_FINISHING_4_STAPLES:
                    if (bindEdge == BindEdge.LEFT)
                    {
                        return ValueEnum.VAL_FINISHING_4_STAPLES_L;
                    }
                    else if (bindEdge == BindEdge.RIGHT)
                    {
                        return ValueEnum.VAL_FINISHING_4_STAPLES_R;
                    }
                    else if (bindEdge == BindEdge.TOP)
                    {
                        return ValueEnum.VAL_FINISHING_4_STAPLES_T;
                    }
                    else if (bindEdge == BindEdge.BOTTOM)
                    {
                        return ValueEnum.VAL_FINISHING_4_STAPLES_B;
                    }
                    break;
                case FeatureEnum.FEAT_FINISHING_CENTER_STAPLE:
                    if (bindEdge == BindEdge.LEFT)
                    {
                        return ValueEnum.VAL_FINISHING_CENTER_STAPLE_L;
                    }
                    else if (bindEdge == BindEdge.RIGHT)
                    {
                        return ValueEnum.VAL_FINISHING_CENTER_STAPLE_R;
                    }
                    else if (bindEdge == BindEdge.TOP)
                    {
                        return ValueEnum.VAL_FINISHING_CENTER_STAPLE_T;
                    }
                    else if (bindEdge == BindEdge.BOTTOM)
                    {
                        return ValueEnum.VAL_FINISHING_CENTER_STAPLE_B;
                    }
                    break;
                // All three punch features share the same four positional values. Only the feature
                // itself tells the hole counts apart.
                case FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH:
                case FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH:
                case FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH:
                    if (bindEdge == BindEdge.LEFT)
                    {
                        return ValueEnum.VAL_FINISHING_HOLE_PUNCH_PLLT;
                    }
                    else if (bindEdge == BindEdge.RIGHT)
                    {
                        return ValueEnum.VAL_FINISHING_HOLE_PUNCH_PRLB;
                    }
                    else if (bindEdge == BindEdge.TOP)
                    {
                        return ValueEnum.VAL_FINISHING_HOLE_PUNCH_PTLR;
                    }
                    else if (bindEdge == BindEdge.BOTTOM)
                    {
                        return ValueEnum.VAL_FINISHING_HOLE_PUNCH_PBLL;
                    }
                    break;
                // A fold is always placed as a halfsheet Z-fold. This is the only fold kind the
                // combined Z-fold setting handles.
                case FeatureEnum.FEAT_FINISHING_FOLD:
                    if (bindEdge == BindEdge.LEFT)
                    {
                        return ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB;
                    }
                    else if (bindEdge == BindEdge.RIGHT)
                    {
                        return ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB;
                    }
                    else if (bindEdge == BindEdge.TOP)
                    {
                        return ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB;
                    }
                    else if (bindEdge == BindEdge.BOTTOM)
                    {
                        return ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB;
                    }
                    break;
            }
            // Reached when the feature is not one of the handled finishing features. The assert
            // only reports the problem, and the caller then gets VAL_UNSPECIFIED.
            ObrefenDebug.ToastAssert(false, "Unhandled feature " + feature + " or location " + bindEdge);
            return ValueEnum.VAL_UNSPECIFIED;
        }

        /// <summary>
        /// Decides whether a data-model feature takes part in this handler. It must report itself
        /// as supported and also pass the capability test below.
        /// </summary>
        bool IsFeatureSupported(IOptionFeatureManager featureManager)
        {
            if (!featureManager.IsSupported())
            {
                return false;
            }
            List<ValueEnum> capabilities = featureManager.GetCapabilities();
            // A fold feature counts only if at least one halfsheet Z-fold capability is present.
            // Other fold kinds alone make it unsupported here, and it then falls back to
            // _foldWithoutHalfsheetFeatureManager.
            if (featureManager.GetFeature().GetLeafFeatureEnum() == FeatureEnum.FEAT_FINISHING_FOLD)
            {
                // We need to see halfsheet folding to activate this feature.
                foreach (ValueEnum value in capabilities)
                {
                    switch (value)
                    {
                        case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB:
                        case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB:
                        case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                        case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB:
                            return true;
                    }
                }
                return false;
            }
            else
            {
                // A non-fold feature needs more than one capability. A feature with one capability
                // or none is treated as unsupported.
                return (capabilities.Count > 1);
            }
        }

        /// <summary>
        /// Looks up a data-model feature by id. When it is supported, the method subscribes to its
        /// events and appends its UI contribution to values. It returns null when the feature is
        /// missing or unsupported, and values is then unchanged.
        /// </summary>
        private IOptionFeatureManager InitializeFeatureManager(FeatureEnum featureEnum, List<ValueEnum> values)
        {
            FeatureIdentifierClr identifier = new FeatureIdentifierClr(featureEnum);
            IOptionFeatureManager featureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(identifier);
            if (featureManager != null && IsFeatureSupported(featureManager))
            {
                _dataModelFeatureManagerList.Add(featureManager);
                featureManager.CurrentValueChanged += CoreFeature_CurrentValueChanged;
                featureManager.ValueStatesChanged += CoreFeature_StateChanged;
                featureManager.RestrictedStateChanged += CoreFeature_StateChanged;

                // 1-staple adds all of its capabilities, which may already include
                // VAL_UNSPECIFIED, so that each corner becomes its own UI option. Every other
                // feature adds its single UI value from GetUiValueForFinishingFeature.
                if (featureEnum == FeatureEnum.FEAT_FINISHING_1_STAPLE)
                {
                    values.AddRange(featureManager.GetCapabilities());
                }
                else
                {
                    values.Add(GetUiValueForFinishingFeature(featureEnum));
                }
                return featureManager;
            }
            return null;
        }

        /// <summary>
        /// Any change in the options or restrictions of a data-model setting can change which UI
        /// options are allowed, so all overrides are rebuilt.
        /// </summary>
        private void CoreFeature_StateChanged(object sender, EventArgs e)
        {
            UpdateMultipleFinishingStates();
        }

        /// <summary>
        /// Core feature has changed.  Need to make sure the UI features reflect this change.
        /// </summary>
        private void CoreFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            // Let's make sure this core feature behind this ui feature is not being updated by the ui feature.
            IOptionFeatureManager uiFeatureManager = GetUiFeatureForCoreFeature(sender as IOptionFeatureManager);
            // When the sender's UI feature is in _uiFeaturesBeingUpdated, the change was written
            // by UIFeature_CurrentValueChanged. The UI already shows the right value and the edge
            // must not move.
            if (uiFeatureManager != null && _uiFeaturesBeingUpdated.Contains(uiFeatureManager))
            {
                // if so, then we are done.
                return;
            }

            // Set before any UI write. It makes UIFeature_CurrentValueChanged and
            // BindLocation_CurrentValueChanged ignore the UI and edge changes made below.
            _isProcessingCoreValueChange = true;
            IOptionFeatureManager coreFeatureManager = sender as IOptionFeatureManager;
            if (coreFeatureManager != null)
            {
                switch (coreFeatureManager.GetFeature().GetLeafFeatureEnum())
                {
                    case FeatureEnum.FEAT_FINISHING_1_STAPLE:
                    case FeatureEnum.FEAT_FINISHING_CENTER_STAPLE:
                    case FeatureEnum.FEAT_FINISHING_2_STAPLES:
                    case FeatureEnum.FEAT_FINISHING_4_STAPLES:
                        // The combined value is worked out again from all four staple settings
                        // rather than from the sender alone, because another setting in the group
                        // may take precedence. It is written only when different, which avoids a
                        // needless change event.
                        ValueEnum newStapleValue = GetCurrentUiValueFromDataModelFeatures(FeatureEnum.FEAT_UI_MULTI_FINISHING_STAPLE);
                        if (_uiStapleFeatureManager.GetCurrentValue() != newStapleValue)
                        {
                            _uiStapleFeatureManager.SetCurrentValue(newStapleValue);
                        }
                        break;
                    case FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH:
                    case FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH:
                    case FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH:
                        ValueEnum newPunchValue = GetCurrentUiValueFromDataModelFeatures(FeatureEnum.FEAT_UI_MULTI_FINISHING_PUNCH);
                        if (_uiPunchFeatureManager.GetCurrentValue() != newPunchValue)
                        {
                            _uiPunchFeatureManager.SetCurrentValue(newPunchValue);
                        }
                        break;
                    case FeatureEnum.FEAT_FINISHING_FOLD:
                        ValueEnum newFoldValue = GetCurrentUiValueFromDataModelFeatures(FeatureEnum.FEAT_UI_MULTI_FINISHING_Z_FOLD);
                        if (_uiZFoldFeatureManager.GetCurrentValue() != newFoldValue)
                        {
                            _uiZFoldFeatureManager.SetCurrentValue(newFoldValue);
                        }
                        break;
                }

                // A value that is set can imply an edge, for example VAL_FINISHING_2_STAPLES_B
                // gives BOTTOM. Because the flag is still set, changing the edge here doesn't move
                // the other options.
                if (coreFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                {
                    SetBindingEdgeForCoreFeature(coreFeatureManager);
                    UpdateMultipleFinishingStates();
                }
            }
            // Cleared only on the normal path out of the method.
            _isProcessingCoreValueChange = false;
        }

        /// <summary>
        /// Picks the bind edge from the first data-model setting that has a positional value. It is
        /// called at setup with true, so the edge always ends up as one of the four positions.
        /// </summary>
        private void UpdateBindingEdge(bool setValueIfUnspecified)
        {
            if (SetBindingEdgeForCoreFeature(_2StapleFeatureManager))
            {
                return;
            }
            if (SetBindingEdgeForCoreFeature(_4StapleFeatureManager))
            {
                return;
            }
            if (SetBindingEdgeForCoreFeature(_centerStapleFeatureManager))
            {
                return;
            }
            if (SetBindingEdgeForCoreFeature(_2PunchFeatureManager))
            {
                return;
            }
            if (SetBindingEdgeForCoreFeature(_3PunchFeatureManager))
            {
                return;
            }
            if (SetBindingEdgeForCoreFeature(_4PunchFeatureManager))
            {
                return;
            }
            if (SetBindingEdgeForCoreFeature(_foldFeatureManager))
            {
                return;
            }
            // 1-staple is checked last because a corner suits two edges. For example, TL fits LEFT
            // or TOP, so any setting that names its edge directly takes precedence.
            if (SetBindingEdgeForCoreFeature(_1StapleFeatureManager))
            {
                return;
            }
            // No setting has a position, so LEFT is used as the starting edge.
            if (setValueIfUnspecified)
            {
                _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_LEFT);
            }
        }


        /// <summary>
        /// Sets the bind edge that a data-model value implies. It returns true for any positional
        /// value, even when the edge is left unchanged, and false for null, unspecified or
        /// non-positional values.
        /// </summary>
        private bool SetBindingEdgeForCoreFeature(IOptionFeatureManager featureManager)
        {
            if (featureManager == null)
            {
                return false;
            }

            switch (featureManager.GetCurrentValue())
            {
                // A corner keeps a current edge that it also touches. For example, TL keeps TOP if
                // TOP is already set, and otherwise moves the edge to LEFT. The other corners
                // follow the same rule for their own edges.
                case ValueEnum.VAL_FINISHING_1_STAPLE_TL:
                    if (_uiBindEdgeFeatureManager.GetCurrentValue() != ValueEnum.VAL_UI_FINISHING_POSITION_TOP)
                    {
                        _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_LEFT);
                    }
                    return true;
                case ValueEnum.VAL_FINISHING_1_STAPLE_BL:
                    if (_uiBindEdgeFeatureManager.GetCurrentValue() != ValueEnum.VAL_UI_FINISHING_POSITION_BOTTOM)
                    {
                        _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_LEFT);
                    }
                    return true;
                // These values name their edge directly, so the edge is always overwritten.
                case ValueEnum.VAL_FINISHING_CENTER_STAPLE_L:
                case ValueEnum.VAL_FINISHING_2_STAPLES_L:
                case ValueEnum.VAL_FINISHING_HOLE_PUNCH_PLLT:
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB:
                case ValueEnum.VAL_FINISHING_4_STAPLES_L:
                    _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_LEFT);
                    return true;
                case ValueEnum.VAL_FINISHING_1_STAPLE_TR:
                    if (_uiBindEdgeFeatureManager.GetCurrentValue() != ValueEnum.VAL_UI_FINISHING_POSITION_TOP)
                    {
                        _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_RIGHT);
                    }
                    return true;
                case ValueEnum.VAL_FINISHING_1_STAPLE_BR:
                    if (_uiBindEdgeFeatureManager.GetCurrentValue() != ValueEnum.VAL_UI_FINISHING_POSITION_BOTTOM)
                    {
                        _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_RIGHT);
                    }
                    return true;
                case ValueEnum.VAL_FINISHING_CENTER_STAPLE_R:
                case ValueEnum.VAL_FINISHING_2_STAPLES_R:
                case ValueEnum.VAL_FINISHING_HOLE_PUNCH_PRLB:
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                case ValueEnum.VAL_FINISHING_4_STAPLES_R:
                    _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_RIGHT);
                    return true;
                case ValueEnum.VAL_FINISHING_CENTER_STAPLE_T:
                case ValueEnum.VAL_FINISHING_2_STAPLES_T:
                case ValueEnum.VAL_FINISHING_HOLE_PUNCH_PTLR:
                case ValueEnum.VAL_FINISHING_4_STAPLES_T:
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB:
                    _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_TOP);
                    return true;
                case ValueEnum.VAL_FINISHING_CENTER_STAPLE_B:
                case ValueEnum.VAL_FINISHING_2_STAPLES_B:
                case ValueEnum.VAL_FINISHING_HOLE_PUNCH_PBLL:
                case ValueEnum.VAL_FINISHING_4_STAPLES_B:
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB:
                    _uiBindEdgeFeatureManager.SetCurrentValue(ValueEnum.VAL_UI_FINISHING_POSITION_BOTTOM);
                    return true;
            }
            // Reached by VAL_UNSPECIFIED and by any value that carries no position.
            // UpdateBindingEdge then tries the next feature.
            return false;
        }

        /// <param name="eFeature">Featureleaf</param>
        private ValueEnum GetUiValueForFinishingFeature(FeatureEnum eFeature)
        {
            // Gives the UI option that stands for a whole data-model feature, whatever its
            // position. An unknown feature fires a debug assert and returns VAL_UNSPECIFIED.
            switch (eFeature)
            {
                // 1-staple has no single UI value, so its current corner is returned instead,
                // which may be VAL_UNSPECIFIED. This case reads _1StapleFeatureManager directly
                // and so needs it to be non-null.
                case FeatureEnum.FEAT_FINISHING_1_STAPLE:
                    return _1StapleFeatureManager.GetCurrentValue();
                case FeatureEnum.FEAT_FINISHING_2_STAPLES:
                    return ValueEnum.VAL_UI_FINISHING_2_STAPLES;
                case FeatureEnum.FEAT_FINISHING_4_STAPLES:
                    return ValueEnum.VAL_UI_FINISHING_4_STAPLES;
                case FeatureEnum.FEAT_FINISHING_CENTER_STAPLE:
                    return ValueEnum.VAL_UI_FINISHING_CENTER_STAPLE;
                case FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH:
                    return ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH;
                case FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH:
                    return ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH;
                case FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH:
                    return ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH;
                case FeatureEnum.FEAT_FINISHING_FOLD:
                    return ValueEnum.VAL_UI_FINISHING_FOLD;
                
                default:
                    ObrefenDebug.ToastAssert(false, "Unexpected feature: " + eFeature);
                    return ValueEnum.VAL_UNSPECIFIED;
            }
        }

        #endregion

        /// <summary>
        /// Both the bind edge and the orientation route to the same handler, so either one
        /// re-locates the active finishing options. _uiBindEdgeFeatureManager must be non-null by
        /// now; without an orientation feature, only the bind edge is followed.
        /// </summary>
        private void RegisterUIFeaturesForCurrentValueChanges()
        {
            // UI managers for groups with no supported features are null and are skipped. The
            // bind-edge manager is registered whatever the groups contain.
            if (_uiStapleFeatureManager != null)
            {
                _uiStapleFeatureManager.CurrentValueChanged += _uiFeatureChangedEventHandler;
            }
            if (_uiPunchFeatureManager != null)
            {
                _uiPunchFeatureManager.CurrentValueChanged += _uiFeatureChangedEventHandler;
            }
            if (_uiZFoldFeatureManager != null)
            {
                _uiZFoldFeatureManager.CurrentValueChanged += _uiFeatureChangedEventHandler;
            }
            // The bind edge is subscribed after the groups, and only at the end of
            // IntegrateSourceData. Setting the starting edge there therefore doesn't move any
            // options.
            _uiBindEdgeFeatureManager.CurrentValueChanged += _bindLocationChangedEventHandler;
            if (_orientationFeatureManager != null)
            {
                _orientationFeatureManager.CurrentValueChanged += _bindLocationChangedEventHandler;
            }
        }

        /// <summary>
        /// Removes exactly the delegates that Register added, under the same null checks. It has
        /// the same non-null requirement on _uiBindEdgeFeatureManager.
        /// </summary>
        private void UnregisterUIFeaturesForCurrentValueChanges()
        {
            if (_uiStapleFeatureManager != null)
            {
                _uiStapleFeatureManager.CurrentValueChanged -= _uiFeatureChangedEventHandler;
            }
            if (_uiPunchFeatureManager != null)
            {
                _uiPunchFeatureManager.CurrentValueChanged -= _uiFeatureChangedEventHandler;
            }
            if (_uiZFoldFeatureManager != null)
            {
                _uiZFoldFeatureManager.CurrentValueChanged -= _uiFeatureChangedEventHandler;
            }
            _uiBindEdgeFeatureManager.CurrentValueChanged -= _bindLocationChangedEventHandler;
            if (_orientationFeatureManager != null)
            {
                _orientationFeatureManager.CurrentValueChanged -= _bindLocationChangedEventHandler;
            }
        }

        /// <summary>
        /// Turns the UI bind-edge value into the private BindEdge enum used by the location and
        /// restriction helpers.
        /// </summary>
        private BindEdge GetBindEdge()
        {
            switch (_uiBindEdgeFeatureManager.GetCurrentValue())
            {
                case ValueEnum.VAL_UI_FINISHING_POSITION_LEFT:
                    return BindEdge.LEFT;
                case ValueEnum.VAL_UI_FINISHING_POSITION_RIGHT:
                    return BindEdge.RIGHT;
                case ValueEnum.VAL_UI_FINISHING_POSITION_TOP:
                    return BindEdge.TOP;
                case ValueEnum.VAL_UI_FINISHING_POSITION_BOTTOM:
                    return BindEdge.BOTTOM;
                // Any other value, including VAL_UNSPECIFIED, throws. UpdateBindingEdge(true) runs
                // before the first caller so that this case can't be reached during setup.
                default:
                    throw new InvalidOperationException("unexpected value for binding edge: " + _uiBindEdgeFeatureManager.GetCurrentValue());
            }
        }

        /// <summary>
        /// Rebuilds the allowed and restricted state of every option in the three combined settings
        /// from the data-model restrictions and the current edge. It replaces their overrides
        /// wholesale on each call.
        /// </summary>
        private void UpdateMultipleFinishingStates()
        {
            BindEdge bindEdge = GetBindEdge();
            if (_uiStapleFeatureManager != null)
            {
                // Every list starts with an unrestricted VAL_UNSPECIFIED entry, so the user can
                // always turn the group off.
                List<OptionWithStateCS> states = new List<OptionWithStateCS>();
                OptionWithStateCS state = new OptionWithStateCS(ValueEnum.VAL_UNSPECIFIED);
                state.IsRestricted = false;
                states.Add(state);

                if (_1StapleFeatureManager != null)
                {
                    // Each 1-staple corner becomes its own entry. The feature's own unspecified
                    // option is skipped unless the whole feature is restricted.
                    foreach (OptionWithStateCS oneStapleState in _1StapleFeatureManager.GetOptionsWithState())
                    {
                        if (oneStapleState.Value != ValueEnum.VAL_UNSPECIFIED || _1StapleFeatureManager.IsRestricted())
                        {
                            OptionWithStateCS newState = new OptionWithStateCS(oneStapleState.Value);
                            // A corner is restricted when the data model restricts it, when it
                            // doesn't touch the bind edge, or when the whole 1-staple feature is
                            // restricted. For example, with a LEFT edge, TR and BR are restricted
                            // and TL and BL are not.
                            newState.IsRestricted = oneStapleState.IsRestricted || Is1StapleRestrictedDueToBindingEdge(oneStapleState.Value) || _1StapleFeatureManager.IsRestricted();
                            states.Add(newState);
                        }
                    }
                }

                // Each multi-staple setting adds one entry, judged by its position on the current
                // edge.
                UpdateValueStateForFeature(_2StapleFeatureManager, states, bindEdge);
                UpdateValueStateForFeature(_4StapleFeatureManager, states, bindEdge);
                UpdateValueStateForFeature(_centerStapleFeatureManager, states, bindEdge);

                _uiStapleFeatureManager.SetValueStateOverrides(states);
            }

            // Punch entries are built the same way, from the three hole-count settings.
            if (_uiPunchFeatureManager != null)
            {
                List<OptionWithStateCS> states = new List<OptionWithStateCS>();
                OptionWithStateCS state = new OptionWithStateCS(ValueEnum.VAL_UNSPECIFIED);
                state.IsRestricted = false;
                states.Add(state);

                UpdateValueStateForFeature(_2PunchFeatureManager, states, bindEdge);
                UpdateValueStateForFeature(_3PunchFeatureManager, states, bindEdge);
                UpdateValueStateForFeature(_4PunchFeatureManager, states, bindEdge);

                _uiPunchFeatureManager.SetValueStateOverrides(states);
            }

            // Z-fold has only the unspecified entry and the single halfsheet fold entry.
            if (_uiZFoldFeatureManager != null)
            {
                List<OptionWithStateCS> states = new List<OptionWithStateCS>();
                OptionWithStateCS state = new OptionWithStateCS(ValueEnum.VAL_UNSPECIFIED);
                state.IsRestricted = false;
                states.Add(state);

                UpdateValueStateForFeature(_foldFeatureManager, states, bindEdge);

                _uiZFoldFeatureManager.SetValueStateOverrides(states);

            }
        }

        /// <summary>
        /// A corner is allowed only on the two edges it touches. TL is restricted for BOTTOM and
        /// RIGHT. TR is restricted for BOTTOM and LEFT. BL is restricted for TOP and RIGHT. BR is
        /// restricted for TOP and LEFT.
        /// </summary>
        private bool Is1StapleRestrictedDueToBindingEdge(ValueEnum oneStapleValue)
        {
            BindEdge bindEdge = GetBindEdge();

            // Values that are not corners, such as VAL_UNSPECIFIED, are never restricted by the
            // edge.
            switch(oneStapleValue)
            {
                case ValueEnum.VAL_FINISHING_1_STAPLE_TL:
                    return (bindEdge == BindEdge.BOTTOM || bindEdge == BindEdge.RIGHT);
                case ValueEnum.VAL_FINISHING_1_STAPLE_TR:
                    return (bindEdge == BindEdge.BOTTOM || bindEdge == BindEdge.LEFT);
                case ValueEnum.VAL_FINISHING_1_STAPLE_BL:
                    return (bindEdge == BindEdge.TOP || bindEdge == BindEdge.RIGHT);
                case ValueEnum.VAL_FINISHING_1_STAPLE_BR:
                    return (bindEdge == BindEdge.TOP || bindEdge == BindEdge.LEFT);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Adds one UI entry for a data-model setting, or nothing when the manager is null.
        /// </summary>
        private void UpdateValueStateForFeature(IOptionFeatureManager optionFeatureManager, List<OptionWithStateCS> states, BindEdge bindEdge)
        {
            if (optionFeatureManager != null)
            {
                FeatureEnum coreFeatureEnum = optionFeatureManager.GetFeature().GetLeafFeatureEnum();
                OptionWithStateCS state = new OptionWithStateCS(GetUiValueForFinishingFeature(coreFeatureEnum));
                // The entry is restricted if the whole setting is restricted, or if its value for
                // the current edge is. For example, with a TOP edge, 2 staples is restricted when
                // VAL_FINISHING_2_STAPLES_T is restricted.
                state.IsRestricted = optionFeatureManager.IsRestricted() || optionFeatureManager.GetOptionWithStateForValue(GetLocationValueForFeature(coreFeatureEnum, bindEdge)).IsRestricted;
                states.Add(state);
            }
        }

        /// <summary>
        /// Maps a data-model manager to the combined UI manager of its group, using reference
        /// equality with the stored fields. It returns null for null, for managers not held in
        /// these fields, and for groups whose UI manager was never created.
        /// </summary>
        private IOptionFeatureManager GetUiFeatureForCoreFeature(IOptionFeatureManager coreFeatureManager)
        {
            if (coreFeatureManager == null)
            {
                return null;
            }

            // All four staple settings share the combined staple UI feature.
            if (coreFeatureManager == _1StapleFeatureManager || coreFeatureManager == _2StapleFeatureManager || coreFeatureManager == _4StapleFeatureManager || coreFeatureManager == _centerStapleFeatureManager)
            {
                return _uiStapleFeatureManager;
            }

            if (coreFeatureManager == _2PunchFeatureManager || coreFeatureManager == _3PunchFeatureManager || coreFeatureManager == _4PunchFeatureManager)
            {
                return _uiPunchFeatureManager;
            }
            
            if (coreFeatureManager == _foldFeatureManager)
            {
                return _uiZFoldFeatureManager;
            }

            return null;
        }

        #region IUIHandler implementation

        /// <summary>
        /// Setup entry point. It builds each group in turn, staple, punch and fold, and registers a
        /// combined UI setting only for groups with at least one supported data-model setting. It
        /// then registers the bind edge, picks the starting edge, builds the overrides and finally
        /// subscribes to UI events. It returns true in every case.
        /// </summary>
        public bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            List<ValueEnum> values = null;
            
            // Created before any managers are set up, but attached only in
            // RegisterUIFeaturesForCurrentValueChanges at the end.
            _uiFeatureChangedEventHandler = new EventHandler(UIFeature_CurrentValueChanged);

            values = new List<ValueEnum>();
            // Each staple call appends to the same values list. For example, if only 1-staple with
            // four corners and 2 staples are supported, the list holds the four corners plus
            // VAL_UI_FINISHING_2_STAPLES.
            _1StapleFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_1_STAPLE, values);
            _2StapleFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_2_STAPLES, values);
            _4StapleFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_4_STAPLES, values);
            _centerStapleFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, values);

            // An empty list means no staple setting is supported, so the combined staple setting
            // is not registered and _uiStapleFeatureManager stays null.
            if (values.Count > 0)
            {
                // The unspecified option is added if missing, so the user can turn the group off.
                // The 1-staple capabilities may already contain it, which is why the check avoids
                // adding it twice.
                if (!values.Contains(ValueEnum.VAL_UNSPECIFIED))
                {
                    values.Add(ValueEnum.VAL_UNSPECIFIED);
                }
                // The starting and current values come from the data-model values already set, so
                // the UI opens showing the existing selection.
                ValueEnum defaultValue = GetCurrentUiValueFromDataModelFeatures(FeatureEnum.FEAT_UI_MULTI_FINISHING_STAPLE);
                FeatureIdentifierClr identifier = new FeatureIdentifierClr(FeatureEnum.FEAT_UI_MULTI_FINISHING_STAPLE);
                sourceDataIntegrator.AddOptionFeatureAsSupported(identifier, values, defaultValue, defaultValue, false, true);
                // The manager is fetched after registration, because the provider can only return
                // it once the integrator has added it.
                _uiStapleFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(identifier);
            }
            
            // The punch group is built the same way, with its own fresh values list.
            values = new List<ValueEnum>();
            _2PunchFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, values);
            _3PunchFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, values);
            _4PunchFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, values);

            if (values.Count > 0)
            {
                if (!values.Contains(ValueEnum.VAL_UNSPECIFIED))
                {
                    values.Add(ValueEnum.VAL_UNSPECIFIED);
                }
                ValueEnum defaultValue = GetCurrentUiValueFromDataModelFeatures(FeatureEnum.FEAT_UI_MULTI_FINISHING_PUNCH);
                FeatureIdentifierClr identifier = new FeatureIdentifierClr(FeatureEnum.FEAT_UI_MULTI_FINISHING_PUNCH);
                sourceDataIntegrator.AddOptionFeatureAsSupported(identifier, values, defaultValue, defaultValue, false, true);
                _uiPunchFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(identifier);
            }
            
            // Fold forms a group of one. Its values list fills only when a halfsheet Z-fold
            // capability exists.
            values = new List<ValueEnum>();
            _foldFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_FOLD, values);

            if (values.Count > 0)
            {
                if (!values.Contains(ValueEnum.VAL_UNSPECIFIED))
                {
                    values.Add(ValueEnum.VAL_UNSPECIFIED);
                }
                ValueEnum defaultValue = GetCurrentUiValueFromDataModelFeatures(FeatureEnum.FEAT_UI_MULTI_FINISHING_Z_FOLD);
                FeatureIdentifierClr identifier = new FeatureIdentifierClr(FeatureEnum.FEAT_UI_MULTI_FINISHING_Z_FOLD);
                sourceDataIntegrator.AddOptionFeatureAsSupported(identifier, values, defaultValue, defaultValue, false, true);
                _uiZFoldFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(identifier);
            }
            else
            {
                // No halfsheet fold, so no Z-fold UI setting is made. The plain fold feature, if
                // supported, is still kept so that staple and punch choices can clear it.
                FeatureIdentifierClr identifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_FOLD);
                IOptionFeatureManager featureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(identifier);
                if (featureManager != null && featureManager.IsSupported())
                {
                    _foldWithoutHalfsheetFeatureManager = featureManager;
                }
            }

            values = new List<ValueEnum>();

            // Picks the first supported multi-staple manager. It is used only by the debug checks
            // below and does not affect the bind-edge setting.
            IOptionFeatureManager stapleFM = null;
            if (_2StapleFeatureManager != null)
            {
                stapleFM = _2StapleFeatureManager;
            }
            else if (_4StapleFeatureManager != null)
            {
                stapleFM = _4StapleFeatureManager;
            }
            else if (_centerStapleFeatureManager != null)
            {
                stapleFM = _centerStapleFeatureManager;
            }

            // These asserts only report problems. Setup continues when they fail.
            ObrefenDebug.ToastAssert(stapleFM != null, "stapleFM == null in VMMultipleFinishingHandler!");
            ObrefenDebug.ToastAssert(stapleFM == null || stapleFM.GetCapabilities().Count >= 4, "stapleFM has 4 or fewer capabilities in the VMMultipleFinishingHandler?");
            
            // The bind edge always offers all four positions, whatever the finishing capabilities.
            values.Add(ValueEnum.VAL_UI_FINISHING_POSITION_BOTTOM);
            values.Add(ValueEnum.VAL_UI_FINISHING_POSITION_LEFT);
            values.Add(ValueEnum.VAL_UI_FINISHING_POSITION_RIGHT);
            values.Add(ValueEnum.VAL_UI_FINISHING_POSITION_TOP);

            FeatureIdentifierClr bindEdgeFeatureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_UI_MULTI_FINISHING_BIND_EDGE);
            // Registered with VAL_UNSPECIFIED as its default, so UpdateBindingEdge must set a real
            // edge before anything calls GetBindEdge.
            sourceDataIntegrator.AddOptionFeatureAsSupported(bindEdgeFeatureIdentifier, values, ValueEnum.VAL_UNSPECIFIED, ValueEnum.VAL_UNSPECIFIED, false, true);
            _uiBindEdgeFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(bindEdgeFeatureIdentifier);

            _bindLocationChangedEventHandler = new EventHandler(BindLocation_CurrentValueChanged);
            // No bind-edge handler is attached yet, so setting the edge here doesn't move any
            // existing option.
            UpdateBindingEdge(true);

            // May come back null, in which case orientation changes are not followed.
            _orientationFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_MS_ORIENTATION));

            // Runs after the edge is known, because GetBindEdge throws while the edge is
            // unspecified.
            UpdateMultipleFinishingStates();

            // Subscribing last means none of the writes made during setup reaches the UI or
            // bind-edge handlers.
            RegisterUIFeaturesForCurrentValueChanges();
            return true;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The internal form of the four bind-edge UI values, produced only by GetBindEdge.
        /// </summary>
        private enum BindEdge { LEFT, RIGHT, TOP, BOTTOM };

        #endregion
    }
}
