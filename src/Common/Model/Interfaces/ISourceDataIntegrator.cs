/*
 * Declares the calls a UI handler's IntegrateSourceData uses to put an option feature, or more
 * values for one, into the data model.
 */
using System.Collections.Generic;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Lets handlers add features and options to the data model.
    /// </summary>
    public interface ISourceDataIntegrator
    {
        void AddOptionFeatureAsSupported(FeatureIdentifierClr feature, List<ValueEnum> supportedValues, ValueEnum defaultValue, ValueEnum currentValue, bool isRequired, bool initialValueIsCurrentValue = true);

        /// <summary>
        /// Unless a caller passes true, replaceOptions is false.
        /// </summary>
        void AddOptionsAsSupported(FeatureIdentifierClr feature, List<ValueEnum> values, bool replaceOptions = false);
    }
}
