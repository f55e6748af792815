/*
 * Holds one row of a feature table: the feature's print ticket id, its core id, its FeatureEnum
 * member and that member's name as text, plus its source, syntax and data model mode. The static
 * Create fills all seven properties in one object initializer.
 */
using ObbeNo;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    public class FeatureDictionaryEntry 
    {
        /// <summary>
        /// eMode is the only optional argument, so a caller that leaves it out gets a row in
        /// DOCUMENT mode.
        /// </summary>
        public static FeatureDictionaryEntry Create(string sTicketId, string sCoreId,
            DataModelIdsClr.FeatureEnum eFeature,
            string sFeature, 
            FeatureDictionary.SourceEnum eSource, 
            FeatureDictionary.SyntaxEnum eSyntax,
            FeatureDictionary.DataModelMode eMode = FeatureDictionary.DataModelMode.DOCUMENT)
        {
            return new FeatureDictionaryEntry
            {
                PrintTicketId = sTicketId,
                CoreId = sCoreId,
                FeatureEnum = eFeature,
                FeatureEnumString = sFeature,
                SourceEnum = eSource,
                SyntaxEnum = eSyntax,
                ModeEnum = eMode
            };
        }
        public string PrintTicketId { get; set; }
        public string CoreId { get; set; }
        public DataModelIdsClr.FeatureEnum FeatureEnum { get; set; }
        public string FeatureEnumString { get; set; }
        public FeatureDictionary.SourceEnum SourceEnum { get; set; }
        public FeatureDictionary.SyntaxEnum SyntaxEnum { get; set; }
        public FeatureDictionary.DataModelMode ModeEnum { get; set; }
    }
}
