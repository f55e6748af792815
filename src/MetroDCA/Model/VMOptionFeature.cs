/*
 * VMOptionFeature holds an option feature's state: a dictionary of allowed enum values, each with
 * an optional display string, plus the current, default and first-set values and a change event.
 * VMOptionFeatureManager looks that feature up in the data model and re-raises its changes with
 * itself as sender. It also builds one OptionWithStateCS per capability, marks restricted values
 * and raises ValueStatesChanged. Both classes cache their capability views lazily. The feature
 * drops its cached enum list whenever options are added or removed, while the manager's per-value
 * state dictionary is rebuilt only on first access or by SetRestrictedValues. The removal methods
 * narrow the dictionary and can move the current value to a surviving option.
 */
using Microsoft.Samples.Printing.PrinterExtension.Types;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Windows.UI.Xaml;
using ObbeNo;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    #region VMOptionFeature

    /// <summary>
    /// Pairs one enum value with a display string. The string stays null when the one-argument
    /// constructor is used, as AddOptions does, until UpdateDisplayString sets it.
    /// </summary>
    class VMOptionCapability
    {
        public VMOptionCapability(ValueEnum eValue)
        {
            Value = eValue;
            DisplayString = null;
        }

        public VMOptionCapability(ValueEnum eValue, string sDisplay)
        {
            Value = eValue;
            DisplayString = sDisplay;
        }

        public void UpdateDisplayString(string sDisplay)
        {
            DisplayString = sDisplay;
        }

        public ValueEnum Value { get; private set; }
        public string DisplayString { get; private set; }
    }

    class VMOptionFeature : IVoyagerFeature
    {
        private Dictionary<ValueEnum, VMOptionCapability> _capabilities = null;
        private List<ValueEnum> _capabilitiesAsValueEnums = null;

        /// <summary>
        /// The current value starts as VAL_UNSPECIFIED. The default and initial values are nullable
        /// so that "never set" can be told apart from a real value, and their getters map null to
        /// VAL_UNSPECIFIED.
        /// </summary>
        private ValueEnum _currentValue = ValueEnum.VAL_UNSPECIFIED;
        private ValueEnum? _defaultValue = null;
        private ValueEnum? _initialValue = null;

        public ValueEnum CurrentValue
        {
            set
            {
                // The event fires only when the value actually differs, so assigning the same
                // value twice notifies once.
                if (_currentValue != value)
                {
                    _currentValue = value;
                    //NO Need to update capabilities representation when set externally for now.

                    // Notify event listeners
                    OnCurrentValueChanged(EventArgs.Empty);
                }

                // The first assignment records the initial value even when it raised no event, and
                // later assignments leave it alone. Example: assigning VAL_UNSPECIFIED to a fresh
                // feature fires nothing but fixes InitialValue there, so a later assignment of
                // another value does not change InitialValue.
                if(_initialValue == null)
                {
                    _initialValue = value;
                }
            }
            get
            {
                return _currentValue;
            }
        }

        public ValueEnum DefaultValue
        {
            set
            {
                // The nullable-to-enum comparison is true while no default has been set, so the
                // first assignment always notifies. There is no separate default event, so
                // listeners to CurrentValueChanged also hear default changes while CurrentValue
                // stays the same.
                if (_defaultValue != value)
                {
                    _defaultValue = value;
                    OnCurrentValueChanged(EventArgs.Empty);
                }
            }
            get
            {
                if (_defaultValue == null)
                {
                    return ValueEnum.VAL_UNSPECIFIED;
                }
                return (ValueEnum)_defaultValue;
            }
        }

        public ValueEnum InitialValue
        {
            get
            {
                if (_initialValue == null)
                {
                    return ValueEnum.VAL_UNSPECIFIED;
                }
                return (ValueEnum)_initialValue;
            }
        }

        public List<ValueEnum> Capabilities
        {
            get 
            {
                // The list is built once from the dictionary keys and reused. Every method here
                // that adds or removes options sets it back to null, so the next read rebuilds it.
                // Callers receive the cached instance itself, so changing it alters what
                // IsValueSupported sees until the next invalidation.
                if (_capabilitiesAsValueEnums == null)
                {
                    _capabilitiesAsValueEnums = new List<ValueEnum>();
                    foreach (KeyValuePair<ValueEnum, VMOptionCapability> kvpEntry in _capabilities)
                    {
                        _capabilitiesAsValueEnums.Add(kvpEntry.Key);
                    }
                }
                //return a copy of the list in general but to  save memory and perf, return as is.
                return _capabilitiesAsValueEnums;
            }
        }

        public bool IsValueSupported(ValueEnum eValue)
        {
            // Reading Capabilities rebuilds the cached list first if an add or remove has cleared
            // it.
            return Capabilities.Contains(eValue);
        }

        public string GetDisplayStringForValue(ValueEnum eValue)
        {
            VMOptionCapability oCap = null;
            // Null comes back both for an unsupported value and for a supported one whose
            // capability has no display string, so null alone does not tell the two apart.
            if (_capabilities.TryGetValue(eValue, out oCap))
            {
                return oCap.DisplayString;
            }
            return null;
        }

        public void RemoveSupportForValues(List<ValueEnum> values)
        {
            //Remove specified values from capabilities
            foreach (ValueEnum eValue in values)
            {
                // Values that are not capabilities are skipped, so the list may hold unknown or
                // repeated entries without error.
                if (_capabilities.ContainsKey(eValue))
                {
                    _capabilities.Remove(eValue);
                }
            }
            //If current value has been removed then set it to last in the capabilities list, typically superset feature.
            if (values.Contains(_currentValue) && _capabilities.Count > 0)
            {
                // The check uses the requested list, not what was actually removed. If nothing
                // remains, the current value is left as it was.
                CurrentValue = _capabilities.Values.Last<VMOptionCapability>().Value;
            }

            //Invalidate cached capabilities list.
            _capabilitiesAsValueEnums = null;
        }

        public void RemoveSupportForAllValuesExcept(ValueEnum valueToLeave)
        {
            // The loop enumerates the cached Capabilities list, built first if needed, rather than
            // the dictionary, so removing keys inside it does not disturb the enumeration. If
            // valueToLeave was not a capability, the dictionary ends empty while CurrentValue is
            // still set to it.
            foreach (ValueEnum eValue in Capabilities)
            {
                if (eValue != valueToLeave)
                {
                    _capabilities.Remove(eValue);
                }
            }
            //Current value can only be possibly valueToLeave
            CurrentValue = valueToLeave;

            //Invalidate cached capabilities list since it won't be valid anymore.
            _capabilitiesAsValueEnums = null;
        }

        public void RemoveSupportForAllValuesExcept(List<ValueEnum> valuesToLeave)
        {
            List<ValueEnum> lValuesToRemove = new List<ValueEnum>();

            //Create a list of values to remove because we cannot modify the _capabilities dictionary inside the loop below:
            //(Error = Collection was modified after the enumertor was instantiated)
            foreach (VMOptionCapability oCapability in _capabilities.Values)
            {
                // Each capability's Value is also its dictionary key, so the collected values can
                // be passed straight to Remove.
                if (!valuesToLeave.Contains(oCapability.Value))
                {
                    lValuesToRemove.Add(oCapability.Value);
                }
            }

            foreach (ValueEnum eValue in lValuesToRemove)
            {
                _capabilities.Remove(eValue);
            }

            //Current value can only be possibly last in valuesToLeave
            if (!_capabilities.ContainsKey(_currentValue) && _capabilities.Count > 0)
            {
                // This overload checks whether the current value survived rather than whether it
                // was listed, so a current value that was never a capability is also replaced.
                // Example: capabilities {A, B, C}, current A, and leave {B, C}. A is removed, and
                // the current value becomes whichever remaining entry enumerates last. If nothing
                // remains, the current value is left unchanged.
                CurrentValue = _capabilities.Values.Last<VMOptionCapability>().Value;
            }

            //Invalidate cached capabilities list since it won't be valid anymore.
            _capabilitiesAsValueEnums = null;
        }

        public void AddOptions(List<ValueEnum> values, bool replaceOptions)
        {
            // Clearing does not touch the current value, so after a replace it may name a value
            // that is no longer a capability.
            if (replaceOptions)
            {
                _capabilities.Clear();
            }

            VMOptionCapability oCapability = null;

            //Add specified values from capabilities
            foreach (ValueEnum eValue in values)
            {
                // Values already present, or repeated within the list, are added once. New entries
                // carry no display string.
                if (!_capabilities.ContainsKey(eValue))
                {
                    oCapability = new VMOptionCapability(eValue);
                    _capabilities.Add(eValue, oCapability);
                }
            }

            //Invalidate cached capabilities list.
            _capabilitiesAsValueEnums = null;
        }


        public VMOptionFeature(Dictionary<ValueEnum, VMOptionCapability> capabilities)
        {
            // The dictionary is stored by reference, so every addition or removal made here
            // changes the same object the caller passed in.
            _capabilities = capabilities;
        }

        void OnCurrentValueChanged(EventArgs eventArgs)
        {
            if (_CurrentValueChanged != null)
            {
                _CurrentValueChanged(this, eventArgs);
            }
        }

        private event EventHandler _CurrentValueChanged = null;
        public event EventHandler CurrentValueChanged
        {
            add
            {
                // The same guard as the other events applies: a delegate that is already
                // subscribed is not added a second time.
                if (_CurrentValueChanged == null || !_CurrentValueChanged.GetInvocationList().Contains(value))
                {
                    _CurrentValueChanged += value;
                }
            }
            remove
            {
                _CurrentValueChanged -= value;
            }
        }
    }
    #endregion VMOptionFeature

    #region VMOptionFeatureManager
    partial class VMOptionFeatureManager : VMFeatureManagerBase, IOptionFeatureManager, IModelOptionFeatureManager
    {
        #region data members
        private VMOptionFeature _optionFeature = null;
        /// <summary>
        /// The dictionary maps each capability to its state object and is where restrictions are
        /// recorded.
        /// </summary>
        private Dictionary<ValueEnum, OptionWithStateCS> _optionsWithStateDictionary = null;
        /// <summary>
        /// This list is what callers receive. It is either generated from the dictionary or
        /// replaced wholesale by SetValueStateOverrides.
        /// </summary>
        private List<OptionWithStateCS> _optionsWithState = null;
        #endregion data members

        #region constructor
        public VMOptionFeatureManager(FeatureIdentifierClr feature, VMDataModel dataModel) : base (feature, dataModel)
        {
            // If the data model returns a feature of another type, the cast gives null and the
            // manager reports the feature as unsupported.
            _optionFeature = dataModel.GetFeature(feature) as VMOptionFeature;
            if (_optionFeature != null)
            {
                _optionFeature.CurrentValueChanged += _optionFeature_CurrentValueChanged;
            }
        }
        #endregion constructor

        #region event handling
        public void _optionFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            OnCurrentValueChanged(e);
        }

        private event EventHandler _CurrentValueChanged = null;
        public event EventHandler CurrentValueChanged
        {
            add
            {
                if (_CurrentValueChanged == null || !_CurrentValueChanged.GetInvocationList().Contains(value))
                {
                    _CurrentValueChanged += value;
                }
            }
            remove
            {
                _CurrentValueChanged -= value;
            }
        }

        void OnCurrentValueChanged(EventArgs e)
        {
            if (_CurrentValueChanged != null)
            {
                _CurrentValueChanged(this, e);
            }
        }

        /// <summary>
        /// @brief
        ///  Initialize the options with state dictionary.
        /// </summary>
        private void InitializeOptionsWithStateDictionary()
        {
            // An existing dictionary is cleared rather than reused entry by entry. Every
            // capability gets a fresh OptionWithStateCS, and earlier IsRestricted flags are lost.
            // It needs _optionFeature to be set.
            if (_optionsWithStateDictionary == null)
            {
                _optionsWithStateDictionary = new Dictionary<ValueEnum,OptionWithStateCS>();
            }
            else
            {
                _optionsWithStateDictionary.Clear();
            }

            foreach (ValueEnum eValue in _optionFeature.Capabilities)
            {
                OptionWithStateCS optionWithState = new OptionWithStateCS(eValue);
                _optionsWithStateDictionary.Add(eValue, optionWithState);
            }
        }

        /// <summary>
        /// @brief
        ///  Generate the options with state list from the dictionary.
        /// </summary>
        private void GenerateOptionsWithState()
        {
            // The new list follows the dictionary's enumeration order and shares its state
            // objects, so a flag set through either one is visible through the other.
            _optionsWithState = new List<OptionWithStateCS>();

            foreach (KeyValuePair<ValueEnum, OptionWithStateCS> kvpOptionPair in _optionsWithStateDictionary)
            {
                _optionsWithState.Add(kvpOptionPair.Value);
            }
        }

        private void OnValueStatesChanged(EventArgs e)
        {
            if (_ValueStatesChanged != null)
            {
                _ValueStatesChanged(this, e);
            }
        }

        public void SetValueStateOverrides(List<OptionWithStateCS> overrides)
        {
            // Only the caller-visible list is replaced. GetOptionWithStateForValue still answers
            // from the dictionary, and a later SetRestrictedValues nulls the list, which discards
            // these overrides.
            _optionsWithState = overrides;
            OnValueStatesChanged(EventArgs.Empty);
        }

        private event EventHandler _ValueStatesChanged = null;
        public event EventHandler ValueStatesChanged
        {
            add
            {
                if (_ValueStatesChanged == null || !_ValueStatesChanged.GetInvocationList().Contains(value))
                {
                    _ValueStatesChanged += value;
                }
            }
            remove
            {
                _ValueStatesChanged -= value;
            }
        }

        private event EventHandler _SupportedValuesChanged = null;
        public event EventHandler SupportedValuesChanged
        {
            add
            {
                if (_SupportedValuesChanged == null || !_SupportedValuesChanged.GetInvocationList().Contains(value))
                {
                    _SupportedValuesChanged += value;
                }
            }
            remove
            {
                _SupportedValuesChanged -= value;
            }
        }
        #endregion event handling

        #region interface implementation

        #region IOptionFeatureManager implementation
        public List<OptionWithStateCS> GetOptionsWithState()
        {
            // The dictionary is built only on first access. Capabilities added or removed
            // afterwards are not reflected until SetRestrictedValues rebuilds it.
            if (_optionsWithStateDictionary == null)
            {
                _optionsWithStateDictionary = new Dictionary<ValueEnum, OptionWithStateCS>();
                InitializeOptionsWithStateDictionary();
            }

            // The list is regenerated only when it is null, which happens on first use or after
            // SetRestrictedValues.
            if (_optionsWithState == null)
            {
                GenerateOptionsWithState();
            }
            return _optionsWithState;
        }

        public OptionWithStateCS GetOptionWithStateForValue(ValueEnum value)
        {
            if(_optionsWithStateDictionary == null)
            {
                _optionsWithStateDictionary = new Dictionary<ValueEnum,OptionWithStateCS>();
                InitializeOptionsWithStateDictionary();
            }
            OptionWithStateCS optionWithStateForValue = null;
            // Null comes back for any value that was not a capability when the dictionary was last
            // built.
            if(_optionsWithStateDictionary.TryGetValue(value, out optionWithStateForValue))
            {
                return optionWithStateForValue;
            }
            return null;
        }

        /// <summary>
        /// Get the feature min and max length 
        /// </summary>
        /// <returns>Tuple of min and max values.</returns>
        public Tuple<int, int> GetCustomLengthCapabilities()
        {
            // No custom length range is provided for option features.
            return null;
        }

        /// <summary>
        /// Custom values for features don't show up in the UI
        /// Added to get the supported Unsupported characters
        /// </summary>
        /// <returns>Supported Unsupported Characters</returns>
        public string GetCustomSupportedCharacters()
        {
            // No custom character set is provided for option features.
            return null;
        }

        public FeatureIdentifierClr GetFeature()
        {
            return this._feature;
        }

        public ValueEnum GetCurrentValue()
        {
            return _optionFeature.CurrentValue;
        }

        public ValueEnum GetEffectiveCurrentValue()
        {
            // Here the effective value is exactly the stored current value.
            return this.GetCurrentValue();
        }

        public ValueEnum GetInitialValue()
        {
            return _optionFeature.InitialValue;
        }

        public ValueEnum GetDefaultValue()
        {
            return _optionFeature.DefaultValue;
        }

        public void SetCurrentValue(ValueEnum value)
        {
            _optionFeature.CurrentValue = value;
        }

        /// <summary>
        /// Returns the capabilities in ValueEnums
        /// </summary>
        /// <returns>List of capability value enums</returns>
        public List<ValueEnum> GetCapabilities()
        {
            // Unlike the other value methods, this getter tolerates a dropped feature and returns
            // a new empty list instead.
            if (_optionFeature != null)
            {
                return _optionFeature.Capabilities;
            }
            return new List<ValueEnum>();
        }

        public bool IsValueSupported(ValueEnum value)
        {
            return _optionFeature.IsValueSupported(value);
        }

        public string GetDisplayStringForValue(ValueEnum value)
        {
            return _optionFeature.GetDisplayStringForValue(value);
        }

        public bool IsUserDefinable
        {
            get
            {
                // Custom values for features don't show up in the UI
                //Return if the features has option that are user defined, only true for paper size and port number features
                return false;
            }
        }

        /// <summary>
        /// The text becomes a new value of the data model (its ticket id, core id and display
        /// string) and an option of this feature. Returns that value.
        /// </summary>
        public ValueEnum AddUserDefinedOption(string value)
        {
            // The leaf feature enum ties the new dynamic value to this feature. The value is
            // merged without replacing other options. AddOptions gives it no display string in the
            // capability map, so GetDisplayStringForValue returns null for it.
            ValueEnum eValue = _dataModel.ValueDictionary.AddDynamicValue(_feature.GetLeafFeatureEnum(), value, value);
            _optionFeature.AddOptions(new List<ValueEnum> { eValue }, false);
            return eValue;
        }
        #endregion IOptionFeatureManager implementation

        #region Feature Manager implementation

        public bool IsSpecified()
        {
            // Unlike the integer and string managers, a specified option also needs a current
            // value other than VAL_UNSPECIFIED.
            return (_optionFeature != null && _optionFeature.CurrentValue != ValueEnum.VAL_UNSPECIFIED);
        }

        public bool IsSupported()
        {
            return (_optionFeature != null);
        }

        public void SetRestrictedValues(List<ValueEnum> restrictedValues)
        {
            //To make sure there is dictionary that is populated with capability cached.
            InitializeOptionsWithStateDictionary();
            //Set restricted value
            OptionWithStateCS optionOut = null;
            foreach (ValueEnum e in restrictedValues)
            {
                // Values that are not capabilities are ignored.
                if (_optionsWithStateDictionary.TryGetValue(e, out optionOut))
                    optionOut.IsRestricted = true;
            }
            // ensure that the cached _optionsWithState representation is regenerated
            // when the VM is queried for it.
            _optionsWithState = null;
            // Setting the list to null beforehand also drops any overrides from
            // SetValueStateOverrides.
            OnValueStatesChanged(EventArgs.Empty);
        }

        #endregion Feature Manager implementation
        #endregion interface implementation

        /// <summary>
        /// Removes support for the whole feature.
        /// </summary>
        public void RemoveSupportForFeature()
        {
            // Afterwards IsSupported and IsSpecified return false and GetCapabilities returns an
            // empty list. The value getters and setters then need a support check before use.
            _optionFeature = null;
        }

        public void RemoveSupportForValues(List<ValueEnum> values)
        {
            _optionFeature.RemoveSupportForValues(values);
        }

        public void RemoveSupportForAllValuesExcept(ValueEnum value)
        {
            _optionFeature.RemoveSupportForAllValuesExcept(value);
        }

        public void RemoveSupportForAllValuesExcept(List<ValueEnum> values)
        {
            _optionFeature.RemoveSupportForAllValuesExcept(values);
            // Only this overload drops the whole feature when no option is left. The other removal
            // methods can leave a feature with an empty capability set.
            if (_optionFeature.Capabilities.Count == 0)
            {
                RemoveSupportForFeature();
            }
        }

        public bool HasSufficientValues()
        {
            // GetCapabilities returns an empty list rather than null when the feature is gone, so
            // a dropped feature gives false through the count test. Example: {VAL_UNSPECIFIED}
            // gives false, while {VAL_UNSPECIFIED, X} gives true.
            List<ValueEnum> capabilities = GetCapabilities();
            if (capabilities != null)
            {
                if (capabilities.Count == 0)
                {
                    return false;
                }
                if (capabilities.Count == 1 && capabilities[0] == ValueEnum.VAL_UNSPECIFIED)
                {
                    return false;
                }
            }

            return true;
        }

        protected override void OnDispose()
        {
        }
    }
    #endregion VMOptionFeatureManager
}
