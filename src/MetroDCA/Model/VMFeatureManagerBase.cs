using System;
using System.Linq;

using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    /// <summary>
    /// Base class for all Voyager feature managers.
    /// The factory class will instantiate these and return them.
    /// </summary>
    internal abstract class VMFeatureManagerBase : IModelFeatureManager
    {
        private Boolean         _isRestricted; // Some filters (do-even-or-more) will restrict (make features read only) a set of feature managers.
        protected FeatureIdentifierClr _feature; // broken out here so all concrete classes inherit this.
        protected VMDataModel   _dataModel; // pointer to the data model object
        private EventHandler    _RestrictedStateChanged;
        

        #region Constructor
        
        /// <summary>
        /// The data model is shared with the provider. Managers only read from it here.
        /// </summary>
        public VMFeatureManagerBase(FeatureIdentifierClr feature, VMDataModel dataModel)
        {
            _feature = feature;
            _dataModel = dataModel;
        }

        #endregion

        #region Events

        public event EventHandler RestrictedStateChanged
        {
            add
            {
                // Adding a handler that is already subscribed is ignored, so each handler runs
                // once per change.
                if (_RestrictedStateChanged == null || !(_RestrictedStateChanged.GetInvocationList().Contains(value)))
                {
                    _RestrictedStateChanged += value;
                }
            }
            remove
            {
                _RestrictedStateChanged -= value;
            }
        }
      
        #endregion

        #region IModelFeatureManager Members

        public Boolean Restricted
        {
            get
            {
                return _isRestricted;
            }

            set
            {
                // The event fires only on an actual change, so setting the same state again is
                // silent.
                if (_isRestricted != value)
                {
                    _isRestricted = value;
                    OnRestrictedStateChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Expects the feature to be in the feature dictionary. The entry is read without a null
        /// check.
        /// </summary>
        public bool IsDeviceOnlyFeature()
        {
            var featureEntry = _dataModel.FeatureDictionary.GetEntryByFeatureEnum(_feature.GetLeafFeatureEnum());
            return featureEntry.ModeEnum == FeatureDictionary.DataModelMode.DEVICE;
        }

        private void OnRestrictedStateChanged(EventArgs eventArgs)
        {
            if (_RestrictedStateChanged != null)
            {
                _RestrictedStateChanged(this, eventArgs);
            }
        }

        #endregion

        #region IFeatureManager Members

        /// <summary>
        /// Returns the feature associated with the class.
        /// </summary>
        public FeatureIdentifierClr GetFeature()
        {
            return _feature;
        }

        public Boolean IsRestricted()
        {
            return _isRestricted;
        }

        /// <summary>
        /// Not supported by these managers. It always throws NotImplementedException.
        /// </summary>
        public void SetIsSpecified( Boolean isSpecified)
        {
            throw (new NotImplementedException());
        }
    
        /// <summary>
        /// This method is called by the ConstraintEngine to design certain RestrictedState.
        /// </summary>
        public void SetFeatureRestricted(bool isRestricted)
        {

            // Goes through the property so RestrictedStateChanged listeners hear about the change.
            this.Restricted = isRestricted;

        }


        #endregion

        #region IDisposable Members

        /// <summary>
        /// Subclasses release their own resources by overriding OnDispose.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }

        #endregion
    }

}
