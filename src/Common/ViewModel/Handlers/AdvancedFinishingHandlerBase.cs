using System;
using System.Collections.Generic;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.ViewModel.Handlers
{
    /**
     * @brief Base class for finishing handlers (stapling, punching, folding) which support ordering of the selections. 
     * 
     * These handlers will consolidate their various features into a single UI feature which can be
     * presented in the UI (eg. a menu button). In addition, ordering of some these combinations is supported, eg.
     * punch and fold is different than fold and punch; punch and staple is the same as staple and punch with respect
     * to the punch and staple combination, but is different with respect to other features which may be combined.
     */
    public abstract class AdvancedFinishingHandlerBase : FinishingHandlerBase, IUIHandler, IDisposable
    {
        /** FeatureManager for Staple 1st Lead-Edge*/
        protected IOptionFeatureManager _1StapleFeatureManager;

        /** FeatureManager for Staple 2nd Lead-Edge*/
        protected IOptionFeatureManager _2StapleFeatureManager;

        /**FeatureManager for Staple 4th Lead-Edge*/
        protected IOptionFeatureManager _4StapleFeatureManager;

        /**FeatureManager for Center Staple*/
        protected IOptionFeatureManager _centerStapleFeatureManager;

        /**FeatureManager for 2 Hole Punch*/
        protected IOptionFeatureManager _2PunchFeatureManager;

        /**FeatureManager for 3 Hole Punch*/
        protected IOptionFeatureManager _3PunchFeatureManager;

        /**FeatureManager for 4 Hole Punch*/
        protected IOptionFeatureManager _4PunchFeatureManager;

        /**FeatureManager for Unspecified finishing*/
        protected IOptionFeatureManager _unspecifiedFeatureManager;

        /**FeatureManager for PerfectBinding*/
        protected IOptionFeatureManager _perfectBindingFeatureManager;

        /**FeatureManager for PadPrinting*/
        protected IOptionFeatureManager _padPrintingFeatureManager;

        /**FeatureManager for DFA Finishing*/
        protected IOptionFeatureManager _dfaFinishingFeatureManager;

        /**
         * @brief Constructor
         * @param uiServices Interface for the UI services to be used
         */
        public AdvancedFinishingHandlerBase(IUIServices uiServices) : base(uiServices) { }

        /**
         * @brief Gets the UI feature value based on the settings of the Core finishing features
         * @return UI feature value
         */
        protected override ValueEnum GetUiFeatureValueFromCoreFeatures()
        {
            // A missing manager reads as VAL_UNSPECIFIED, so an unsupported feature is treated as
            // not selected.
            ValueEnum staple1Value = this._1StapleFeatureManager != null ? _1StapleFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum staple2Value = this._2StapleFeatureManager != null ? _2StapleFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum staple4Value = this._4StapleFeatureManager != null ? _4StapleFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum stapleCValue = this._centerStapleFeatureManager != null ? _centerStapleFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;

            ValueEnum punch2Value = this._2PunchFeatureManager != null ? _2PunchFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum punch3Value = this._3PunchFeatureManager != null ? _3PunchFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum punch4Value = this._4PunchFeatureManager != null ? _4PunchFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum coilPunchValue = this._coilPunchFeatureManager != null ? _coilPunchFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum fold = this._foldFeatureManager != null ? _foldFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;

            ValueEnum bookletFinishingValue = this._bookletFinishingFeatureManager != null ? _bookletFinishingFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum bookletValue = this._bookletFeatureManager != null ? _bookletFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;

            ValueEnum perfectBindValue = this._perfectBindingFeatureManager != null ? _perfectBindingFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum padPrintValue = this._padPrintingFeatureManager != null ? _padPrintingFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum dfaFinishingValue = this._dfaFinishingFeatureManager != null ? _dfaFinishingFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;
            ValueEnum unspecifiedFinishing = this._unspecifiedFeatureManager != null ? _unspecifiedFeatureManager.GetCurrentValue() : ValueEnum.VAL_UNSPECIFIED;

            // Precedence is fixed: any staple beats any hole punch, which beats coil punch, then
            // perfect binding, pad printing, custom finishing, fold, booklet, unspecified and
            // finally none. Only the first staple found is reported, so 1 staple and 2 staples
            // both set give 1_STAPLE. A staple with any hole punch or fold, or a hole punch with a
            // fold, reports MULTIPLE. For example, 2 staples plus a 3-hole punch gives MULTIPLE,
            // and a 3-hole punch alone gives 3_HOLE_PUNCH.
            if (staple1Value != ValueEnum.VAL_UNSPECIFIED)
            {
                if (punch2Value != ValueEnum.VAL_UNSPECIFIED ||
                    punch3Value != ValueEnum.VAL_UNSPECIFIED ||
                    punch4Value != ValueEnum.VAL_UNSPECIFIED ||
                    fold != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                else
                {
                    return ValueEnum.VAL_UI_FINISHING_1_STAPLE;
                }
            }
            else if (staple2Value != ValueEnum.VAL_UNSPECIFIED)
            {
                if (punch2Value != ValueEnum.VAL_UNSPECIFIED ||
                    punch3Value != ValueEnum.VAL_UNSPECIFIED ||
                    punch4Value != ValueEnum.VAL_UNSPECIFIED ||
                    fold != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                else
                {
                    return ValueEnum.VAL_UI_FINISHING_2_STAPLES;
                }
            }
            else if (staple4Value != ValueEnum.VAL_UNSPECIFIED)
            {
                if (punch2Value != ValueEnum.VAL_UNSPECIFIED ||
                    punch3Value != ValueEnum.VAL_UNSPECIFIED ||
                    punch4Value != ValueEnum.VAL_UNSPECIFIED ||
                    fold != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                else
                {
                    return ValueEnum.VAL_UI_FINISHING_4_STAPLES;
                }
            }
            else if (stapleCValue != ValueEnum.VAL_UNSPECIFIED)
            {
                if (punch2Value != ValueEnum.VAL_UNSPECIFIED ||
                    punch3Value != ValueEnum.VAL_UNSPECIFIED ||
                    punch4Value != ValueEnum.VAL_UNSPECIFIED ||
                    fold != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                else
                {
                    return ValueEnum.VAL_UI_FINISHING_CENTER_STAPLE;
                }
            }
            else if (punch2Value != ValueEnum.VAL_UNSPECIFIED)
            {
                if (fold != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                else
                {
                    return ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH;
                }
            }
            else if (punch3Value != ValueEnum.VAL_UNSPECIFIED)
            {
                if (fold != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                else
                {
                    return ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH;
                }
            }
            else if (punch4Value != ValueEnum.VAL_UNSPECIFIED)
            {
                if (fold != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                else
                {
                    return ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH;
                }
            }
            else if (coilPunchValue != ValueEnum.VAL_UNSPECIFIED)
            {
                // Coil punch is never folded into MULTIPLE, so coil punch together with a fold
                // still reports COIL_PUNCH.
                return ValueEnum.VAL_UI_FINISHING_COIL_PUNCH;
            }
            else if (perfectBindValue != ValueEnum.VAL_UNSPECIFIED)
            {
                return ValueEnum.VAL_UI_FINISHING_PERFECT_BINDING;
            }
            else if (padPrintValue == ValueEnum.VAL_PAD_CREATION_ON)
            {
                // Pad printing counts only when it is ON, not merely when it differs from
                // VAL_UNSPECIFIED. It is cleared to OFF, and an OFF value must not count as
                // selected.
                return ValueEnum.VAL_UI_FINISHING_PAD_PRINTING;
            }
            else if (dfaFinishingValue != ValueEnum.VAL_UNSPECIFIED)
            {
                return ValueEnum.VAL_UI_FINISHING_DFA;
            }
            else if (fold != ValueEnum.VAL_UNSPECIFIED)
            {
                return GetUiFoldingValue(fold);
            }
            else if ((bookletFinishingValue != ValueEnum.VAL_UNSPECIFIED &&
                bookletFinishingValue != ValueEnum.VAL_FINISHING_BOOKLET_NONE) ||
                bookletValue == ValueEnum.VAL_BOOKLET_ON)
            {
                // Booklet counts when booklet finishing holds something other than unspecified or
                // BOOKLET_NONE, or when the separate booklet feature is ON; either alone is
                // enough.
                return ValueEnum.VAL_UI_FINISHING_BOOKLET;
            }
            else if(unspecifiedFinishing == ValueEnum.VAL_FINISHING_UNSPECIFIED_ON)
            {
                // Maps back to the UI unspecified value only when unspecified finishing is
                // explicitly ON. With nothing else set and it OFF or absent, the result is NONE.
                return ValueEnum.VAL_UNSPECIFIED;
            }
            else
            {
                return ValueEnum.VAL_UI_FINISHING_NONE;
            }
        }

        /**
         * @brief Handler for ui finishing feature changes
         * @param sender The sender of the change
         * @param e The arguments associated with the event
         */
        protected override void UIFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            /* This method processes multi feature finishing by clearing out finishing values for finishing features 
             * where we do not have ui representation.  In that case we disable the Core changed event handlers until
             * we are finish applying all the finishing selections, then reregister at the end.  */
            UnregisterCoreFeaturesForCurrentValueChanges();

            ValueEnum selectedGroupingValue = _uiFeatureManager.GetCurrentValue();

            using (new ObrefenExecutionContext(
                ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_FINISHING_HANDLER_UI_FEATURE_CHANGED, 
                "{0} for {1}", 
                selectedGroupingValue.ToString(),
                _uiFeatureManager != null ? _uiFeatureManager.GetFeature().DisplayString : ""))
            {
                switch (selectedGroupingValue)
                {
                    // VAL_UNSPECIFIED is only put in the menu when the unspecified feature is
                    // supported, which is what keeps _unspecifiedFeatureManager non-null here. The
                    // clear call only leaves it untouched, so it must be set ON afterwards.
                    case ValueEnum.VAL_UNSPECIFIED:
                        ClearAllFinishingFeaturesExceptFor(_unspecifiedFeatureManager);
                        _unspecifiedFeatureManager.SetCurrentValue(ValueEnum.VAL_FINISHING_UNSPECIFIED_ON);
                        break;

                    // Each single choice clears every other finishing feature but does not set the
                    // kept one, which keeps whatever value it currently holds.
                    case ValueEnum.VAL_UI_FINISHING_1_STAPLE:
                        ClearAllFinishingFeaturesExceptFor(_1StapleFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_2_STAPLES:
                        ClearAllFinishingFeaturesExceptFor(_2StapleFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_4_STAPLES:
                        ClearAllFinishingFeaturesExceptFor(_4StapleFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH:
                        ClearAllFinishingFeaturesExceptFor(_2PunchFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH:
                        ClearAllFinishingFeaturesExceptFor(_3PunchFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH:
                        ClearAllFinishingFeaturesExceptFor(_4PunchFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_NONE:
                        // Passing null keeps nothing, so every finishing feature is cleared and
                        // unspecified finishing is set OFF.
                        ClearAllFinishingFeaturesExceptFor(null);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_FOLD:
                        ClearAllFinishingFeaturesExceptFor(_foldFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_COIL_PUNCH:
                        ClearAllFinishingFeaturesExceptFor(_coilPunchFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_CENTER_STAPLE:
                        ClearAllFinishingFeaturesExceptFor(_centerStapleFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_MULTIPLE:
                        // For MULTIPLE, staples, punches and folds are left as they are, and only
                        // the features that cannot be combined are cleared.
                        ProcessMultiFinishingSelection();
                        break;

                    case ValueEnum.VAL_UI_FINISHING_PERFECT_BINDING:
                        ClearAllFinishingFeaturesExceptFor(_perfectBindingFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_PAD_PRINTING:
                        ClearAllFinishingFeaturesExceptFor(_padPrintingFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_DFA:
                        ClearAllFinishingFeaturesExceptFor(_dfaFinishingFeatureManager);
                        break;

                    case ValueEnum.VAL_UI_FINISHING_BOOKLET:
                        ClearAllFinishingFeaturesExceptFor(_bookletFinishingFeatureManager);
                        break;

                    // Any other value leaves the core features unchanged.
                    default:
                        break;
                }
            }

            // reregister the Core feature event handlers after we're done applying the finishings per the UI selection
            RegisterCoreFeaturesForCurrentValueChanges();
        }

        /**
         * @brief Clears all the finishing features except the one in the provided featureManager
         * @param featureManager The finishing feature to not clear
         */
        protected override void ClearAllFinishingFeaturesExceptFor(IOptionFeatureManager featureManager)
        {
            using (new ObrefenExecutionContext(
                ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_FINISHING_HANDLER_CLEAR_ALL_FINISHING_EXCEPT, "{0}", featureManager != null ? featureManager.GetFeature().DisplayString : ""))
            {
                base.ClearAllFinishingFeaturesExceptFor(featureManager);

                // Unspecified finishing is turned OFF for every choice except VAL_UNSPECIFIED
                // itself, so selecting a specific finishing always leaves it OFF.
                if ((_unspecifiedFeatureManager != null) && (featureManager != _unspecifiedFeatureManager))
                {
                    _unspecifiedFeatureManager.SetCurrentValue(ValueEnum.VAL_FINISHING_UNSPECIFIED_OFF);
                }
            }
        }

        /**
         * @brief Returns the UI values associated with a particular finishing feature
         * @return ValueEnum associated with the provided finishing feature
         */
        protected ValueEnum GetUiValueForFinishingFeature(FeatureEnum eFeature)
        {
            switch (eFeature)
            {
                case FeatureEnum.FEAT_FINISHING_1_STAPLE:
                    return ValueEnum.VAL_UI_FINISHING_1_STAPLE;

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

                case FeatureEnum.FEAT_FINISHING_COIL_PUNCH:
                    return ValueEnum.VAL_UI_FINISHING_COIL_PUNCH;

                case FeatureEnum.FEAT_FINISHING_FOLD:
                    return ValueEnum.VAL_UI_FINISHING_FOLD;

                case FeatureEnum.FEAT_FINISHING_BOOKLET:
                    return ValueEnum.VAL_UI_FINISHING_BOOKLET;

                case FeatureEnum.FEAT_FINISHING_UNSPECIFIED:
                    return ValueEnum.VAL_UNSPECIFIED;

                case FeatureEnum.FEAT_PERFECT_BIND_REF_EDGE:
                    return ValueEnum.VAL_UI_FINISHING_PERFECT_BINDING;

                case FeatureEnum.FEAT_FINISHINGS_CUSTOM:
                    return ValueEnum.VAL_UI_FINISHING_DFA;

                case FeatureEnum.FEAT_PAD_CREATION_TOGGLE:
                    return ValueEnum.VAL_UI_FINISHING_PAD_PRINTING;

                // VAL_UNSPECIFIED doubles as "no menu value", and InitializeFeatureManager adds
                // nothing to the menu for it. FEAT_FINISHING_UNSPECIFIED also maps here, which is
                // why its menu value is added separately in IntegrateSourceData.
                default:
                    return ValueEnum.VAL_UNSPECIFIED;
            }
        }

        /**
         * @brief Returns whether the Z fold feature supports the z fold halfsheet values
         */
        protected bool IsZFoldHalfsheetUnrestricted()
        {
            if (_foldFeatureManager == null)
            {
                return false;
            }

            // A restricted fold feature rules out half-sheet Z folds even if individual fold
            // values are unrestricted.
            if (_foldFeatureManager.IsRestricted())
            {
                return false;
            }

            // Returns true as soon as one of the four half-sheet Z fold values is unrestricted.
            foreach (OptionWithStateCS optionState in _foldFeatureManager.GetOptionsWithState())
            {
                if (IsZFoldHalfsheetValue(optionState.Value) && !optionState.IsRestricted)
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsZFoldHalfsheetValue(ValueEnum value)
        {
            switch (value)
            {
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB:
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB:
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB:
                    return true;
                    
                default:
                    return false;
            }
        }

        /**
         * @brief Applies the restriction state of the provided finishing feature's mapped ui feature value 
         * to the ui state value overrides of said mapped ui feature
         * @param featureMgr FeatureManager associated with the finishing feature
         * @return Boolean indicating whether the feature is restricted.
         */
        protected bool UpdateUiStateForFeature(IOptionFeatureManager featureManager)
        {
            if (featureManager != null)
            {
                ValueEnum uiValue = GetUiValueForFinishingFeature(featureManager.GetFeature().GetLeafFeatureEnum());

                // A feature is greyed out when it is restricted as a whole or when every value
                // other than its unspecified one is restricted, since then only "off" could be
                // picked.
                bool restricted = false;
                if (featureManager.IsRestricted())
                {
                    restricted = true;
                }
                else
                {
                    restricted = AreAllNonUnspecifiedValuesRestricted(featureManager);
                }

                OptionWithStateCS tempOptionWithState = new OptionWithStateCS(uiValue);
                tempOptionWithState.IsRestricted = restricted;

                // Adds exactly one override per non-null manager. UpdateUiStates starts each pass
                // from an empty list, so entries do not pile up.
                _uiFeatureOptionsWithState.Add(tempOptionWithState);

                return restricted;
            }

            // Return true if the featureMgr is null for the purpose of evaluating extended multi support
            return true;
        }

        /**
         * @brief Determines if finishing features in current device configuration should be 
         * treated as multi due to extended multi support, and applies the finishings accordingly.
         */
        protected override void ProcessMultiFinishingSelection()
        {
            using (new ObrefenExecutionContext(
                ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_FINISHING_HANDLER_PROCESS_SELECTION_CHANGE,
                "{0}",
                _perfectBindingFeatureManager != null ? _perfectBindingFeatureManager.GetFeature().DisplayString : ""))
            {
                base.ProcessMultiFinishingSelection();

                // Perfect binding, pad printing and custom finishing cannot take part in a
                // multiple selection, so each is reset to its cleared value. The value is written
                // only when it differs from that cleared value.
                if (_perfectBindingFeatureManager != null &&
                    _perfectBindingFeatureManager.GetCurrentValue() != GetUnspecifiedValueForFeature(_perfectBindingFeatureManager))
                {
                    _perfectBindingFeatureManager.SetCurrentValue(GetUnspecifiedValueForFeature(_perfectBindingFeatureManager));
                }

                if (_padPrintingFeatureManager != null &&
                    _padPrintingFeatureManager.GetCurrentValue() != GetUnspecifiedValueForFeature(_padPrintingFeatureManager))
                {
                    _padPrintingFeatureManager.SetCurrentValue(GetUnspecifiedValueForFeature(_padPrintingFeatureManager));
                }

                if (_dfaFinishingFeatureManager != null &&
                    _dfaFinishingFeatureManager.GetCurrentValue() != GetUnspecifiedValueForFeature(_dfaFinishingFeatureManager))
                {
                    _dfaFinishingFeatureManager.SetCurrentValue(GetUnspecifiedValueForFeature(_dfaFinishingFeatureManager));
                }
            }
        }

        /**
         * Gets default unsepcified value for provided feature. These value are used to clean finishing features apply
         * unspecified value in case of new selection. Only Pad printing feature expect unspecified value in case of new selection
         * rather than no_finishing. This feature is not under collection of finishing. Default finishing value is NO_FINISHING.
         */
        protected override ValueEnum GetUnspecifiedValueForFeature(IOptionFeatureManager featureManager)
        {
            // Pad printing is cleared to OFF. GetUiFeatureValueFromCoreFeatures depends on this by
            // treating only ON as selected.
            if (featureManager == _padPrintingFeatureManager)
            {
                return ValueEnum.VAL_PAD_CREATION_OFF;
            }
            else
            {
                return base.GetUnspecifiedValueForFeature(featureManager);
            }
        }

        /**
         * @brief Updates the override states on the Ui values based on the current states of the Core feature values.
         */
        protected override void UpdateUiStates()
        {
            using (ObrefenExecutionContext eContext = new ObrefenExecutionContext(
                ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_UPDATE_STATE_VALUES))
            {
                // A fresh list on each call, so overrides from an earlier restriction state do not
                // remain.
                _uiFeatureOptionsWithState = new List<OptionWithStateCS>();

                int numberOfRestrictedMultiFeaturesRemaining = 0;

                // check restrictions for staple features; we can only have 1 unrestricted staple, but any number can be
                // restricted
                bool isAnyStapleUsable = false;
                // The ternary form calls UpdateUiStateForFeature for every staple even after one
                // is found usable, so each staple option gets its override entry. Rewriting it
                // with || would short-circuit and drop entries.
                isAnyStapleUsable = !UpdateUiStateForFeature(_1StapleFeatureManager) ? true : isAnyStapleUsable;
                isAnyStapleUsable = !UpdateUiStateForFeature(_2StapleFeatureManager) ? true : isAnyStapleUsable;
                isAnyStapleUsable = !UpdateUiStateForFeature(_4StapleFeatureManager) ? true : isAnyStapleUsable;
                isAnyStapleUsable = !UpdateUiStateForFeature(_centerStapleFeatureManager) ? true : isAnyStapleUsable;

                // isAnyStapleUsable is true when at least one staple feature is usable. The whole staple
                // group then counts once toward Multiple, however many staples are usable.
                if(isAnyStapleUsable)
                {
                    numberOfRestrictedMultiFeaturesRemaining++;
                }

                // check restrictions for punch features; we can only have 1 unrestricted punch, but any number can be
                // restricted
                bool isAnyPunchUsable = false;
                isAnyPunchUsable = !UpdateUiStateForFeature(_2PunchFeatureManager) ? true : isAnyPunchUsable;
                isAnyPunchUsable = !UpdateUiStateForFeature(_3PunchFeatureManager) ? true : isAnyPunchUsable;
                isAnyPunchUsable = !UpdateUiStateForFeature(_4PunchFeatureManager) ? true : isAnyPunchUsable;

                if (isAnyPunchUsable)
                {
                    numberOfRestrictedMultiFeaturesRemaining++;
                }

                // An ordinary fold gets its own override but does not count toward Multiple; only
                // an unrestricted half-sheet Z fold does.
                UpdateUiStateForFeature(_foldFeatureManager);

                //In a device where z fold half sheets are supported, if those folding values are truly unrestricted,
                //increment number of restricted multi features remaining
                if (IsZFoldHalfsheetUnrestricted())
                {
                    numberOfRestrictedMultiFeaturesRemaining++;
                }

                UpdateUiStateForFeature(_coilPunchFeatureManager);
                UpdateUiStateForFeature(_unspecifiedFeatureManager);
                UpdateUiStateForFeature(_perfectBindingFeatureManager);
                UpdateUiStateForFeature(_padPrintingFeatureManager);

                // before we add the Multiple option, check if it is available on the device. The device will likely
                // not have it if extended multi support is enabled
                if (_uiFeatureManager.IsValueSupported(ValueEnum.VAL_UI_FINISHING_MULTIPLE))
                {
                    // check the number of multi features
                    OptionWithStateCS tempOptionWithState = new OptionWithStateCS(ValueEnum.VAL_UI_FINISHING_MULTIPLE);
                    // Multiple needs at least two usable groups out of staples, punches and
                    // half-sheet Z fold. For example, a usable staple with all punches restricted
                    // and no half-sheet Z fold counts 1, so Multiple is greyed out. A usable
                    // staple plus a usable 2-hole punch counts 2, so it stays available.
                    tempOptionWithState.IsRestricted = numberOfRestrictedMultiFeaturesRemaining < 2;

                    _uiFeatureOptionsWithState.Add(tempOptionWithState);
                }

                // Add the Booklet Option
                // Booklet can be restricted based on the FEAT_BOOKLET and FEAT_FINISHING_BOOKLET restrictions
                if (_uiFeatureManager.IsValueSupported(ValueEnum.VAL_UI_FINISHING_BOOKLET))
                {
                    OptionWithStateCS tempOptionWithState = new OptionWithStateCS(ValueEnum.VAL_UI_FINISHING_BOOKLET);
                    
                    // Booklet is greyed out only when both are restricted: every non-unspecified
                    // value of booklet finishing, and the booklet feature itself. Either one being
                    // open keeps Booklet available.
                    tempOptionWithState.IsRestricted = (
                        AreAllNonUnspecifiedValuesRestricted(_bookletFinishingFeatureManager) &&
                        (_bookletFeatureManager == null || _bookletFeatureManager.IsRestricted()));
                                              
                    _uiFeatureOptionsWithState.Add(tempOptionWithState);
                }

                // All overrides are pushed in one call, after the list is complete.
                _uiFeatureManager.SetValueStateOverrides(_uiFeatureOptionsWithState);
            }
        }

        /**
         * @brief Gets a featuremanager for a particular finishing feature
         * @param featureEnum Feature for which to get a featuremanager.
         * @param values List of UI values
         * @return Featuremanager for the finishing feature if supported, null otherwise.
         */
        private IOptionFeatureManager InitializeFeatureManager(FeatureEnum featureEnum, List<ValueEnum> values)
        {
            FeatureIdentifierClr featureName;

            // Perfect binding is within CollectionBindingEdge and is unique, so it needs special processing.

            if (featureEnum == FeatureEnum.FEAT_PERFECT_BIND_REF_EDGE)
            {
                featureName = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHINGS_COLLECTION, FeatureEnum.FEAT_PERFECT_BINDER_COL, featureEnum);
            }
            // DFA Finishing is unique, so it also needs special processing.
            else if (featureEnum == FeatureEnum.FEAT_FINISHINGS_CUSTOM)
            {
                featureName = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHINGS_COLLECTION, featureEnum);
            }
            // Use all other features to construct the feature name.
            else
            {
                featureName = new FeatureIdentifierClr(featureEnum);
            }

            // Create the featuremanager. If it is supported, set it up for event handling, and add it
            // to the list of supported managers. Also update the list of values to add in the data
            // integrator. If no value was pushed into the list of values, then the manager will
            // not be returned as supported.
            IOptionFeatureManager returnFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureName);

            // We need to verify that the feature is supported as while the manager itself be non-null, the
            // device may not support the feature and in that case we don't want to return it.
            if (returnFeatureManager != null && IsFeatureSupported(returnFeatureManager))
            {
                AddStateChangeEventHandlers(returnFeatureManager);
                _dataModelFeatureManagerList.Add(returnFeatureManager);

                ValueEnum uiValue = GetUiValueForFinishingFeature(featureEnum);
                // A supported feature with no menu value is still managed and returned; it is just
                // not listed.
                if (uiValue != ValueEnum.VAL_UNSPECIFIED)
                {
                    values.Add(uiValue);
                }

                return returnFeatureManager;
            }

            // Unsupported features get no handlers and are returned as null, which is what the
            // null checks elsewhere test.
            return null;
        }

        /**
         * @brief Registers the event handlers for the core features' current value changed events
         */
        protected override void RegisterCoreFeaturesForCurrentValueChanges()
        {
            base.RegisterCoreFeaturesForCurrentValueChanges();

            if (_unspecifiedFeatureManager != null)
            {
                // The unspecified manager is hooked to the same core handler, so changes to it
                // also refresh the menu value.
                _unspecifiedFeatureManager.CurrentValueChanged += _coreFeatureCurrentValueChangedEventHandler;
            }
        }

        /**
         * @brief Unregisters the event handlers for the core features' current value changed events
         */
        protected override void UnregisterCoreFeaturesForCurrentValueChanges()
        {
            base.UnregisterCoreFeaturesForCurrentValueChanges();

            if (_unspecifiedFeatureManager != null)
            {
                // Must mirror the subscription exactly. Subscribing a C# event handler twice makes
                // it run twice per change.
                _unspecifiedFeatureManager.CurrentValueChanged -= _coreFeatureCurrentValueChangedEventHandler;
            }
        }

        /**
         * @brief Integrates this feature into the created UI
         * @param sourceDataIntegrator The data integrator
         * @param featureManagerProvider Provider for the feature managers
         * @return True if successful, false otherwise.
         */
        virtual public bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            bool featureSupported = false;
            bool staplesSupported = false;
            bool punchSupported = false;
            int numMultiFinishingOperations = 0;

            List<ValueEnum> values = new List<ValueEnum>();

            // This needs to be done here and before we build values for the composite 'Multiple' value by design.
            _1StapleFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_1_STAPLE, values);
            if (_1StapleFeatureManager != null)
            {
                staplesSupported = true;
                featureSupported = true;
            }

            _2StapleFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_2_STAPLES, values);
            if (_2StapleFeatureManager != null)
            {
                staplesSupported = true;
                featureSupported = true;
            }

            _4StapleFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_4_STAPLES, values);
            if (_4StapleFeatureManager != null)
            {
                staplesSupported = true;
                featureSupported = true;
            }

            _centerStapleFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_CENTER_STAPLE, values);
            if (_centerStapleFeatureManager != null)
            {
                staplesSupported = true;
                featureSupported = true;
            }

            _2PunchFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_2_HOLE_PUNCH, values);
            if (_2PunchFeatureManager != null)
            {
                punchSupported = true;
                featureSupported = true;
            }

            _3PunchFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_3_HOLE_PUNCH, values);
            if (_3PunchFeatureManager != null)
            {
                punchSupported = true;
                featureSupported = true;
            }

            _4PunchFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_4_HOLE_PUNCH, values);
            if (_4PunchFeatureManager != null)
            {
                punchSupported = true;
                featureSupported = true;
            }

            _coilPunchFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_COIL_PUNCH, values);
            if (_coilPunchFeatureManager != null)
            {
                featureSupported = true;
            }

            _foldFeatureManager = InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_FOLD, values);
            bool foldHalfsheetValuesSupported = false;

            if (_foldFeatureManager != null)
            {
                featureSupported = true;

                //Check to see if fold values contains Z fold half sheet values
                List<ValueEnum> foldValues = _foldFeatureManager.GetCapabilities();
                // Only the capabilities are checked here, not the restriction state; restrictions
                // are evaluated later in UpdateUiStates.
                foreach (ValueEnum foldValueEnum in foldValues)
                {
                    switch (foldValueEnum)
                    {
                        case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB:
                        case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                        case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB:
                        case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB:
                            foldHalfsheetValuesSupported = true;
                            break;
                    }
                }
            }

            if (_manageBookletFinishing)
            {
                // Booklet finishing is only managed when _manageBookletFinishing is set; otherwise
                // neither booklet manager is assigned here.
                _bookletFinishingFeatureManager =  InitializeFeatureManager(FeatureEnum.FEAT_FINISHING_BOOKLET, values);

                if (_bookletFinishingFeatureManager != null)
                {
                    featureSupported = true;
                    _bookletFeatureManager = _uiServices.GetFeatureManagerProvider()
                                                        .GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_BOOKLET));
                    if (_bookletFeatureManager != null && IsFeatureSupported(_bookletFeatureManager))
                    {
                        // We won't include the booklet feature in the values list (hence we don't use the 
                        // InitializeFeatureManager method), because it's value is set independent of the other 
                        // finishing features - unlike the booklet finishing manager.
                        AddStateChangeEventHandlers(_bookletFeatureManager);
                    }
                }
            }

            // With no finishing feature supported, nothing has been hooked up and the UI feature
            // is never added.
            if (!featureSupported)
            {
                return false;
            }

            // Now add the composite UI 'None' value.
            values.Add(ValueEnum.VAL_UI_FINISHING_NONE);

            // Add the composite UI 'Unspecified' value if the core unspecified feature is supported.
            bool includeInvokingValue = true;
            _unspecifiedFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_UNSPECIFIED));

            if (this._unspecifiedFeatureManager != null)
            {
                if (_unspecifiedFeatureManager.IsSupported())
                {
                    // We need to push arg5 as false, otherwise the mechanism used to push ->
                    // pull non-invoking values will corrupt the data and we will not see the handler
                    // in the UI xml.
                    includeInvokingValue = false;
                    AddStateChangeEventHandlers(_unspecifiedFeatureManager);

                    values.Add(ValueEnum.VAL_UNSPECIFIED);
                }
                else
                {
                    // Cleared to null so that every later null check treats an unsupported
                    // unspecified feature as absent.
                    _unspecifiedFeatureManager = null;
                }
            }

            // Ok. We are going to now determine whether to include the composite UI 'Multiple' value. We could
            // do this on a feature by feature basis (eg. one for stapling features, one for punch features),
            // but this is a more general approach that works well for now...
            if (staplesSupported)
            {
                numMultiFinishingOperations++;
            }

            if (punchSupported)
            {
                numMultiFinishingOperations++;
            }

            if (foldHalfsheetValuesSupported)
            {
                numMultiFinishingOperations++;
            }

            // For example, staples and a 2-hole punch supported gives 2, so Multiple is offered.
            // Staples with only a coil punch and an ordinary fold gives 1, so it is not offered.
            if (numMultiFinishingOperations > 1)
            {
                values.Add(ValueEnum.VAL_UI_FINISHING_MULTIPLE);
            }

            FeatureIdentifierClr uiFeature = new FeatureIdentifierClr(FeatureEnum.FEAT_UI_ADVANCED_FINISHING);

            // Computed only from the core managers, which are all initialized above.
            // _uiFeatureManager is not assigned yet and is not needed for this.
            ValueEnum uiFeatureValue = GetUiFeatureValueFromCoreFeatures();

            sourceDataIntegrator.AddOptionFeatureAsSupported(uiFeature,
                                                             values,
                                                             ValueEnum.VAL_UI_FINISHING_NONE,
                                                             uiFeatureValue,
                                                             includeInvokingValue,
                                                             true);
                                                      
            // Get the UI feature manager and add event handlers for both the UI and Core current value
            // changed events.
            _uiFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(uiFeature);
            // Assigned before registering, because subscribing while the field is still null would
            // add no handler.
            _coreFeatureCurrentValueChangedEventHandler = CoreFeature_CurrentValueChanged;
            RegisterCoreFeaturesForCurrentValueChanges();

            _uiFeatureChangedEventHandler = UIFeature_CurrentValueChanged;
            _uiFeatureManager.CurrentValueChanged += _uiFeatureChangedEventHandler;
                                                          
            // Now that we are integrated, we will now update the UI states...
            UpdateUiStates();

            return true;
        }
    }
}
