/*
 * VMStringFeature stores a free-text feature value, its first assigned value and a length range
 * given as (minimum, maximum), which defaults to 0..Int32.MaxValue. VMStringFeatureManager looks
 * the feature up in the data model, passes reads and writes through to it, and re-raises its
 * change events with itself as sender. The range is reported to callers, but the value setter
 * stores any string without checking it.
 */
using Microsoft.Samples.Printing.PrinterExtension.Types;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Windows.UI.Xaml;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    #region VMStringFeature
        class VMStringFeature : IVoyagerFeature
    {
        private Tuple<int, int>  _capabilities = null;

        private string _currentValue = null;
        private string _initialValue = null;

        public string CurrentValue
        {
            set
            {
                // String inequality compares contents, so assigning equal text raises no event.
                if (_currentValue != value)
                {
                    _currentValue = value;
                    //NO Need to update capabilities representation when set externally for now.

                    // Notify event listeners
                    OnCurrentValueChanged(EventArgs.Empty);
                }

                // Assigning null leaves the initial value unset, so the first non-null assignment
                // becomes the initial value. Example: assigning null and then "A" makes
                // InitialValue "A", and it reads as "" until then.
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

        public string InitialValue
        {
            get
            {
                if(_initialValue == null)
                {
                    return "";
                }
                return _initialValue;
            }
        }
        
        public Tuple<int, int> Capabilities
        {
            get 
            { 
                return _capabilities; 
            }
        }

        public VMStringFeature()
        {
            // Without a given range, any length from zero up to Int32.MaxValue is reported as
            // allowed.
            _capabilities = new Tuple<int,int>(0, Int32.MaxValue);
        }

        public VMStringFeature(Tuple<int, int> capabilities)
        {
            // The tuple is stored as given, so a null argument makes Capabilities return null.
            _capabilities = capabilities;
        }

        void OnCurrentValueChanged(EventArgs eventArgs)
        {
            if (_CurrentValueChanged != null)
            {
                _CurrentValueChanged(this, eventArgs);
            }
        }

        private bool IsValid(string value)
        {
            // Item1 is the minimum and Item2 the maximum length, and both bounds are inclusive.
            // With (1, 10), "" fails and a ten-character string passes. The value must not be
            // null.
            if (value.Length < _capabilities.Item1 ||
                    value.Length > _capabilities.Item2)
            {
                return false;
            }
            return true;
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
    }
    #endregion VMStringFeature

    #region VMStringFeatureManager
    class VMStringFeatureManager : VMFeatureManagerBase, IStringFeatureManager
    {
        #region data members
        private VMStringFeature _stringFeature = null;
        #endregion data members

        #region constructor
        public VMStringFeatureManager(FeatureIdentifierClr feature, VMDataModel dataModel) : base(feature, dataModel)
        {
            // A feature of another type gives null here, and the manager then reports the feature
            // as unsupported.
            _stringFeature = dataModel.GetFeature(feature) as VMStringFeature;
            if (_stringFeature != null)
            {
                _stringFeature.CurrentValueChanged += _stringFeature_CurrentValueChanged;
            }
        }

        #endregion constructor

        #region event handling

        public void _stringFeature_CurrentValueChanged(object sender, EventArgs e)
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
        #endregion event handling

        #region IStringFeatureManager implementation
        public string GetCurrentValue()
        {
            return _stringFeature.CurrentValue;
        }

        public string GetInitialValue()
        {
            return _stringFeature.InitialValue;
        }

        public void SetCurrentValue(string value)
        {
            _stringFeature.CurrentValue = value;
        }

        public Tuple<int, int> GetCapabilities()
        {
            return _stringFeature.Capabilities;
        }

        /// <summary>
        /// Get the supported characters for the feature
        /// </summary>
        /// <returns>List of supported characters</returns>
        public string GetSupportedCharacters()
        {
            // This always returns null; no supported-character set is provided for string
            // features.
            return null;
        }

        public bool IsSpecified()
        {
            // Any found feature counts as specified, even with a null or empty value.
            return (_stringFeature != null);
        }

        public bool IsSupported()
        {
            return (_stringFeature != null);
        }

        #endregion IStringFeatureManager implementation


        protected override void OnDispose()
        {
        }
    }
    #endregion VMStringFeatureManager
}
