/*
 * Tests that DataModelIds turns an exact member name into its FeatureEnum or ValueEnum member and
 * throws ArgumentException for any other string.
 */
using System;
using ObbeNo.DataModelIdsClr;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The name lookups the XML readers use for feature and value names.
    /// </summary>
    public class DataModelIdsTests
    {
        [Fact]
        public void ConvertFindsTheMemberByItsName()
        {
            Assert.Equal(FeatureEnum.FEAT_UI_BASIC_FINISHING, DataModelIds.ConvertFeatureEnumString("FEAT_UI_BASIC_FINISHING"));
            Assert.Equal(ValueEnum.VAL_JOB_TYPE_SECURE_PRINT, DataModelIds.ConvertValueEnumString("VAL_JOB_TYPE_SECURE_PRINT"));
        }

        /// <summary>
        /// The cases are an unknown name, a real name in lower case (so matching is
        /// case-sensitive), a bare number (not taken as an underlying value) and the empty string.
        /// </summary>
        [Theory]
        [InlineData("VAL_NOT_A_VALUE")]
        [InlineData("val_collated")]
        [InlineData("3")]
        [InlineData("")]
        public void ConvertThrowsOnANameThatIsNoMember(string name)
        {
            Assert.Throws<ArgumentException>(() => DataModelIds.ConvertValueEnumString(name));
        }
    }
}
