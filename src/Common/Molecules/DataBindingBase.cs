/*
 * Base class for bindings between one feature identifier and the UI. It keeps the identifier and
 * the UI services for subclasses, which obtain their own typed manager and implement Activate and
 * Deactivate. Change notification is raised through OnPropertyChanged.
 */
namespace Obrefen.Printers.Extensions.Common.Molecules
{
    using Obrefen.Printers.Extensions.Common.Interfaces;
    using Obrefen.Printers.Extensions.MetroDCA.Model;
    using System;
    using System.ComponentModel;
    using ObbeNo.DataModelIdsClr;
    using Obrefen.Printers.Extensions.Common.Model.Interfaces;

    public abstract class DataBindingBase : INotifyPropertyChanged, IDisposable
    {
        protected DataBindingBase(FeatureIdentifierClr oFeatureIdentifierClr, IUIServices uiServices)
        {
            _oFeatureIdentifier = oFeatureIdentifierClr;
            _uiServices = uiServices;
        }

        public FeatureEnum FeatureEnum
        {
            get
            {
                return _oFeatureIdentifier.GetLeafFeatureEnum();
            }
        }

        /// <summary>
        /// The base reports a feature as unsupported, so a subclass that does not override this
        /// makes its feature appear unsupported.
        /// </summary>
        public virtual bool IsSupported() 
        {
            return false;
        }

        public FeatureSyntax GetFeatureSyntax()
        {
            return _uiServices.GetFeatureManagerProvider().GetFeatureSyntax(_oFeatureIdentifier);
        }

        public FeatureIdentifierClr GetFeatureIdentifierClr()
        {
            return _oFeatureIdentifier;
        }

        public abstract void Activate();
        public abstract void Deactivate();

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the delegate to a local means a handler removed between the null check and the
        /// call cannot leave a null to invoke.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler.Invoke(this, args);
            }
        }
        #endregion //INotifyPropertyChanged

        protected FeatureIdentifierClr _oFeatureIdentifier;
        protected IUIServices _uiServices;


        /// <summary>
        /// Dispose only runs OnDispose, which is empty here. It does not call Deactivate, so event
        /// subscriptions made by a subclass's Activate stay in place unless the subclass removes
        /// them.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }

        protected virtual void OnDispose()
        {
        }

    }
}
