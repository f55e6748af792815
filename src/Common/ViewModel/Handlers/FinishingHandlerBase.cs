/*
 * Keeps one UI finishing feature in sync with several data-model finishing features and reports
 * which finishing UI to show. Subclasses fill the manager list and fields, assign the event
 * handler fields, and decide how core values map to the UI value and how UI states are refreshed.
 * A core value change reaches CoreFeature_CurrentValueChanged, which recomputes and writes the UI
 * value while the UI change handler is detached. Restriction and value-state changes reach
 * UpdateUiStates. The handler fields and _uiFeatureManager must be set before registration or
 * before any update runs.
 */
using System;
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.Common.Utility.Constants;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.ViewModel.Handlers
{
    public abstract class FinishingHandlerBase
    {
        protected IUIServices _uiServices;

        #region features

        #region data model features

        /// <summary>
        /// Core finishing managers that ClearAllFinishingFeaturesExceptFor resets and the register
        /// and unregister methods subscribe to. The booklet manager is handled separately from this
        /// list in both places.
        /// </summary>
        protected List<IOptionFeatureManager> _dataModelFeatureManagerList = new List<IOptionFeatureManager>();

        protected IOptionFeatureManager _coilPunchFeatureManager;
        protected IOptionFeatureManager _foldFeatureManager;
        protected IOptionFeatureManager _bookletFinishingFeatureManager;
        protected IOptionFeatureManager _bookletFeatureManager;

        #endregion

        #region ui feature

        /// <summary>
        /// The single feature the UI binds to. UpdateUiFeatureInDataModel uses it without a null
        /// check, so it must be assigned before any core value change can arrive.
        /// </summary>
        protected IOptionFeatureManager _uiFeatureManager;

        #endregion

        #endregion

        #region properties

        protected bool _manageBookletFinishing = true;

        #endregion

        #region event handlers

        /// <summary>
        /// Register and Unregister subscribe whatever delegate is stored here. If it is null, both
        /// += and -= do nothing.
        /// </summary>
        protected EventHandler _coreFeatureCurrentValueChangedEventHandler;

        protected EventHandler _coreFeatureStateChangedEventHandler;

        protected EventHandler _coreFeatureValueStateChangedEventHandler;

        /// <summary>
        /// Detached and reattached around every programmatic write to _uiFeatureManager, so only
        /// user-driven changes reach it.
        /// </summary>
        protected EventHandler _uiFeatureChangedEventHandler;

        #endregion

        protected List<OptionWithStateCS> _uiFeatureOptionsWithState;

        public FinishingHandlerBase(IUIServices uiServices)
        {
            _uiServices = uiServices;
        }

        /// <summary>
        /// Called only from UpdateUiFeatureInDataModel while the UI change handler is detached, so
        /// it may read any core value without triggering UI logic.
        /// </summary>
        protected abstract ValueEnum GetUiFeatureValueFromCoreFeatures();
        protected abstract ValueEnum GetUiFoldingValue(ValueEnum eFoldValue);
        protected abstract void UIFeature_CurrentValueChanged(object sender, EventArgs e);

        #region UI Value Update

        /// <summary>
        /// Invoked through CoreFeature_StateChanged for both restriction and value-state changes on
        /// any manager passed to AddStateChangeEventHandlers.
        /// </summary>
        protected abstract void UpdateUiStates();

        #endregion

        #region static methods

        /// <summary>
        /// This method determines which finish feature UI to use. If true, use the advanced, otherwise
        /// use the basic one.
        /// </summary>
        /// <remarks>
        /// This method contains hard coded features used to determine which UX to use.
        /// </remarks>
        /// <param name="uiServices"></param>
        /// <param name="featureManagerProvider"></param>
        /// <returns>True if using the advanced method. False if using the basic method</returns>
        public static bool UseAdvancedFinishingModel(IUIServices uiServices, IFeatureManagerProvider featureManagerProvider)
        {
            // If we support Staple Side-2-Side, then we will use the advanced finishing
            var stapleFeatureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_1_STAPLE);
            
            // Both managers are looked up through uiServices.GetFeatureManagerProvider().
            var coilPunchFeatureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_COIL_PUNCH);

            var stapleFeatureManager = uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(stapleFeatureIdentifier);

            // Staple support alone is enough for the advanced model, whatever its capabilities
            // are.
            if (stapleFeatureManager != null)
            {
                if (stapleFeatureManager.IsSupported())
                {
                    return true;
                }
            }

            // If we support coil punch with PRLB/PLLT, then we will use the advanced finishing
            var coilPunchFeatureManager = uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(coilPunchFeatureIdentifier);

            // Coil punch counts only if it is supported and offers PLLT or PRLB. A supported coil
            // punch with neither value falls through to false.
            if (coilPunchFeatureManager != null)
            {
                if (coilPunchFeatureManager.IsSupported())
                {
                    if (coilPunchFeatureManager.GetCapabilities().Contains(ValueEnum.VAL_FINISHING_COIL_PUNCH_PLLT))
                    {
                        return true;
                    }
                    else if (coilPunchFeatureManager.GetCapabilities().Contains(ValueEnum.VAL_FINISHING_COIL_PUNCH_PRLB))
                    {
                        return true;
                    }
                }
            }

            // Reached when neither manager exists or when neither meets its condition, so the
            // basic model is used.
            return false;
        }

        #endregion

        /// <summary>
        /// This will clear any other selected finishing feature that does not match the 
        /// one passed into this function. A null value will clear all finishing values.
        /// </summary>
        /// <param name="featureManager">This is the finishing feature manager for the incoming current value change. This will remain selected and
        /// all other finishing values will be unspecified.</param>
        protected virtual void ClearAllFinishingFeaturesExceptFor(IOptionFeatureManager featureManager)
        {
            // The execution context records the kept feature's display string, or an empty string
            // when a null manager means clear everything.
            using (var ec = new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_FINISHING_HANDLER_CLEAR_ALL_FINISHING_EXCEPT, "{0}", featureManager != null ? featureManager.GetFeature().DisplayString : "", ObrefenExecutionContext.ExecutionContextLocation.E_ADD_LOCATION))
            {
                foreach (var optionFeatureMgr in this._dataModelFeatureManagerList)
                {
                    // The comparison uses the same virtual unspecified value that the set uses, so
                    // a subclass that uses an off value stays consistent. Managers already at that
                    // value are not written again.
                    if ((optionFeatureMgr != featureManager) && (optionFeatureMgr.GetCurrentValue() != GetUnspecifiedValueForFeature(optionFeatureMgr)))
                    {
                        optionFeatureMgr.SetCurrentValue(GetUnspecifiedValueForFeature(optionFeatureMgr));
                    }
                }

                // Booklet is turned off only on a full clear (null argument). Passing any manager,
                // even the booklet manager itself, leaves booklet untouched.
                if (this._bookletFeatureManager != null && featureManager == null)
                {
                    this._bookletFeatureManager.SetCurrentValue(ValueEnum.VAL_BOOKLET_OFF);
                }
            }
        }

        //This would be any options that have off as a value. 
        //We will set these to off instead of unspecified
        protected virtual ValueEnum GetUnspecifiedValueForFeature(IOptionFeatureManager featureManager)
        {
            // The default is unspecified for every feature. Override it for features whose cleared
            // state is an off value.
            return ValueEnum.VAL_UNSPECIFIED;
        }

        #region Feature Value Changing

        /// <summary>
        /// Must be paired with UnregisterCoreFeaturesForCurrentValueChanges while the handler field
        /// still holds the same delegate, or the removal will not match. Calling register twice
        /// subscribes twice.
        /// </summary>
        protected virtual void RegisterCoreFeaturesForCurrentValueChanges()
        {
            foreach (var optionFeatureMgr in this._dataModelFeatureManagerList)
                optionFeatureMgr.CurrentValueChanged += this._coreFeatureCurrentValueChangedEventHandler;

            if (this._bookletFeatureManager != null)
                this._bookletFeatureManager.CurrentValueChanged += this._coreFeatureCurrentValueChangedEventHandler;
        }

        protected virtual void UnregisterCoreFeaturesForCurrentValueChanges()
        {
            foreach (var optionFeatureMgr in this._dataModelFeatureManagerList)
                optionFeatureMgr.CurrentValueChanged -= this._coreFeatureCurrentValueChangedEventHandler;

            if (this._bookletFeatureManager != null)
                this._bookletFeatureManager.CurrentValueChanged -= this._coreFeatureCurrentValueChangedEventHandler;
        }

        /// <summary>
        /// Any single core value change recomputes the whole UI value rather than mapping only the
        /// changed feature.
        /// </summary>
        protected virtual void CoreFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            using (var ec = new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_FINISHING_HANDLER_GENERAL, ObrefenExecutionContext.ExecutionContextLocation.E_ADD_LOCATION))
            {
                UpdateUiFeatureInDataModel();
            }
        }

        protected void UpdateUiFeatureInDataModel()
        {
            using (var ec = new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_FINISHING_HANDLER_GENERAL, "{0}", _uiFeatureManager != null ? _uiFeatureManager.GetFeature().DisplayString : "", ObrefenExecutionContext.ExecutionContextLocation.E_ADD_LOCATION))
            {
                // Remove the UI changed callback. Don't fire the UserAction when we change the value here
                _uiFeatureManager.CurrentValueChanged -= _uiFeatureChangedEventHandler;

                // Get value for UI feature
                var newUiValue = GetUiFeatureValueFromCoreFeatures();

                // Set the value in the data model
                _uiFeatureManager.SetCurrentValue(newUiValue);

                // Add the UI changed callback
                _uiFeatureManager.CurrentValueChanged += _uiFeatureChangedEventHandler;
            }
        }

        #endregion

        /// <summary>
        /// When a booklet finishing manager exists, it is reset to unspecified. Subclasses can
        /// extend this through the override.
        /// </summary>
        protected virtual void ProcessMultiFinishingSelection()
        {
            using (var ec = new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_UI_FINISHING_HANDLER_PROCESS_SELECTION_CHANGE, "{0}", _bookletFinishingFeatureManager != null ? _bookletFinishingFeatureManager.GetFeature().DisplayString : "", ObrefenExecutionContext.ExecutionContextLocation.E_ADD_LOCATION))
            {
                // Because our finishing UI is now in a single gridview context, reset this.
                if (_bookletFinishingFeatureManager != null)
                {
                    _bookletFinishingFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                }
            }
        }

        /// <summary>
        /// Both event kinds share this method, so a manager that raises both events refreshes the
        /// UI states twice.
        /// </summary>
        protected void CoreFeature_StateChanged(object sender, EventArgs e)
        {
            UpdateUiStates();
        }

        /// <summary>
        /// Returns true if the whole feature is restricted, or if no option other than unspecified
        /// is selectable. For example, with options {UNSPECIFIED, A restricted, B unrestricted}, B
        /// returns false. With {UNSPECIFIED, A restricted} it returns true, and an empty option
        /// list also returns true. A null manager returns false.
        /// </summary>
        protected bool AreAllNonUnspecifiedValuesRestricted(IOptionFeatureManager featureManager)
        {
            if (featureManager != null)
            {
                if (featureManager.IsRestricted())
                {
                    return true;
                }

                var options = featureManager.GetOptionsWithState();

                foreach (var option in options)
                {
                    if (option.Value != ValueEnum.VAL_UNSPECIFIED && !option.IsRestricted)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        protected void AddStateChangeEventHandlers(IOptionFeatureManager optionFeatureManager)
        {
            // The delegates are created once and reused, so later -= with these fields can match
            // earlier subscriptions. Both fields refer to the same method.
            if (_coreFeatureStateChangedEventHandler == null)
            {
                _coreFeatureStateChangedEventHandler = CoreFeature_StateChanged;
                _coreFeatureValueStateChangedEventHandler = CoreFeature_StateChanged;
            }

            // There is no guard against repeats, so calling this twice for one manager runs
            // UpdateUiStates twice per event.
            optionFeatureManager.RestrictedStateChanged += _coreFeatureStateChangedEventHandler;
            optionFeatureManager.ValueStatesChanged += _coreFeatureValueStateChangedEventHandler;
        }

        /// <summary>
        /// The manager must not be null. It counts as supported only with more than one capability.
        /// For example, a supported feature whose capabilities hold a single value returns false,
        /// since the UI would have nothing to choose.
        /// </summary>
        protected bool IsFeatureSupported(IOptionFeatureManager featureManager)
        {
            if (!featureManager.IsSupported())
            {
                return false;
            }

            var uiOptions = featureManager.GetCapabilities();

            return uiOptions.Count > 1;
        }

        public void Dispose()
        {
       
        }
    }
}
