/*
 * Publishes the driver's PDL setting to the view-model data model as a feature with one
 * capability, whose current value is that same setting. Initialize reads the integer from the
 * print context's driver property bag, keeps a built-in default when the bag is null or the read
 * throws, and registers the feature under FEAT_DRIVER_PDL. OnOk and Dispose do nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Samples.Printing.PrinterExtension;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    class DriverPropertiesDataSource : IDataSource
    {
        private PrinterExtensionContext _printContext;

        public DriverPropertiesDataSource(PrinterExtensionContext printContext)
        {
            _printContext = printContext;
        }

        public void Initialize(IDataModel dataModel)
        {
            var propertyBag = _printContext.DriverProperties;

            // Default kept when the property bag is absent or the lookup fails; it is cast to the
            // enum unchanged, like a value read from the bag.
            int pdlPropertiesValue = 7363;
            if (propertyBag != null)
            {
                try
                {
                    // Any exception from the lookup, such as a missing key, is swallowed so the
                    // default stays in place.
                    pdlPropertiesValue = propertyBag.GetInt("FEAT_DRIVER_PDL");
                }
                catch (Exception)
                {
                }
            }

            ObbeNo.DataModelIdsClr.ValueEnum pdlPropertiesValueEnum = (ObbeNo.DataModelIdsClr.ValueEnum)pdlPropertiesValue;

            Dictionary<ObbeNo.DataModelIdsClr.ValueEnum, VMOptionCapability> vmCapabilities = new Dictionary<ObbeNo.DataModelIdsClr.ValueEnum, VMOptionCapability>();
            // The dictionary holds one entry keyed by the value itself, so the feature offers just
            // that one option.
            vmCapabilities.Add(pdlPropertiesValueEnum, new VMOptionCapability(pdlPropertiesValueEnum));

            VMOptionFeature ownerFeature = new VMOptionFeature(vmCapabilities);

            ownerFeature.CurrentValue = pdlPropertiesValueEnum;
            VMDataModel vmDataModel = dataModel as VMDataModel;

            vmDataModel.AddFeature(new FeatureIdentifierClr(ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_DRIVER_PDL), ownerFeature);
        }

        public void OnOk(PrinterExtensionContext printContext)
        {
            return;
        }

        public void Dispose()
        {
            return;
        }

    }
}
