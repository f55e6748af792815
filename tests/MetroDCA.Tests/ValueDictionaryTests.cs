/*
 * Checks ValueDictionary lookups: a print ticket keyword and a core keyword each resolve to their
 * ValueEnum within the given feature.
 */
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The value table that maps print ticket options and XCAP/API keywords to values.
    /// </summary>
    public class ValueDictionaryTests
    {
        [Fact]
        public void LooksUpAValueByTicketIdAndByCoreId()
        {
            ValueDictionary dictionary = new ValueDictionary();

            Assert.Equal(ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A4_210X297, dictionary.GetEntryByTicketId(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, "ISOA4").ValueEnum);
            Assert.Equal(ValueEnum.VAL_JOB_TYPE_SECURE_PRINT, dictionary.GetEntryByCoreId(FeatureEnum.FEAT_JOB_TYPE, "secure-print").ValueEnum);
        }

        [Fact]
        public void GivesNullForAnIdOfAnotherFeature()
        {
            ValueDictionary dictionary = new ValueDictionary();

            // ISOA4 belongs to the paper size feature, so looking it up under collation gives null
            // rather than the A4 entry.
            Assert.Null(dictionary.GetEntryByTicketId(FeatureEnum.FEAT_COLLATION, "ISOA4"));
        }
    }
}
