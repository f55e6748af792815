using System.Collections.Generic;

using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces
{
    /// <summary>
    /// Provides a mapping between DataDictionary Id and 
    /// Core Identifier.
    /// </summary>
    public interface IDictionaryServices
    {
        /// <summary>
        /// Queries the feature id using PrintTicketIdentifier
        /// </summary>
        /// <param name="sPrintTicketIdentifier"></param>
        /// <returns>FeatureEnum for the given PrintTicketIdentifier</returns>
        FeatureEnum GetFeatureEnumFromPrintTicketIdentifier(string sPrintTicketIdentifier);

        /// <summary>
        /// Queries the feature id using core identifier
        /// </summary>
        /// <param name="sCoreId">core string identifier</param>
        /// <returns> null if not found or the enum if found</returns>
        FeatureEnum? GetFeatureEnumFromCoreIdentifier(string sCoreId);

        /// <summary>
        /// Query the data dictionary for a value associated with the feature
        /// using a string identifier
        /// </summary>
        /// <param name="eFeature">feature id</param>
        /// <param name="sPrintTicketIdentifier">string identifier</param>
        /// <returns>null if not found or the enum if found</returns>
        ValueEnum? GetValueEnumFromPrintTicketIdentifier(FeatureEnum eFeature, string sPrintTicketIdentifier);

        /// <summary>
        /// Query the data dictionary for a value associated with the feature
        /// using a string identifier
        /// </summary>
        /// <param name="eFeature">Feature</param>
        /// <param name="sCoreId">string core identifier</param>
        /// <returns></returns>
        ValueEnum? GetValueEnumFromCoreIdentifier(FeatureEnum eFeature, string sCoreId);

        /// <summary>
        /// Get all values that are in the category 
        /// RegisteredEnvelopeMediaSizes
        /// </summary>
        /// <returns>List of RegisteredEnvelopeSizeData</returns>
        List<ValueEnum> GetEnvelopeSizes();

        /// <summary>
        /// GetStandard paper sizesGets list of standard paper sizes
        /// </summary>
        /// <returns>List of StandardPaperSize value Ids </returns>
        List<ValueEnum> GetStandardPaperSizes();

        /// <summary>
        /// Uses the data dictionary to find the feature enum id
        /// and inquire about the registered type
        /// </summary>
        /// <param name="eFeature">a valid feature</param>
        /// <returns>core string identifier</returns>
        string GetCoreIdentifierForFeatureEnum(FeatureEnum eFeature);

        /// <summary>
        /// Get the core identifier for the feature and value
        /// pair
        /// </summary>
        /// <param name="eFeature">feature</param>
        /// <param name="eValue">value</param>
        /// <returns>core string identifier</returns>
        string GetCoreIdentifierForValueEnum(FeatureEnum eFeature, ValueEnum eValue);
    }
}
