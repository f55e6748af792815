/*
 * Wraps the integer feature found in the data model for one feature identifier and exposes its
 * current value, initial value and range through the manager interface. The constructor subscribes
 * to the feature's change event, and the manager re-raises each change with itself as sender, so
 * listeners attach to the manager. If the lookup yields no VMIntegerFeature, the field stays null.
 * IsSupported and IsSpecified then return false, and the value getters, the setter and
 * GetCapabilities would dereference null, so support must be checked before calling them.
 */
using Microsoft.Samples.Printing.PrinterExtension.Types;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.Devices.Printers.Extensions;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    #region VMIntegerFeatureManager
    class VMIntegerFeatureManager : VMFeatureManagerBase, IIntegerFeatureManager
    {
        #region data members
        private VMIntegerFeature _integerFeature = null;
        #endregion data members

        #region constructor
        public VMIntegerFeatureManager(FeatureIdentifierClr feature, VMDataModel dataModel) : base(feature, dataModel)
        {
            // The "as" cast yields null when the data model returns a feature of another type,
            // leaving the manager unsupported instead of throwing.
            _integerFeature = dataModel.GetFeature(feature) as VMIntegerFeature;
            if (_integerFeature != null)
            {
                _integerFeature.CurrentValueChanged += _integerFeature_CurrentValueChanged;
            }
        }

        #endregion constructor

        #region event handling

        public void _integerFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            OnCurrentValueChanged(e);
        }

        private event EventHandler _CurrentValueChanged = null;
        public event EventHandler CurrentValueChanged
        {
            add
            {
                // A delegate already in the invocation list is not added again, so subscribing the
                // same handler twice still delivers one call per change. Remove has no matching
                // check.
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
        #endregion event handling

        #region IIntegerFeatureManager implementation
        public int GetCurrentValue()
        {
            return _integerFeature.CurrentValue;
        }

        public int GetInitialValue()
        {
            return _integerFeature.InitialValue;
        }

        public void SetCurrentValue(int value)
        {
            _integerFeature.CurrentValue = value;
        }

        public Tuple<int, int> GetCapabilities()
        {
            return _integerFeature.Capabilities;
        }

        public bool IsSpecified()
        {
            // This is the same test as IsSupported. Unlike the option manager, a specified integer
            // feature does not need any particular value.
            return (_integerFeature != null);
        }

        public bool IsSupported()
        {
            return (_integerFeature != null);
        }

        #endregion IIntegerFeatureManager implementation


        protected override void OnDispose()
        {
        }

    }
    #endregion VMIntegerFeatureManager
}
