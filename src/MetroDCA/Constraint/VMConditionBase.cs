/*
 * Base for feature conditions: it holds a feature manager and a comparison operator, and it takes
 * the feature identifier and validity from that manager. A missing manager leaves Feature null,
 * makes the condition invalid and makes it report as not device-only.
 */
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Constraint
{
    public abstract class VMConditionBase
    {        
        protected IFeatureManager _featureManager;
        protected Operator _operator;

        public abstract bool Evaluate();

        public VMConditionBase(IFeatureManager featureManager, Operator op)
        {
            // With a null manager, Feature stays null, and FeatureDebugString turns that into a
            // placeholder.
            if (featureManager != null)
            {
                _featureManager = featureManager;

                this.Feature = _featureManager.GetFeature();
            }

            _operator = op;
        }

        #region Properties

        public FeatureIdentifierClr Feature { get; private set; }

        public string FeatureDebugString { get { return (this.Feature != null) ? this.Feature.GetLeafFeatureEnum().ToString() : "<Unsupported Feature>"; } }

        #endregion

        public bool IsFeatureDeviceOnly()
        {
            return ((_featureManager != null) && _featureManager.IsDeviceOnlyFeature());
        }

        /// <summary>
        /// The condition is invalid when there is no manager or when the manager reports the
        /// feature as unsupported; derived types may override this.
        /// </summary>
        public virtual bool ConditionIsValid()
        {
            if (_featureManager == null || !_featureManager.IsSupported() )
            { 
                return false;
            }
            return true;
        }
    }
}
