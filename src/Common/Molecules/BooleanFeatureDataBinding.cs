/*
 * Exposes one boolean printer feature as a bindable value by caching the value of the feature
 * manager that the UI services' provider returns for the identifier. The cache is seeded at
 * construction and re-read in Activate. While the binding is active, the manager's
 * CurrentValueChanged event keeps the cache current and raises a "CurrentValue" change. Writes go
 * the other way through the CurrentValue setter or SetCurrentValue. When the provider returns no
 * manager, IsSupported reports false.
 */
namespace Obrefen.Printers.Extensions.Common.Molecules
{
    using Obrefen.Printers.Extensions.Common.Interfaces;
    using Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using Obrefen.Printers.Extensions.Common.Utility;
    using Obrefen.Printers.Extensions.MetroDCA.Model;
    using System;
    using ObbeNo.DataModelIdsClr;

    public class BooleanFeatureDataBinding : DataBindingBase
    {
        public BooleanFeatureDataBinding(FeatureIdentifierClr oFeatureIdentifierClr, FeatureIdentifierClr oContext, IUIServices uiServices)
            : base(oFeatureIdentifierClr, uiServices)
        {
            _featureManager = _uiServices.GetFeatureManagerProvider().GetBooleanFeatureManager(oFeatureIdentifierClr);

            // An early return leaves _featureManager null and _currentValue at its default of
            // false.
            if (_featureManager == null)
            {
                return;
            }

            _currentValue = _featureManager.GetCurrentValue();
        }

        public bool CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {
                // Assigning the cached value again neither writes to the manager nor raises
                // PropertyChanged.
                if (_currentValue != value)
                {
                    _currentValue = value;
                    _featureManager.SetCurrentValue(_currentValue);
                    OnPropertyChanged("CurrentValue");
                }
            }
        }

        /// <summary>
        /// Unlike the property setter, this writes to the manager even when the value is unchanged
        /// and raises no PropertyChanged. The write is wrapped in an execution context that records
        /// "&lt;true&gt;" or "&lt;false&gt;" and the feature's display string, or an empty string
        /// when there is no manager.
        /// </summary>
        public void SetCurrentValue(bool fNewValue)
        {
            _currentValue = fNewValue;
            using (new ObrefenExecutionContext(ExecutionContextEnumClass.ExecutionContextEnum.ECIE_SET_CURRENT_VALUE_DATA_BINDING,
                "Assigning '{0}' to '{1}'", fNewValue ? "<true>" : "<false>", _featureManager != null ? _featureManager.GetFeature().DisplayString : ""))
            {
                _featureManager.SetCurrentValue(fNewValue);
            }
        }

        public override void Activate()
        {
            // Assigning through the setter both writes and notifies only if the manager's value
            // differs from the cache. The subscription is made after this sync.
            CurrentValue = _featureManager.GetCurrentValue();

            RegisterForChangeEvents();
        }

        /// <summary>
        /// Each Activate adds one subscription and each Deactivate removes one, so calls must be
        /// paired or the handler runs more than once per change.
        /// </summary>
        public override void Deactivate()
        {
            UnregisterForChangeEvents();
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
        /// The handler re-reads the manager instead of using the event args, and updates the field
        /// directly, so nothing is written back to the manager.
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

        bool _currentValue;
        IBooleanFeatureManager _featureManager;
    }
}
