/*
 * Checks how StringRequestManager.UpdateDisplayString chooses a paper size display string for each
 * StringRequest flag. CreateManager connects a real StringOverrideUtility to faked driver
 * properties and dictionary services, so only Letter maps to a keyword that has a product
 * override. A faked option feature manager supplies the data-model string. Display builds a
 * StringData for IDS_PAPER_SIZE with the request, runs the manager and returns the resulting
 * DisplayString.
 */
using System.IO;
using System.Text;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// Where a display string comes from: the product's override, the app's text resources, the
    /// literal, or the data model. Reads Strings/en-US/TextResources.resw of the app's output.
    /// </summary>
    public class StringRequestManagerTests
    {
        /// <summary>
        /// The feature passed on every call; the faked dictionary maps it to "PageMediaSize".
        /// </summary>
        private static readonly FeatureIdentifierClr PaperSize = new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_SIZE_OPTION);

        private static StringRequestManager CreateManager()
        {
            // The product overrides Letter's text with its own resource.
            IPrinterPropertyBag driverProperties = Fake.Of<IPrinterPropertyBag>(("GetReadStream", a => new MemoryStream(Encoding.UTF8.GetBytes(
                "<overrides><override context=\"PageMediaSize\" keyword=\"NorthAmericaLetter\">IDS_LETTER_OVERRIDE</override></overrides>"))));
            IDictionaryServices dictionary = Fake.Of<IDictionaryServices>(
                ("GetCoreIdentifierForFeatureEnum", a => "PageMediaSize"),
                ("GetCoreIdentifierForValueEnum", a => (ValueEnum)a[1] == ValueEnum.VAL_MEDIA_SIZE_OPTIONS_LETTER_8_5X11 ? "NorthAmericaLetter" : "ISOA4"));
            var overrides = new StringOverrideUtility(driverProperties, dictionary);
            // Returns the same text for every value, so the FROM_DATA_MODEL case can be
            // recognised.
            IOptionFeatureManager paperSizes = Fake.Of<IOptionFeatureManager>(("GetDisplayStringForValue", a => "A4 (from the printer)"));
            return new StringRequestManager(
                Fake.Of<IUIServices>(("GetStringOverrideUtility", a => overrides)),
                Fake.Of<IFeatureManagerProvider>(("GetOptionFeatureManager", a => paperSizes)));
        }

        private static string Display(StringRequest request, ValueEnum value)
        {
            var data = new StringData("IDS_PAPER_SIZE", request);
            CreateManager().UpdateDisplayString(data, PaperSize, value);
            return data.DisplayString;
        }

        [Fact]
        public void ProductOverrideWinsUnlessTheRequestRefusesIt()
        {
            Assert.Equal("Letter (8.5 x 11 in)", Display(StringRequest.NONE, ValueEnum.VAL_MEDIA_SIZE_OPTIONS_LETTER_8_5X11));
            // NO_PRODUCT_OVERRIDE skips Letter's override and falls back to the resource text for
            // IDS_PAPER_SIZE.
            Assert.Equal("Paper Size", Display(StringRequest.NO_PRODUCT_OVERRIDE, ValueEnum.VAL_MEDIA_SIZE_OPTIONS_LETTER_8_5X11));
        }

        [Fact]
        public void WithoutOverrideTheRequestPicksResourceLiteralOrDataModel()
        {
            Assert.Equal("Paper Size", Display(StringRequest.NONE, ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A4_210X297));
            // BASE_STRING returns the resource id itself instead of its text.
            Assert.Equal("IDS_PAPER_SIZE", Display(StringRequest.BASE_STRING, ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A4_210X297));
            Assert.Equal("A4 (from the printer)", Display(StringRequest.FROM_DATA_MODEL, ValueEnum.VAL_MEDIA_SIZE_OPTIONS_A4_210X297));
        }
    }
}
