/*
 * Merges several core finishing features into one UI-level basic finishing option and keeps the
 * two in step. The core features are staple, hole punch, coil punch, fold and, optionally,
 * booklet. IntegrateSourceData runs first. It finds each core feature manager and keeps only the
 * supported ones. It then builds the UI option list and registers FEAT_UI_BASIC_FINISHING with a
 * current value derived from the core values. Last, it wires the change handlers and computes
 * option states. When the UI value changes, UIFeature_CurrentValueChanged clears the competing
 * core features and writes the mapped core value, with core change notifications switched off
 * around those writes. GetUiFeatureValueFromCoreFeatures and UpdateUiStates rebuild the UI value
 * and the per-option restrictions from the core managers.
 */
using System;
using System.Collections.Generic;
using ObbeNo;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.ViewModel.Handlers
{
    /// <summary>
    /// Subclasses supply the fold-specific UI values through AddSupportedBasicFoldingValues;
    /// everything else about mapping staple, punch, coil punch and booklet lives here.
    /// </summary>
    public abstract class BasicFinishingHandlerBase : FinishingHandlerBase, IUIHandler
    {
        /// <summary>
        /// Set in IntegrateSourceData and reset to null when the device does not support stapling,
        /// so null means "no staple feature" everywhere below.
        /// </summary>
        protected IOptionFeatureManager _stapleFeatureManager;
        /// <summary>
        /// Same rule as the staple manager: null unless the hole punch feature was found and
        /// reported as supported.
        /// </summary>
        protected IOptionFeatureManager _punchFeatureManager;

        public BasicFinishingHandlerBase(IUIServices uiServices)
            : base(uiServices)
        {
        }

        /// <summary>
        /// Below implementation will be overidden Derived classes to Add Coil Punch if supported
        /// </summary>
        /// <returns></returns>
        protected override ValueEnum GetUiFeatureValueFromCoreFeatures()
        {
            // A missing manager reads as VAL_UNSPECIFIED, so an unsupported feature is treated
            // exactly like a feature with nothing selected.
            ValueEnum coreStapleValue = _stapleFeatureManager == null ? ValueEnum.VAL_UNSPECIFIED : _stapleFeatureManager.GetCurrentValue();
            ValueEnum corePunchValue = _punchFeatureManager == null ? ValueEnum.VAL_UNSPECIFIED : _punchFeatureManager.GetCurrentValue();
            ValueEnum coreCoilPunchValue = _coilPunchFeatureManager == null ? ValueEnum.VAL_UNSPECIFIED : _coilPunchFeatureManager.GetCurrentValue();
            ValueEnum coreFoldingValue = _foldFeatureManager == null ? ValueEnum.VAL_UNSPECIFIED : _foldFeatureManager.GetCurrentValue();
            ValueEnum coreBookletValue = _bookletFinishingFeatureManager == null ? ValueEnum.VAL_UNSPECIFIED : _bookletFinishingFeatureManager.GetCurrentValue();
            ValueEnum coreBookletFeatureValue = _bookletFeatureManager == null ? ValueEnum.VAL_UNSPECIFIED : _bookletFeatureManager.GetCurrentValue();

            // Checks run in fixed priority: staple, punch, coil punch, fold, booklet, then none.
            // For example, staple = 2 staples with punch = 3 holes gives
            // VAL_UI_FINISHING_MULTIPLE, while 2 staples alone gives VAL_UI_FINISHING_2_STAPLES.
            if (coreStapleValue != ValueEnum.VAL_UNSPECIFIED)
            {
                if (corePunchValue != ValueEnum.VAL_UNSPECIFIED || coreFoldingValue != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                
                // A staple value not named in these cases does not return here; control falls
                // through to the punch, coil punch and fold checks below.
                switch (coreStapleValue)
                {
                    case ValueEnum.VAL_FINISHING_1_STAPLE: return ValueEnum.VAL_UI_FINISHING_1_STAPLE;
                    case ValueEnum.VAL_FINISHING_2_STAPLES: return ValueEnum.VAL_UI_FINISHING_2_STAPLES;
                    case ValueEnum.VAL_FINISHING_4_STAPLES: return ValueEnum.VAL_UI_FINISHING_4_STAPLES;
                    case ValueEnum.VAL_FINISHING_MULTI_STAPLES: return ValueEnum.VAL_UI_FINISHING_MULTI_STAPLES;
                    default: break; //MULTIPLE
                }
            }
            // Punch is only reached when staple is unspecified or unmapped; punch combined with
            // any fold value is reported as multiple finishing.
            if (corePunchValue != ValueEnum.VAL_UNSPECIFIED)
            {
                if (coreFoldingValue != ValueEnum.VAL_UNSPECIFIED)
                {
                    return ValueEnum.VAL_UI_FINISHING_MULTIPLE;
                }
                
                switch (corePunchValue)
                {
                    case ValueEnum.VAL_FINISHING_2_HOLE_PUNCH: return ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH;
                    case ValueEnum.VAL_FINISHING_3_HOLE_PUNCH: return ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH;
                    case ValueEnum.VAL_FINISHING_4_HOLE_PUNCH: return ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH;
                    case ValueEnum.VAL_FINISHING_HOLE_PUNCH_ON: return ValueEnum.VAL_UI_FINISHING_HOLE_PUNCH_ON;
                    default: break; //MULTIPLE
                }
            }
            // Coil punch is never checked for combination with other features, so it wins over
            // fold and booklet whenever it has any value.
            if (coreCoilPunchValue != ValueEnum.VAL_UNSPECIFIED)
            {
                return ValueEnum.VAL_UI_FINISHING_COIL_PUNCH;
            }

            if (coreFoldingValue != ValueEnum.VAL_UNSPECIFIED)
            {
                // GetUiFoldingValue turns the core fold value into the UI fold option.
                return GetUiFoldingValue(coreFoldingValue);
            }

            // Booklet is shown if the finishing booklet feature has any value, or if the separate
            // booklet feature is switched on, even when the finishing booklet value is
            // unspecified.
            if (coreBookletValue != ValueEnum.VAL_UNSPECIFIED || coreBookletFeatureValue == ValueEnum.VAL_BOOKLET_ON)
            {
                return ValueEnum.VAL_UI_FINISHING_BOOKLET;
            }

            return ValueEnum.VAL_UI_FINISHING_NONE;
        }

        /// <summary>
        /// IntegrateSourceData calls this only when the fold manager is non-null; implementations
        /// append their fold UI values to the shared option list.
        /// </summary>
        protected abstract void AddSupportedBasicFoldingValues(List<ValueEnum> values);

        /// <summary>
        /// Converts a core finishing value into its UI option. VAL_UNSPECIFIED maps to itself,
        /// which callers use as the signal to skip an entry. Any other unlisted value asserts in
        /// debug builds and throws ArgumentException. A new core capability must therefore be added
        /// here, or IntegrateSourceData and UpdateUiStateForFeature will throw while walking
        /// capabilities.
        /// </summary>
        protected ValueEnum GetUiValueForCoreValue(ValueEnum coreValue)
        {
            switch (coreValue)
            {
                case ValueEnum.VAL_UNSPECIFIED:
                    return ValueEnum.VAL_UNSPECIFIED;
                case ValueEnum.VAL_FINISHING_1_STAPLE:
                    return ValueEnum.VAL_UI_FINISHING_1_STAPLE;
                case ValueEnum.VAL_FINISHING_2_STAPLES:
                    return ValueEnum.VAL_UI_FINISHING_2_STAPLES;
                case ValueEnum.VAL_FINISHING_4_STAPLES:
                    return ValueEnum.VAL_UI_FINISHING_4_STAPLES;
                case ValueEnum.VAL_FINISHING_MULTI_STAPLES:
                    return ValueEnum.VAL_UI_FINISHING_MULTI_STAPLES;
                case ValueEnum.VAL_FINISHING_2_HOLE_PUNCH:
                    return ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH;
                case ValueEnum.VAL_FINISHING_3_HOLE_PUNCH:
                    return ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH;
                case ValueEnum.VAL_FINISHING_4_HOLE_PUNCH:
                    return ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH;
                case ValueEnum.VAL_FINISHING_HOLE_PUNCH_ON:
                    return ValueEnum.VAL_UI_FINISHING_HOLE_PUNCH_ON;
                case ValueEnum.VAL_FINISHING_COIL_PUNCH_ON:
                    return ValueEnum.VAL_UI_FINISHING_COIL_PUNCH;

                #region BiFold
                // Only C fold PI, Z fold PI and multi bi-fold PO become generic UI fold options.
                // The other fold values are returned unchanged as core values, so they reach the
                // UI only if the UI feature lists them.
                case ValueEnum.VAL_FINISHING_C_FOLD_PI:
                    return ValueEnum.VAL_UI_FINISHING_C_FOLD;

                case ValueEnum.VAL_FINISHING_C_FOLD_PO:
                    return ValueEnum.VAL_FINISHING_C_FOLD_PO;

                case ValueEnum.VAL_FINISHING_Z_FOLD_PI:
                    return ValueEnum.VAL_UI_FINISHING_Z_FOLD;

                case ValueEnum.VAL_FINISHING_Z_FOLD_PO:
                    return ValueEnum.VAL_FINISHING_Z_FOLD_PO;

                case ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PO:
                    return ValueEnum.VAL_UI_FINISHING_BI_FOLD;

                case ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PI:
                    return ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PI;

                case ValueEnum.VAL_FINISHING_BI_FOLD_PI:
                    return ValueEnum.VAL_FINISHING_BI_FOLD_PI;

                case ValueEnum.VAL_FINISHING_BI_FOLD_PO:
                    return ValueEnum.VAL_FINISHING_BI_FOLD_PO;
                #endregion BiFold
                #region Half Sheet
                // Half-sheet Z fold values pass through unchanged. GetValueForUiValue has no case
                // for them, so they cannot be written back through that method.
                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB:
                    return ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB;

                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                    return ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB;

                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB:
                    return ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB;

                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB:
                    return ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB;
                    #endregion
                default:
                    ObrefenDebug.Assert(false, "Unhandled ValueEnum in GetUIValueForCoreValue, throwing System.ArgumentException: " + coreValue);
                    throw new ArgumentException("Unexpected value for coreValue: " + coreValue);
            }
        }

        /// <summary>
        /// Inverse of GetUiValueForCoreValue, limited to UI options that stand for exactly one core
        /// value. The three generic fold options round-trip, for example UI C fold to C_FOLD_PI and
        /// back to UI C fold. NONE, MULTIPLE, FOLD, BOOKLET and the pass-through fold values all
        /// throw here.
        /// </summary>
        protected ValueEnum GetValueForUiValue(ValueEnum uiValue)
        {
            switch (uiValue)
            {
                case ValueEnum.VAL_UNSPECIFIED:
                    return ValueEnum.VAL_UNSPECIFIED;
                case ValueEnum.VAL_UI_FINISHING_1_STAPLE:
                    return ValueEnum.VAL_FINISHING_1_STAPLE;
                case ValueEnum.VAL_UI_FINISHING_2_STAPLES:
                    return ValueEnum.VAL_FINISHING_2_STAPLES;
                case ValueEnum.VAL_UI_FINISHING_4_STAPLES:
                    return ValueEnum.VAL_FINISHING_4_STAPLES;
                case ValueEnum.VAL_UI_FINISHING_MULTI_STAPLES:
                    return ValueEnum.VAL_FINISHING_MULTI_STAPLES;
                case ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH:
                    return ValueEnum.VAL_FINISHING_2_HOLE_PUNCH;
                case ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH:
                    return ValueEnum.VAL_FINISHING_3_HOLE_PUNCH;
                case ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH:
                    return ValueEnum.VAL_FINISHING_4_HOLE_PUNCH;
                case ValueEnum.VAL_UI_FINISHING_HOLE_PUNCH_ON:
                    return ValueEnum.VAL_FINISHING_HOLE_PUNCH_ON;
                case ValueEnum.VAL_UI_FINISHING_COIL_PUNCH:
                    return ValueEnum.VAL_FINISHING_COIL_PUNCH_ON;
                case ValueEnum.VAL_UI_FINISHING_Z_FOLD:
                    return ValueEnum.VAL_FINISHING_Z_FOLD_PI;
                case ValueEnum.VAL_UI_FINISHING_C_FOLD:
                    return ValueEnum.VAL_FINISHING_C_FOLD_PI;
                case ValueEnum.VAL_UI_FINISHING_BI_FOLD:
                    return ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PO;
                default: throw new ArgumentException("Unexpected value for uiValue: " + uiValue);
            }
        }

        /// <summary>
        /// When the UI selected finishing option changes, update the corresponding core features.
        ///
        /// UI Option <---> Core Feature
        /// -------------------
        /// None <----> No Features
        /// #-Staples <----> Staple
        /// # Holes <----> Hole Punch
        /// Folding <----> Fold
        /// Multiple Finishings <----> (more than one of above)
        /// </summary>

        protected override void UIFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            // Core change handlers are detached while this method writes core values, so
            // CoreFeature_CurrentValueChanged does not react to these writes; they are reattached
            // at the end.
            UnregisterCoreFeaturesForCurrentValueChanges();

            ValueEnum currUiValue = _uiFeatureManager.GetCurrentValue();
            // The execution context scope wraps the whole update and records the new UI value
            // together with the UI feature's display string.
            using (new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_FINISHING_HANDLER_UI_FEATURE_CHANGED, "{0} for {1}", currUiValue.ToString(), _uiFeatureManager == null ? "" : _uiFeatureManager.GetFeature().DisplayString))
            {
                switch (currUiValue)
                {
                    // Passing null means no feature is excluded, so every finishing feature is
                    // cleared.
                    case ValueEnum.VAL_UI_FINISHING_NONE:
                        //clear all features supporting/currently selecting of these extents.
                        ClearAllFinishingFeaturesExceptFor(null);
                        break;
                    case ValueEnum.VAL_UI_FINISHING_1_STAPLE:
                    case ValueEnum.VAL_UI_FINISHING_2_STAPLES:
                    case ValueEnum.VAL_UI_FINISHING_4_STAPLES:
                    // The staple manager is excluded from clearing and then set to the mapped core
                    // value. For example, UI 2 staples becomes VAL_FINISHING_2_STAPLES, leaving
                    // stapling as the only active finishing.
                    case ValueEnum.VAL_UI_FINISHING_MULTI_STAPLES:
                        //clear all features except for the staple feature
                        ClearAllFinishingFeaturesExceptFor(_stapleFeatureManager);

                        //update feature after clear
                        _stapleFeatureManager.SetCurrentValue(GetValueForUiValue(currUiValue));
                        break;
                    case ValueEnum.VAL_UI_FINISHING_2_HOLE_PUNCH:
                    case ValueEnum.VAL_UI_FINISHING_3_HOLE_PUNCH:
                    case ValueEnum.VAL_UI_FINISHING_4_HOLE_PUNCH:
                    // Same pattern as stapling: keep only the punch feature, then write the mapped
                    // hole count. For example, UI 3 holes becomes VAL_FINISHING_3_HOLE_PUNCH.
                    case ValueEnum.VAL_UI_FINISHING_HOLE_PUNCH_ON:
                        //clear all features except for the punch feature
                        ClearAllFinishingFeaturesExceptFor(_punchFeatureManager);
                        //update feature after clear
                        _punchFeatureManager.SetCurrentValue(GetValueForUiValue(currUiValue));
                        break;
                    // The parent fold option only clears the other features; the fold value itself
                    // is left as it is here.
                    case ValueEnum.VAL_UI_FINISHING_FOLD: //BIDI: Fold with toggle button
                        //clear all features except for the fold feature
                        ClearAllFinishingFeaturesExceptFor(_foldFeatureManager);
                        //Current Value will change through Toggle Button
                        break;
                    // Coil punch has a single UI option, which always maps to
                    // VAL_FINISHING_COIL_PUNCH_ON.
                    case ValueEnum.VAL_UI_FINISHING_COIL_PUNCH:
                        //clear all features except for the coil punch feature
                        ClearAllFinishingFeaturesExceptFor(_coilPunchFeatureManager);

                        //update feature after clear
                        _coilPunchFeatureManager.SetCurrentValue(GetValueForUiValue(currUiValue));
                        break;
                    case ValueEnum.VAL_UI_FINISHING_C_FOLD:
                    case ValueEnum.VAL_UI_FINISHING_Z_FOLD:
                    // The generic fold options write the PI or multi-PO core value that
                    // GetValueForUiValue picks, for example UI Z fold becomes Z_FOLD_PI.
                    case ValueEnum.VAL_UI_FINISHING_BI_FOLD:
                        //clear all features except for the fold feature
                        ClearAllFinishingFeaturesExceptFor(_foldFeatureManager);

                        //update feature after clear
                        _foldFeatureManager.SetCurrentValue(GetValueForUiValue(currUiValue));
                        break;
                    case ValueEnum.VAL_UI_FINISHING_MULTIPLE:
                        //Process complex combinations as well as selecting default settings
                        //based upon what was last selected.
                        ProcessMultiFinishingSelection();
                        break;
                    case ValueEnum.VAL_UI_FINISHING_BOOKLET:
                        //clear all features except for the booklet finishing feature
                        ClearAllFinishingFeaturesExceptFor(_bookletFinishingFeatureManager);
                        break;

                    // Any other value, such as a pass-through fold value, leaves every core
                    // feature unchanged apart from the re-registration below.
                    default: break;
                }
            }
            RegisterCoreFeaturesForCurrentValueChanges();
        }

        /// <summary>
        /// Update UI states for restricted options in each core feature
        /// </summary>
        protected void UpdateUiStateForFeature(IOptionFeatureManager featureManager)
        {
            // Appends to the _uiFeatureOptionsWithState list, so UpdateUiStates must create that
            // list before calling this; a null manager adds nothing.
            if (featureManager != null)
            {
                // If the whole core feature is restricted, every capability is marked restricted.
                // Otherwise each option copies its own restriction flag from the core option
                // state.
                if (featureManager.IsRestricted())
                {
                    foreach (ValueEnum coreValue in featureManager.GetCapabilities())
                    {
                        // Core values that map to VAL_UNSPECIFIED, or to UI values the UI feature
                        // does not offer, are skipped. Unmapped core values make
                        // GetUiValueForCoreValue throw.
                        ValueEnum uiValue = GetUiValueForCoreValue(coreValue);
                        if (uiValue != ValueEnum.VAL_UNSPECIFIED && _uiFeatureManager.IsValueSupported(uiValue))
                        {
                            //Creating unnecessary new objs will increase page time; make sure you really have a problem before
                            //NOT reusing OptionsWithState objs.
                            var state = new OptionWithStateCS(uiValue);
                            state.IsRestricted = true; 
                            _uiFeatureOptionsWithState.Add(state);
                        }
                    }
                }
                else
                {
                    foreach (var stateFromCore in featureManager.GetOptionsWithState())
                    {
                        // Here the walk is over the core feature's option states rather than its
                        // raw capabilities, so the per-option restriction can be carried across.
                        ValueEnum uiValue = GetUiValueForCoreValue(stateFromCore.Value);
                        if (uiValue != ValueEnum.VAL_UNSPECIFIED && _uiFeatureManager.IsValueSupported(uiValue))
                        {
                            //Creating unnecessary new objs will increase page time; make sure you really have a problem before
                            //NOT reusing OptionsWithState objs.
                            var state = new OptionWithStateCS(uiValue);
                            state.IsRestricted = stateFromCore.IsRestricted;
                            _uiFeatureOptionsWithState.Add(state);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the UI states for each option value.
        /// 1) Some option values become grayed out when a different finishing category is selected.
        ///    - For example, selecting "2 Staples" makes "Fold" grayed out.  
        ///                   selecting "Fold" makes "2 Hole Punch" grayed out.
        ///    - An exception is when the user selects "Multiple Finishings".  
        ///      All individual options are active, so that the user can set the combination they need.
        ///
        /// 2) If user selects "Multiple Finishings", the currently selected extents are auto-selected 
        ///    in the core value changed handler.  Hence, there will be no gray out below.
        ///    However, if the user brings up the Finishing popup and is not satisfied with the autoselections,
        ///    the user is free to deselect all or any part of the current combination.
        ///    In other words, we should not do core state changes here.
        ///
        /// </summary>
        protected override void UpdateUiStates()
        {
            using (ObrefenExecutionContext ec = new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_UPDATE_STATE_VALUES))
            {
                // A fresh list on every call stops states from an earlier update from
                // accumulating. The order of the additions below is the order handed to
                // SetValueStateOverrides.
                _uiFeatureOptionsWithState = new List<OptionWithStateCS>();

                //always have the NONE option.  Needs to be first.
                _uiFeatureOptionsWithState.Add(new OptionWithStateCS(ValueEnum.VAL_UI_FINISHING_NONE, false));

                //get the staple options
                UpdateUiStateForFeature(_stapleFeatureManager);

                //get the punch options
                UpdateUiStateForFeature(_punchFeatureManager);

                 //get coil punch options
                UpdateUiStateForFeature(_coilPunchFeatureManager);

                //get the fold options
                UpdateUiStateForFeature(_foldFeatureManager);

                // The parent fold option's restriction comes from
                // AreAllNonUnspecifiedValuesRestricted on the fold manager, not from any single
                // fold value.
                if (_uiFeatureManager.IsValueSupported(ValueEnum.VAL_UI_FINISHING_FOLD)) //BIDI: Fold with toggle button
                {
                    //adding parent folding to UI State for Bi FOLD
                    var parentFolding = new OptionWithStateCS(ValueEnum.VAL_UI_FINISHING_FOLD);
                    // Whole-option flags like this one sit beside the per-value states already
                    // added from the fold manager by UpdateUiStateForFeature.
                    parentFolding.IsRestricted = AreAllNonUnspecifiedValuesRestricted(_foldFeatureManager);
                    _uiFeatureOptionsWithState.Add(parentFolding);
                }

                //the only state that can define an explicit state:  "Multiple Finishing"
                if (_uiFeatureManager.IsValueSupported(ValueEnum.VAL_UI_FINISHING_MULTIPLE))
                {
                    var multipleFinishingState = new OptionWithStateCS(ValueEnum.VAL_UI_FINISHING_MULTIPLE);
                    // Multiple finishing is restricted whenever fewer than two extents still offer
                    // a usable option; see IsMultipleFinishingRestricted.
                    multipleFinishingState.IsRestricted = IsMultipleFinishingRestricted();
                    _uiFeatureOptionsWithState.Add(multipleFinishingState);
                }

                //This must be the last option in case less than 1 of above options was supported,
                //then _uiFeatureOptionState will not have a single supported option 
                //and the above code (_uiFeatureManager.SetValueStateOverrides) will throw an exception.
                if (_uiFeatureManager.IsValueSupported(ValueEnum.VAL_UI_FINISHING_BOOKLET))
                {
                    var bookletOptionWithState = new OptionWithStateCS(ValueEnum.VAL_UI_FINISHING_BOOKLET);
                    // Booklet is restricted only when both checks hold; if either the finishing
                    // booklet values or the booklet feature is still open, the option stays
                    // available.
                    bookletOptionWithState.IsRestricted = AreAllNonUnspecifiedValuesRestricted(_bookletFinishingFeatureManager) && _bookletFeatureManager.IsRestricted();
                    _uiFeatureOptionsWithState.Add(bookletOptionWithState);
                }

                // The full list replaces the UI feature's value states in one call.
                _uiFeatureManager.SetValueStateOverrides(_uiFeatureOptionsWithState);
            }
        }
        /// <summary>
        /// Code written to make sure the Multi Feature MIXED value is displayed
        /// for only one extent.For eg:-
        /// form_72, "Two Complex Extent combination as well as 4-Hole should be
        /// grayed out for form72. However, option should only show one disabled-MIXED VALUE
        /// ,choice would appear gray as well."
        /// </summary>
        /// <returns></returns>
        protected bool IsMultipleFinishingRestricted()
        {
            // Despite its name, the counter goes up for each extent that still has an unrestricted
            // option: staple, punch, and fold with an open half-sheet Z fold.
            int countOfRestrictedExtents = 0;

            if (!AreAllNonUnspecifiedValuesRestricted(_stapleFeatureManager))
            {
                countOfRestrictedExtents++;
            }

            if (!AreAllNonUnspecifiedValuesRestricted(_punchFeatureManager))
            {
                countOfRestrictedExtents++;
            }

            // Fold counts only when the whole feature is unrestricted and at least one half-sheet
            // Z fold option is itself unrestricted; the loop stops at the first match, so fold
            // adds at most one.
            if (_foldFeatureManager != null && !_foldFeatureManager.IsRestricted())
            {
                List<OptionWithStateCS> optionsWithState = _foldFeatureManager.GetOptionsWithState();
                foreach (var foldOptionValues in optionsWithState)
                {
                    if ((foldOptionValues.Value == ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB && !foldOptionValues.IsRestricted) ||
                        (foldOptionValues.Value == ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB && !foldOptionValues.IsRestricted) ||
                        (foldOptionValues.Value == ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB && !foldOptionValues.IsRestricted) ||
                        (foldOptionValues.Value == ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB && !foldOptionValues.IsRestricted))
                    {
                        countOfRestrictedExtents++;
                        break;
                    }
                }
            }

            // With fewer than two open extents, no combination is possible. For example, staple
            // open, punch fully restricted and no half-sheet fold gives a count of 1, so the
            // method returns true. Staple and punch both open gives 2, so it returns false. Coil
            // punch and booklet never count.
            return countOfRestrictedExtents < 2;
        }

        /// <summary>
        /// Returns false and sets up nothing when no finishing feature is supported; in that case
        /// _uiFeatureManager is not assigned and no handlers are registered. Feature managers come
        /// from _uiServices rather than from the featureManagerProvider argument.
        /// </summary>
        public virtual bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            bool addedSupportedFinishingFeature = false;
            int addedSupportedExtentFinishingFeaturesCount = 0;
            FeatureIdentifierClr featureIdentifier;

            //staple
            featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_STAPLE);
            // Every lookup follows the same pattern. A supported manager is flagged, gets state
            // change handlers and joins _dataModelFeatureManagerList. An unsupported one is set to
            // null so the code below treats it as absent.
            _stapleFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);
            if (_stapleFeatureManager != null)
            {
                if (IsFeatureSupported(_stapleFeatureManager))
                {
                    addedSupportedFinishingFeature = true;
                    // Only staple, punch and half-sheet-capable fold raise the extent count that
                    // decides whether multiple finishing is offered; coil punch and booklet never
                    // do.
                    addedSupportedExtentFinishingFeaturesCount++;
                    AddStateChangeEventHandlers(_stapleFeatureManager);
                    _dataModelFeatureManagerList.Add(_stapleFeatureManager);
                }
                else
                {
                    _stapleFeatureManager = null;
                }
            }

            //punch
            featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_HOLE_PUNCH);
            _punchFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);
            if (_punchFeatureManager != null)
            {
                if (IsFeatureSupported(_punchFeatureManager))
                {
                    addedSupportedFinishingFeature = true;
                    addedSupportedExtentFinishingFeaturesCount++;
                    AddStateChangeEventHandlers(_punchFeatureManager);
                    _dataModelFeatureManagerList.Add(_punchFeatureManager);
                }
                else
                {
                    _punchFeatureManager = null;
                }
            }

            //Coil punch
            featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_COIL_PUNCH);
            _coilPunchFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);
            if (_coilPunchFeatureManager != null)
            {
                if (IsFeatureSupported(_coilPunchFeatureManager))
                {
                    // Coil punch marks that some finishing is supported but does not add to the
                    // extent count.
                    addedSupportedFinishingFeature = true;
                    AddStateChangeEventHandlers(_coilPunchFeatureManager);
                    _dataModelFeatureManagerList.Add(_coilPunchFeatureManager);
                }
                else
                {
                    _coilPunchFeatureManager = null;
                }
            }

            //fold
            featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_FOLD);
            _foldFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);
            if (_foldFeatureManager != null)
            {
                if (IsFeatureSupported(_foldFeatureManager))
                {
                    addedSupportedFinishingFeature = true;
                    bool isHalfSheetSupported = false;

                    List<ValueEnum> supportedValuesList = _foldFeatureManager.GetCapabilities();

                    // The break only leaves the switch, so the loop keeps scanning; the flag only
                    // ever goes from false to true, so the extra iterations do not change the
                    // result.
                    foreach (ValueEnum value in supportedValuesList)
                    {
                        switch (value)
                        {
                            case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB:
                            case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                            case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB:
                            case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB:
                                {
                                    isHalfSheetSupported = true;
                                    break;
                                }
                        }
                    }
                    // A fold feature without any half-sheet Z fold value is still registered
                    // below, but it does not count toward multiple finishing. This matches the
                    // half-sheet test in IsMultipleFinishingRestricted.
                    if (isHalfSheetSupported)
                    {
                        addedSupportedExtentFinishingFeaturesCount++;
                    }
                    _dataModelFeatureManagerList.Add(_foldFeatureManager);
                    AddStateChangeEventHandlers(_foldFeatureManager);
                }
                else
                {
                    _foldFeatureManager = null;
                }
            }

            //booklet
            #region Applicable for devices which have booklet feature under finishing.
            if (_manageBookletFinishing)
            {
                // The booklet lookup only runs when _manageBookletFinishing is set; otherwise both
                // booklet managers stay as they are.
                featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_BOOKLET);
                _bookletFinishingFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);

                if (_bookletFinishingFeatureManager != null)
                {
                    if (IsFeatureSupported(_bookletFinishingFeatureManager))
                    {
                        addedSupportedFinishingFeature = true;
                        AddStateChangeEventHandlers(_bookletFinishingFeatureManager);
                        _dataModelFeatureManagerList.Add(_bookletFinishingFeatureManager);
                        // The general booklet feature is fetched only alongside a supported
                        // finishing booklet feature and gets state handlers. It is not added to
                        // _dataModelFeatureManagerList, yet GetUiFeatureValueFromCoreFeatures and
                        // UpdateUiStates read it.
                        _bookletFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_BOOKLET));
                        AddStateChangeEventHandlers(_bookletFeatureManager);
                    }
                    else
                    {
                        _bookletFinishingFeatureManager = null;
                    }
                }
            }
            #endregion Applicable for devices which have booklet feature under finishing.
            // Reached when every lookup returned null or unsupported.
            if (!addedSupportedFinishingFeature)
            {
                //no features intersected from the panel features to the device features,
                //nothing to do.
                return false;
            }

            //create UI command features.
            ValueEnum currUiFeatureValue = GetUiFeatureValueFromCoreFeatures();
            List<ValueEnum> supportedBasicFinishingOptions = new List<ValueEnum>();
            supportedBasicFinishingOptions.Add(ValueEnum.VAL_UI_FINISHING_NONE);
            // Multiple finishing is offered only with at least two extents. For example, staple
            // plus punch gives 2, so MULTIPLE is added. Staple plus coil punch gives 1, so it is
            // not.
            if (addedSupportedExtentFinishingFeaturesCount > 1)
            {
                supportedBasicFinishingOptions.Add(ValueEnum.VAL_UI_FINISHING_MULTIPLE);
            }

            //staple,add combinations from core to UI.
            if (_stapleFeatureManager != null)
            {
                List<ValueEnum> stapleCombinations = _stapleFeatureManager.GetCapabilities();
                foreach (ValueEnum combination in stapleCombinations)
                {
                    // VAL_UNSPECIFIED is not a selectable option and is skipped. Every other
                    // capability must have a mapping in GetUiValueForCoreValue, or this call
                    // throws.
                    if (combination != ValueEnum.VAL_UNSPECIFIED)
                    {
                        supportedBasicFinishingOptions.Add(GetUiValueForCoreValue(combination));
                    }
                }
            }

            //punch
            if (_punchFeatureManager != null)
            {
                List<ValueEnum> punchCombinations = _punchFeatureManager.GetCapabilities();
                foreach (ValueEnum combination in punchCombinations)
                {
                    if (combination != ValueEnum.VAL_UNSPECIFIED)
                    {
                        supportedBasicFinishingOptions.Add(GetUiValueForCoreValue(combination));
                    }
                }
            }

            //coil punch
            if (_coilPunchFeatureManager != null)
            {
                // Coil punch appears as a single UI option whatever capability list the core
                // feature reports.
                supportedBasicFinishingOptions.Add(ValueEnum.VAL_UI_FINISHING_COIL_PUNCH);
            }

            //folding
            if (_foldFeatureManager != null)
            {
                //parent folding 
                AddSupportedBasicFoldingValues(supportedBasicFinishingOptions);
            }
            //booklet
            if (_bookletFinishingFeatureManager != null)
            {
                supportedBasicFinishingOptions.Add(ValueEnum.VAL_UI_FINISHING_BOOKLET);
            }

            //and create a new feature.
            FeatureIdentifierClr basicFinishingOutputFeatureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_UI_BASIC_FINISHING);
            // NONE is the default value and the value derived from the core features is the
            // current value. The UI feature manager can only be fetched once the feature has been
            // added.
            sourceDataIntegrator.AddOptionFeatureAsSupported(basicFinishingOutputFeatureIdentifier, supportedBasicFinishingOptions, ValueEnum.VAL_UI_FINISHING_NONE, currUiFeatureValue, false, true);
            _uiFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(basicFinishingOutputFeatureIdentifier);

            // Handlers are created and attached only now that _uiFeatureManager exists. Core
            // handlers are attached before the UI handler.
            _coreFeatureCurrentValueChangedEventHandler = new EventHandler(CoreFeature_CurrentValueChanged);
            RegisterCoreFeaturesForCurrentValueChanges();

            _uiFeatureChangedEventHandler = new EventHandler(UIFeature_CurrentValueChanged);
            _uiFeatureManager.CurrentValueChanged += _uiFeatureChangedEventHandler;

            //initialize UI states
            this.UpdateUiStates();

            // True tells the caller that FEAT_UI_BASIC_FINISHING was created and its states
            // initialised.
            return true;
        }
    }
}
