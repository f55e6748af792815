/*
 * Binds one integer printer feature to the UI by caching its current value and its capabilities,
 * held as a tuple of two ints. Both are read from the integer feature manager at construction and
 * again in Activate. While the binding is active, CurrentValueChanged refreshes the cached value
 * and notifies. Writes go to the manager through the CurrentValue setter or SetCurrentValue, and
 * SetIsSpecified writes whether the feature is specified.
 */
namespace Obrefen.Printers.Extensions.Common.Molecules
{
    using Obrefen.Printers.Extensions.Common.Interfaces;
    using Obrefen.Printers.Extensions.Common.Utility;
    using Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using System;
    using Obrefen.Printers.Extensions.MetroDCA.Model;
    using ObbeNo.DataModelIdsClr;

    public class IntegerFeatureDataBinding : DataBindingBase
    {
        public IntegerFeatureDataBinding(FeatureIdentifierClr oFeatureIdentifierClr, FeatureIdentifierClr oContext, IUIServices uiServices)
            : base(oFeatureIdentifierClr, uiServices)
        {
            _featureManager = _uiServices.GetFeatureManagerProvider().GetIntegerFeatureManager(oFeatureIdentifierClr);

            // Without a manager, _range stays null and _currentValue stays 0, and IsSupported
            // returns false.
            if (_featureManager == null)
            {
                return;
            }

            _range = _featureManager.GetCapabilities();
            _currentValue = _featureManager.GetCurrentValue();
        }

        public int CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {
                // An equal value is ignored, so there is no write and no notification.
                if (_currentValue != value)
                {
                    _currentValue = value;
                    _featureManager.SetCurrentValue(_currentValue);
                    OnPropertyChanged("CurrentValue");
                }
            }
        }

        public Tuple<int, int> Range
        {
            get
            {
                return _range;
            }
            set
            {
                // The comparison is by reference, so a new tuple with the same two numbers still
                // replaces the old one and notifies. Listeners see the change under the name
                // "Capabilities".
                if (!ReferenceEquals(_range, value))
                {
                    _range = value;
                    OnPropertyChanged("Capabilities");
                }
            }
        }

        /// <summary>
        /// This always writes to the manager and never raises PropertyChanged. The write runs
        /// inside an execution context that logs the value as text and the feature's display
        /// string.
        /// </summary>
        public void SetCurrentValue(int iNewValue)
        {
            _currentValue = iNewValue;
            using (new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_SET_CURRENT_VALUE_DATA_BINDING,
                "Assigning '{0}' to '{1}'", iNewValue.ToString(), _featureManager != null ? _featureManager.GetFeature().DisplayString : ""))
            {
                _featureManager.SetCurrentValue(iNewValue);
            }
        }

        public override void Activate()
        {
            // Assigning the field rather than the property avoids writing the manager's own value
            // back to it.
            _currentValue = _featureManager.GetCurrentValue();
            Range = _featureManager.GetCapabilities();

            RegisterForChangeEvents();

            // This is raised after registration even when the value did not change, so bound views
            // always refresh on activation.
            OnPropertyChanged("CurrentValue");
        }

        public override void Deactivate()
        {
            UnregisterForChangeEvents();
        }

        public bool IsSpecified()
        {
            return _featureManager.IsSpecified();
        }

        /// <summary>
        /// The write is wrapped in an execution context that logs "&lt;specified&gt;" or
        /// "&lt;unspecified&gt;" for the feature.
        /// </summary>
        public void SetIsSpecified(bool isSpecified)
        {
            using (new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_SET_IS_SPECIFIED_DATA_BINDING,
                "Assigning '{0}' to '{1}'", isSpecified ? "<specified>" : "<unspecified>", _featureManager != null ? _featureManager.GetFeature().DisplayString: ""))
            {
                _featureManager.SetIsSpecified(isSpecified);
            }
        }

        void RegisterForChangeEvents()
        {
            _featureManager.CurrentValueChanged += _featureManager_CurrentValueChanged;
        }

        void UnregisterForChangeEvents()
        {
            _featureManager.CurrentValueChanged -= _featureManager_CurrentValueChanged;
        }

        /// <summary>
        /// The handler re-reads the manager rather than trusting the event args, and it notifies
        /// without writing back.
        /// </summary>
        void _featureManager_CurrentValueChanged(object sender, EventArgs e)
        {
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

        int _currentValue;
        Tuple<int, int> _range;
        IIntegerFeatureManager _featureManager;
    }
}
