using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.Utility;
using ObbeNo;
using ObbeNo.DataModelIdsClr;
using System.Collections.Generic;
using System;

namespace Obrefen.Printers.Extensions.Common.Molecules
{
    /// <summary>
    /// Binds one option feature of the model to its tile. It caches the supported options, option
    /// states, current value, custom-text length range and characters. It listens for model change
    /// events only between Activate and Deactivate.
    /// </summary>
    public class OptionFeatureDataBinding : DataBindingBase
    {
        public OptionFeatureDataBinding(FeatureIdentifierClr oFeatureIdentifierClr, FeatureIdentifierClr oContext, IUIServices uiServices) : base(oFeatureIdentifierClr, uiServices)
        {
            // The provider may return null. The cached fields then keep their defaults and
            // IsSupported reports false.
            _featureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(oFeatureIdentifierClr);

            if (_featureManager != null && _featureManager.IsSupported())
            {
                _supportedOptions = _featureManager.GetCapabilities();
                _currentValue = _featureManager.GetCurrentValue();
                _range = _featureManager.GetCustomLengthCapabilities();
                _supportedCharacters = _featureManager.GetCustomSupportedCharacters();
                // An empty character string is stored as null, so callers test one case instead of
                // two.
                if (_supportedCharacters != null && _supportedCharacters.Length == 0)
                {
                    _supportedCharacters = null;
                }

                // Copies the option states so later model lists can be compared against this
                // snapshot.
                UpdateValueStates(_featureManager.GetOptionsWithState());
            }
        }

        /// <summary>
        /// VM Binding - reads the value from the model while inactive
        /// </summary>
        public ValueEnum CurrentValue
        {
            get
            {
                // While inactive no change events arrive, so the cache may be stale and the model
                // is read directly.
                if (!_isActive)
                {
                    return _featureManager.GetCurrentValue();
                }
                return _currentValue;
            }
            private set
            {
                // Assigning the value already cached raises no notification.
                if (_currentValue != value)
                {
                    _currentValue = value;
                    OnPropertyChanged("CurrentValue");
                }
            }
        }

        /// <summary>
        /// VM binding - returns the default value to be displayed on UI
        /// </summary>
        public ValueEnum DefaultValue
        {
            get
            {
                return _featureManager.GetDefaultValue();
            }
        }

        public List<ValueEnum> SupportedOptions
        {
            get
            {
                return _supportedOptions;
            }
            set
            {
                if (SupportedOptionsHaveChanged(_supportedOptions, value))
                {
                    _supportedOptions = value;
                    // Raises "Capabilities", not "SupportedOptions". Range raises the same name,
                    // so a listener must re-read both.
                    OnPropertyChanged("Capabilities");
                }
            }
        }

        /// <summary>
        /// Order-sensitive and null-aware. [A, B] against [B, A] counts as a change, and so does
        /// null against an empty list. Two nulls do not.
        /// </summary>
        private bool SupportedOptionsHaveChanged(List<ValueEnum> currentOptions, List<ValueEnum> newOptions)
        {
            if (currentOptions == null)
            {
                return newOptions != null;
            }

            if (newOptions == null)
            {
                return true;
            }

            if (currentOptions.Count != newOptions.Count)
            {
                return true;
            } 
        
            for (int i=0; i<currentOptions.Count; i++)
            {
                if (currentOptions[i] != newOptions[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// VM bining - gets the options with state from modelLayer and updates UI
        /// </summary>
        public List<OptionWithStateCS> ValueStates
        {
            get
            {
                // Every read replaces the cache with the model's list, overwriting the snapshot
                // taken by UpdateValueStates.
                _valueStates = _featureManager.GetOptionsWithState();
                return _valueStates;
            }

            set
            {
                // Rebuilds and notifies only when OptionWithStateCS.Compare reports a difference.
                if (!OptionWithStateCS.Compare(_valueStates, value))
                {
                    UpdateValueStates(value);
                    OnPropertyChanged("ValueStates");
                }
            }
        }

		
        /// <summary>
        /// VM binding - fetches range based on IOptionFeatureManager.GetCustomLengthCapabilities
        /// </summary>
        public Tuple<int, int> Range
        {
            get
            {
                return _range;
            }

            set
            {
                // Compares the bounds by value, so a new tuple with equal bounds raises nothing.
                if (RangeHasChanged(_range, value))
                {
                    _range = value;
                    OnPropertyChanged("Capabilities");
                }
            }
        }

        private bool RangeHasChanged(Tuple<int, int> currentRange, Tuple<int, int> newRange)
        {
            if (currentRange == null)
            {
                return newRange != null;
            }

            if (newRange == null)
            {
                return true;
            }

            return (currentRange.Item1 != newRange.Item1) || (currentRange.Item2 != newRange.Item2);
        }

        /// <summary>
        /// VM binding - returns whether the binding is active or not.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
        }

        /// <summary>
        /// VM binding -Returns if the option feature supports user defined values
        /// </summary>
        public bool IsUserDefinable
        {
            get
            {
                return _featureManager.IsUserDefinable;
            }
        }

        /// <summary>
        /// VM binding - Returns the supported characters.
        /// </summary>
        public string SupportedCharacters
        {
            get
            {
                return _supportedCharacters;
            }
        }

		/// <summary>
		/// Sets the current value of UI with the value selected on UI
		/// </summary>
		/// <param name="eNewValue">the value selected on UI</param>
		public void SetCurrentValue(ValueEnum eNewValue)
        {
            _currentValue = eNewValue;
            // _currentValue already holds the new value, so the model's echo would compare equal
            // and be dropped. This flag forces the next CurrentValueChanged event to notify once.
            _deferCurrentValueChangeNotification = true;

            // The trace text falls back to empty strings when there is no manager.
            using (ObrefenExecutionContext xTrace = new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_SET_CURRENT_VALUE_DATA_BINDING,
                    "Assigning '{0}' to '{1}'",
                    _featureManager != null ? _featureManager.GetDisplayStringForValue(eNewValue) : "",
                    _featureManager != null ? _featureManager.GetFeature().DisplayString : "",
                    ObrefenExecutionContext.ExecutionContextLocation.E_ADD_LOCATION,
                    "SetCurrentValue",
                     @"e:\New\V4\Free\Voyager\src\VoyagerCommonSource\ViewModel\Molecules\OptionFeatureDataBinding.cs",
                    220))
            {
                _featureManager.SetCurrentValue(eNewValue);
            }
        }

        /// <summary>
        /// Returns if the specified value is supported by this option feature
        /// </summary>
        /// <param name="eValue">the value to be checked</param>
        /// <returns>flag indicating if the passed option is supported.</returns>
        public bool IsValueSupported(ValueEnum eValue)
        {
            if (_featureManager == null)
            {
                return false;
            }

            return _featureManager.IsValueSupported(eValue);
        }

        /// <summary>
        /// Returns whether the passed value is restricted or not.
        /// </summary>
        /// <param name="eValue">value to be checked</param>
        /// <returns>flag indicating if the passed value is restricted or not</returns>
        public bool IsOptionRestricted(ValueEnum eValue)
        {
            // Goes through ValueStates, so it re-reads the model. A value missing from the list
            // counts as not restricted.
            foreach (OptionWithStateCS option in ValueStates)
            {
                if (option.Value == eValue)
                {
                    return option.IsRestricted;
                }
            }

            return false;
        }

        public string GetDisplayString(ValueEnum eValue)
        {
            return _featureManager.GetDisplayStringForValue(eValue);
        }

        /// <summary>
        /// Used by textbox underneath Other
        /// </summary>
        /// <param name="value"></param>
        public ValueEnum SetValue(string value)
        {
            // Adds the typed text as a user-defined option and returns the value the model gives
            // it.
            return _featureManager.AddUserDefinedOption(value);
        }

        /// <summary>
        /// Indicates that the value of this option should be specified by calling SetCurrentValue.
        /// Only valid if IsUnspecifiedAllowed==true.
        /// </summary>
        public void SetIsSpecified(bool isSpecified)
        {
            using (ObrefenExecutionContext trace = new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_SET_IS_SPECIFIED_DATA_BINDING,
                    "Assigning '{0}' to '{1}'",
                    isSpecified ? "<specified>" : "<unspecified>",
                    _featureManager != null ? _featureManager.GetFeature().DisplayString : "",
                    ObrefenExecutionContext.ExecutionContextLocation.E_ADD_LOCATION,
                    "SetIsSpecified",
                    @"e:\New\V4\Free\Voyager\src\VoyagerCommonSource\ViewModel\Molecules\OptionFeatureDataBinding.cs",
                    259))
            {
                _featureManager.SetIsSpecified(isSpecified);
            }
        }

        /// <summary>
        /// Called when the DataBinding is activated by its owning optionMolecule.
        /// Allow receipt of change events from the model.
        /// </summary>
        public override void Activate()
        {
            // Capabilities can be narrowed by the selection of another feature, so we need
            // to refresh the capabilities on activation as well.
            SupportedOptions = _featureManager.GetCapabilities();
            // States and value are refreshed on every activation, not just the first.
            ValueStates = _featureManager.GetOptionsWithState();
            CurrentValue = _featureManager.GetCurrentValue();
            Range = _featureManager.GetCustomLengthCapabilities();

            // The flag keeps repeated Activate calls from attaching the handlers twice.
            // OptionMolecule.GetTiles also calls Activate.
            if (!_isActive)
            {
                RegisterForChangeEvents();
                _isActive = true;
            }
        }

        /// <summary>
        /// Called when the DataBinding is deactivated by its owning optionMolecule.
        /// Stop the receipt of change events from the model.
        /// </summary>
        public override void Deactivate()
        {
            UnregisterForChangeEvents();
            _isActive = false;
        }

        /// <summary>
        /// Returns the effective current option - Specified or applied default
        /// </summary>
        /// <returns>returns the effective current option - Specified or applied default</returns>
        public ValueEnum GetEffectiveCurrentValue()
        {
            return _featureManager.GetEffectiveCurrentValue();
        }

        /// <summary>
        /// Registers for feature changes from FeatureManager.
        /// </summary>
        private void RegisterForChangeEvents()
        {
			_featureManager.CurrentValueChanged += _featureManager_CurrentValueChanged;
			_featureManager.ValueStatesChanged += _featureManager_ValueStatesChanged;
			_featureManager.SupportedValuesChanged += _featureManager_SupportedValuesChanged;
        }

        /// <summary>
        /// Unregisters for feature changes from FeatureManager.
        /// </summary>
        private void UnregisterForChangeEvents()
        {
			_featureManager.CurrentValueChanged -= _featureManager_CurrentValueChanged;
			_featureManager.ValueStatesChanged -= _featureManager_ValueStatesChanged;
			_featureManager.SupportedValuesChanged -= _featureManager_SupportedValuesChanged;
        }

        /// <summary>
        /// Handler setup to receive notifications of change in the current value
        /// from the model.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _featureManager_CurrentValueChanged(object sender, EventArgs e)
        {
            ValueEnum newValue = _featureManager.GetCurrentValue();
            // Notifies when the value differs, or once after SetCurrentValue even if it does not.
            // The first event clears the pending flag.
            if(_deferCurrentValueChangeNotification || newValue != _currentValue)
            {
                _currentValue = newValue;
                _deferCurrentValueChangeNotification = false;
                OnPropertyChanged("CurrentValue");
            }
        }

        /// <summary>
        /// Handler setup to receive notifications of change in the states of the options from the model.
        /// </summary>
        /// <param name="sender">object the trigger for event</param>
        /// <param name="e">event arg</param>
        private void _featureManager_ValueStatesChanged(object sender, EventArgs e)
        {
            // Compares against the cached copy first, so an event with identical states raises
            // nothing.
            if (!OptionWithStateCS.Compare(_valueStates, _featureManager.GetOptionsWithState()))
            {
                UpdateValueStates(_featureManager.GetOptionsWithState());
                OnPropertyChanged("ValueStates");
            }
        }

        
        /// <summary>
        /// Handler setup to receive notifications of change in supportedValues from model
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _featureManager_SupportedValuesChanged(object sender, EventArgs e)
        {
            // Unlike the SupportedOptions setter, this always notifies without comparing.
            _supportedOptions = _featureManager.GetCapabilities();
            OnPropertyChanged("Capabilities");
        }

        /// <summary>
        /// Updates the optionState associated with the Option Feature
        /// </summary>
        /// <param name="optionsWithState">List of options with state</param>
        private void UpdateValueStates(List<OptionWithStateCS> optionsWithState)
        {
            // Builds new element objects so the cache shares nothing with the model's list.
            // optionsWithState must not be null.
            _valueStates = new List<OptionWithStateCS>();
            foreach (OptionWithStateCS valueState in optionsWithState)
            {
                OptionWithStateCS newOptionState = new OptionWithStateCS(valueState.Value, valueState.IsRestricted);
                _valueStates.Add(newOptionState);
            }
        }

        /// <summary>
        /// Reports false when the provider returned no manager.
        /// </summary>
        public override bool IsSupported()
        {
            if (_featureManager == null)
            {
                return false;
            }
            return _featureManager.IsSupported();
        }

        #region MemberVariables
        /// <summary>
        /// Property to store currently selected option by the user
        /// </summary>
        private ValueEnum _currentValue;

        /// <summary>
        /// Property to store the options supported by the manager
        /// </summary>
        private List<ValueEnum> _supportedOptions;

        /// <summary>
        /// Property to store the state of the options(Restricted/non-restricted) supported by the manager
        /// </summary>
        private List<OptionWithStateCS> _valueStates;

        /// <summary>
        /// Property to store the range of min & max attribute of length of custom text
        /// </summary>
        private Tuple<int, int> _range;

        /// <summary>
        /// Property to store the characters supported by the manager
        /// </summary>
        private string _supportedCharacters;
		
		/// <summary>
        /// IOptionFeatureManager to update the model about the value changed on UI
        /// </summary>
        private IOptionFeatureManager _featureManager;
		
		/// <summary>
		/// Flag to store whether the VM binding is activated or not
		/// </summary>
		private bool _isActive;

        //True if we don't want to receive model change events.
        private bool _deferCurrentValueChangeNotification;
        #endregion MemberVariables
    }
}
