using System.Collections.Generic;
using System.Linq;

using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces
{
    /// <summary>
    /// Provides the methods which are used to set the model easily and efficiently following 
    /// the rules encoded for elements in the xml definition 
    /// </summary>
    internal interface IModelOptionFeatureManager
    {
        /// <summary>
        /// Sets the values of the feature which are restricted
        /// </summary>
        /// <param name="restrictedValues">List of ValueEnum objects which are restricted</param>
        void SetRestrictedValues(System.Collections.Generic.List<ValueEnum> restrictedValues);

        /// <summary>
        /// Removes support for the feature
        /// </summary>
        void RemoveSupportForFeature();

        /// <summary>
        /// Handles the situation where one or more of the values supported by eFeature are restricted
        /// and can no longer be supported
        /// </summary>
        /// <param name="values">List of ValueEnum objects to remove from support</param>
        void RemoveSupportForValues(System.Collections.Generic.List<ValueEnum> values);

        /// <summary>
        /// Remove support for all of the given values except the given value
        /// </summary>
        /// <param name="value">value to be supported (must already be supported) </param>
        void RemoveSupportForAllValuesExcept(ValueEnum value);

        /// <summary>
        /// Removes support for all the values for the feature except the specified ones 
        /// </summary>
        /// <param name="values">values to be supported (must already be supported) </param>
        void RemoveSupportForAllValuesExcept(System.Collections.Generic.List<ValueEnum> values);

        /// <summary>
        /// Checks whether the feature still has sufficient supported values
        /// </summary>
        /// <returns>true if the feature has sufficient values</returns>
        bool HasSufficientValues();
    }
}
