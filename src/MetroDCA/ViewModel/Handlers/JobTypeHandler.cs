/*
 * Decides whether the job-type UI applies and whether the "secure-print-list-extension" extension
 * should be shown. The constructor registers the handler as a listener for that extension.
 * IntegrateSourceData stores the feature manager provider and reports true only when the job-type
 * feature is supported and lists secure print among its capabilities. IsExtensionNeeded uses the
 * stored provider, so it relies on IntegrateSourceData having run first.
 */
using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers
{
    /// <summary>
    /// Job Type handler class.
    /// Currently handles Secure Print functionality
    /// Determine if option is supported depending
    /// on the data source
    /// </summary>
    public class JobTypeHandler : IUIHandler, IVMExtensionListener
    {
        protected IUIServices _uiServices;
        protected IFeatureManagerProvider _featureManagerProvider;

        public JobTypeHandler(IUIServices uiServices)
        {
            _uiServices = uiServices;
            _uiServices.GetExtensionManager().AddExtensionListener("secure-print-list-extension", this);
        }

        public bool OnOk()
        {
            return true;
        }

        public bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            _featureManagerProvider = featureManagerProvider;
            // This lookup goes through the provider from the UI services, not the argument just
            // stored.
            var optionFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_TYPE));   

            if ((optionFeatureManager != null) && optionFeatureManager.IsSupported())
            {
                var capabilities = optionFeatureManager.GetCapabilities();
                for (int i = 0; i < capabilities.Count; i++)
                {
                    // The scan stops at the first secure-print capability; an empty list falls
                    // through to false.
                    if (capabilities[i] == ValueEnum.VAL_JOB_TYPE_SECURE_PRINT)
                        return true;
                }
            }

            return false;
        }

        public bool IsExtensionNeeded(string containerId)
        {
            var optionFeatureManager = _featureManagerProvider.GetOptionFeatureManager(new FeatureIdentifierClr(FeatureEnum.FEAT_DEV_INSTALLABLE_HOLD_FOR_AUTHENTICATION));
            if ((optionFeatureManager != null) && optionFeatureManager.IsSupported())
            {
                // The extension is hidden only when hold-for-authentication is supported and
                // currently set to user ID; every other case, including a missing manager, returns
                // true.
                if (optionFeatureManager.GetCurrentValue() == ValueEnum.VAL_INSTALLABLE_HOLD_FOR_AUTHENTICATION_USER_ID)
                {
                    return false;
                }
            }

            return true;
        }

        public void Dispose()
        {
            return;
        }
    }
}
