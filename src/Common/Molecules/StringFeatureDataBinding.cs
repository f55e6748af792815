using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.Utility;
using System;

namespace Obrefen.Printers.Extensions.Common.Molecules
{
    /// <summary>
    /// Binds one free-text feature of the model, such as the secure-print password. It caches the
    /// value, the length range and the allowed characters.
    /// </summary>
    public class StringFeatureDataBinding : DataBindingBase
    {
        /// <summary>
        /// VM Binding - setting a new value updates the model
        /// </summary>
        public string CurrentValue
        {
            get
            {
                return _currentValue;
            }
            // Writes through to the model. Activate's own assignment therefore sends the model's
            // value back to the model when it differs from the cache.
            set
            {
                if (_currentValue != value)
                {
                    _currentValue = value;
                    _featureManager.SetCurrentValue(_currentValue);
                    OnPropertyChanged("CurrentValue");
                }
            }
        }
		
		
		/// <summary>
        /// VM binding - fetches range based on IStringFeatureManager.GetCapabilities
        /// </summary>
        public Tuple<int, int> Range
        {
            get
            {
                return _range;
            }

            set
            {
                // Tuple does not overload !=, so this compares references. A new tuple with the
                // same bounds still raises "Capabilities".
                if (_range != value)
                {
                    _range = value;
                    OnPropertyChanged("Capabilities");
                }
            }
        }

        /// <summary>
        /// Gets the Supported characters for the string
        /// </summary>
        public string SupportedCharacters
        {
            get
            {
                return _supportedCharacters;
            }
        }
		
		
		/// <summary>
        /// Constructor
        /// </summary>
        public StringFeatureDataBinding(FeatureIdentifierClr oFeatureIdentifierClr, FeatureIdentifierClr oContext, IUIServices uiServices) : base(oFeatureIdentifierClr, uiServices)
        {
            _featureManager = _uiServices.GetFeatureManagerProvider().GetStringFeatureManager(oFeatureIdentifierClr);

            // With no manager every field keeps its default, IsSupported reports false, and
            // Activate and Deactivate do nothing.
            if (_featureManager == null)
            {
                return;
            }

            _range = _featureManager.GetCapabilities();
            _supportedCharacters = _featureManager.GetSupportedCharacters();

            // An empty character string is stored as null, so callers test one case instead of
            // two.
            if (_supportedCharacters != null && _supportedCharacters.Length == 0)
            {
                _supportedCharacters = null;
            }

            _currentValue = _featureManager.GetCurrentValue();
        }

        public void SetCurrentValue(string sNewValue)
        {
            // Raises no property change itself. If active, the model's CurrentValueChanged event
            // triggers the notification.
            _currentValue = sNewValue;

            using (ObrefenExecutionContext xTrace = new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_SET_CURRENT_VALUE_DATA_BINDING,
                    "Assigning '{0}' to '{1}'",
                    sNewValue,
                    _featureManager != null ? _featureManager.GetFeature().DisplayString : "",
                    ObrefenExecutionContext.ExecutionContextLocation.E_ADD_LOCATION,
                    "SetCurrentValue",
                     @"e:\New\V4\Free\Voyager\src\VoyagerCommonSource\ViewModel\Molecules\StringFeatureDataBinding.cs",
                    126))
            {
                _featureManager.SetCurrentValue(sNewValue);
            }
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
                    @"e:\New\V4\Free\Voyager\src\VoyagerCommonSource\ViewModel\Molecules\StringFeatureDataBinding.cs",
                    135))
            {
                _featureManager.SetIsSpecified(isSpecified);
            }
        }
		
        /// <summary>
        /// Requires a manager; there is no null check here.
        /// </summary>
        public bool IsSpecified()
        {
            return _featureManager.IsSpecified();
        }
		
		/// <summary>
        /// Called when the DataBinding is activated by its owning optionMolecule.
        /// Allow receipt of change events from the model.
        /// </summary>
        public override void Activate()
        {
            if (_featureManager != null)
            {
                CurrentValue = _featureManager.GetCurrentValue();

                // Capabilities can be narrowed by the selection of another feature, so we need
                // to refresh the capabilities on activation as well.
                Range = _featureManager.GetCapabilities();

                // There is no active flag, so each Activate attaches the handler again. Each
                // Deactivate detaches one attachment.
                RegisterForChangeEvents();
            }
        }

        /// <summary>
        /// Called when the DataBinding is deactivated by its owning optionMolecule.
        /// Stop the receipt of change events from the model.
        /// </summary>
        public override void Deactivate()
        {
            if (_featureManager != null)
            {
                UnregisterForChangeEvents();
            }
        }
		
		/// <summary>
        /// Registers for feature changes from FeatureManager.
        /// </summary>
        private void RegisterForChangeEvents()
        {
            _featureManager.CurrentValueChanged += this._featureManager_CurrentValueChanged;
        }

        /// <summary>
        /// Unregisters for feature changes from FeatureManager.
        /// </summary>
        private void UnregisterForChangeEvents()
        {
            _featureManager.CurrentValueChanged -= this._featureManager_CurrentValueChanged;
        }

        /// <summary>
        /// Handler setup to receive notifications of change in the current value
        /// from the model.
        /// </summary>
        private void _featureManager_CurrentValueChanged(object sender, EventArgs e)
        {
            // Always notifies, even when the value is unchanged.
            _currentValue = _featureManager.GetCurrentValue();
            OnPropertyChanged("CurrentValue");
        }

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
        /// Property to store and retrieve current user selected option
        /// </summary>
        private string _currentValue;

        /// <summary>
        /// Property to store the range of min & max attribute of length of custom text
        /// </summary>
        private Tuple<int, int> _range;

        /// <summary>
        /// Property to store the list of Supported characters for the string
        /// </summary>
        private string _supportedCharacters;

        /// <summary>
        /// IStringFeatureManager to update the model above about change in values
        /// </summary>
        private IStringFeatureManager _featureManager;
        #endregion MemberVariables
    }
}
