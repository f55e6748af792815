/*
 * Reads printer capability and link values from a ProductData.xml resource in the driver's
 * property bag. The constructor only stores the bag. The first getter call loads the document into
 * a shared cached field, and later getters reuse it. Each getter has the same shape: load if
 * needed, read one element, and fall back to a fixed default. The default is false, an empty
 * string or a fixed help model name. Any exception, whether from loading or from a missing
 * capabilities element, is swallowed and yields that same default, so callers cannot tell a
 * missing value from a failed load.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using System.IO;
using ObbeNo;



namespace Obrefen.Printers.Extensions.Common.Model
{
    /// <summary>
    /// ProductData Utility Class
    /// </summary>
    public class ProductDataUtility
    {
        /// <summary>
        /// Source of the ProductData.xml stream; the document is read from it by
        /// InitializeXmlDocument.
        /// </summary>
        private IPrinterPropertyBag _driverProperties;
        /// <summary>
        /// Stays null until a load succeeds; every getter tests it, so a failed load is simply
        /// tried again on the next call.
        /// </summary>
        private XDocument _productDataDocument;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="driverProperties"></param>
        public ProductDataUtility(IPrinterPropertyBag driverProperties)
        {
            // Nothing is read here; the XML is loaded lazily by whichever getter runs first.
            _driverProperties = driverProperties;
        }

        /// <summary>
        /// Method reads from ProductData.xml and returns XBDS capability of the printer
        /// </summary>
        /// <returns></returns>
        public bool GetXbdsCapabilityFromProductData()
        {
            // Load on first use; if the resource is missing or unparsable the field stays null and
            // the method returns its default.
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();
 
                if (null == _productDataDocument)
                {
                    return false;
                }
            }

            try
            {
                // If the root has no capabilities element, capabilities is null and the next line
                // throws; the catch below turns that into false.
                var capabilities = _productDataDocument.Root.Element("capabilities");
                var xbdsLevel = capabilities.Element("XBDSLevel");
                
                // Any non-empty text counts as XBDS support, whatever its level value; an empty
                // XBDSLevel element, or a missing one (caught as an exception), gives false.
                if (!xbdsLevel.Value.Equals(""))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Method reads from ProductData.xml and returns ColorCapability of the printer
        /// </summary>
        /// <returns></returns>
        public bool GetPrinterColorCapability()
        {
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return false;
                }
            }

            try
            {
                var capabilities = _productDataDocument.Root.Element("capabilities");
                // A missing ColorCapability element throws here and ends in false.
                var colorCapability = capabilities.Element("ColorCapability").Value;
                // The match is exact and case-sensitive, so "color" or "Colour" reports a
                // monochrome printer.
                if (null != colorCapability && colorCapability.Equals("Color"))
                {
                    return true;
                }

            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Method returns xx_XX from ProductData.xml for printer supplies color and CRUs levels
        /// </summary>
        /// <returns></returns>
        public string GetPrinterColorAndCRUsUrl()
        {
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return "";
                }
            }

            try
            {
                // Unlike the capability flags, this link element sits directly under the root, not
                // inside capabilities.
                var colorAndCRUsUrl = _productDataDocument.Root.Element("CWISColorLevelsLink");

                if (colorAndCRUsUrl != null)
                {
                    return colorAndCRUsUrl.Value;
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Method returns xx_XX from ProductData.xml for printer paper status
        /// </summary>
        /// <returns></returns>
        public string GetPrinterPaperStatusUrl()
        {
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return "";
                }
            }

            try
            {
                // Also read directly under the root; a missing element returns the empty string.
                var paperStatus = _productDataDocument.Root.Element("CWISPaperLevelsLink");

                if (paperStatus != null)
                {
                    return paperStatus.Value;
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// returns device description string
        /// </summary>
        /// <returns></returns>
        public string GetProductDisplayString()
        {
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return "";
                }
            }

            try
            {
                // Read directly under the root; an absent element gives an empty display string
                // rather than null.
                var descriptor = _productDataDocument.Root.Element("ReleaseDescriptorWithSpaces");

                if (descriptor != null)
                {
                    return descriptor.Value;
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Determines whether a device supports legacy bidi.
        /// </summary>
        /// <returns></returns>
        public bool IsLegacyBidiJobStatusSupported()
        {
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return false;
                }
            }

            try
            {
                var capabilities = _productDataDocument.Root.Element("capabilities");
                // A missing capabilities element throws and yields false; a missing
                // LegacyBidiJobStatusSupport element is checked explicitly below.
                var bidiJobStatus = capabilities.Element("LegacyBidiJobStatusSupport");

                if (bidiJobStatus != null)
                {
                    // Only the exact, case-sensitive text "Available" enables legacy bidi job
                    // status; any other value is false.
                    return bidiJobStatus.Value == "Available";
                }

            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns the help model name based on the controller family of the current printer.
        /// </summary>
        /// <returns></returns>
        public string GetHelpModelName()
        {
            // Fallback model name, returned when the document can't be loaded, the element is
            // absent or the controller family is anything else.
            string HelpModelName = "FAMv4_O2";
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return HelpModelName;
                }
            }

            try
            {
                var capabilities = _productDataDocument.Root.Element("capabilities");
                var controllerFamily = capabilities.Element("ControllerFamily");

                if (controllerFamily != null)
                {
                    // The comparison is made case-insensitive by upper-casing first; for example
                    // "DocuSP" becomes "DOCUSP" and selects "FAMv4_P2".
                    if (controllerFamily.Value.ToUpper() == "DOCUSP")
                        return "FAMv4_P2";
                }
            }
            catch
            {
            }

            return HelpModelName;
        }

        /// <summary>
        /// This function returns a string in which you can identify the algorithm used for 
        /// Output destination bin.
        /// </summary>
        /// <returns></returns>
        public string GetOutputDestinationStringOverrideAlgorithm()
        {
            // Empty string is the result for every failure path, matching the other string
            // getters.
            string outputDestinationStringOverrideAlgorithm = "";

            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return outputDestinationStringOverrideAlgorithm;
                }
            }

            try
            {
                var capabilities = _productDataDocument.Root.Element("capabilities");
                // The value is returned as written in the XML; this class does not interpret it.
                var outputDestinationAlgorithm = capabilities.Element("OutputDestinationStringOverrideAlgorithm");

                if (outputDestinationAlgorithm != null)
                {
                    return outputDestinationAlgorithm.Value;
                }
            }
            catch
            {
            }

            return outputDestinationStringOverrideAlgorithm;
        }

        /// <summary>
        /// This function returns a string in which you can identify the controller family of the current printer. 
        /// </summary>
        /// <returns></returns>
        public string GetControllerFamily()
        {
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return "";
                }
            }

            try
            {
                var capabilities = _productDataDocument.Root.Element("capabilities");
                // Returns the raw text, unlike GetHelpModelName, which only tests this same
                // element for one family.
                var controllerFamily = capabilities.Element("ControllerFamily");

                if (controllerFamily != null)
                {
                    return controllerFamily.Value;
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// This function returns a string in which you can identify the url style of the current printer. 
        /// </summary>
        /// <returns></returns>
        public string GetUrlStyle()
        {
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return "";
                }
            }

            try
            {
                var capabilities = _productDataDocument.Root.Element("capabilities");
                // A missing capabilities element throws and is caught, giving "".
                var urlStyle = capabilities.Element("UrlStyle");

                if (urlStyle != null)
                {
                    return urlStyle.Value;
                }
            }
            catch
            {
            }

            return "";
        }


        /// <summary>
        /// This method gets the string that tells wether a device supports BIDI or not
        /// using Obrefen Latest Bidi or OpenPrintAPI bidi models. 
        /// </summary>
        /// <returns></returns>
        public string SupportBidi()
        {
            if (null == _productDataDocument)
            {
                InitializeXmlDocument();

                if (null == _productDataDocument)
                {
                    return "";
                }
            }

            try
            {
                var capabilities = _productDataDocument.Root.Element("capabilities");
                // Despite the method name, this returns the BidiStyle text itself, not a yes/no
                // flag; callers must interpret the string.
                var bidi = capabilities.Element("BidiStyle");

                if (bidi != null)
                {
                    return bidi.Value;
                }
            }
            catch
            {
            }

            return "";
        }


        /// <summary>
        /// Load XML document
        /// </summary>
        private void InitializeXmlDocument()
        {
            // This placeholder is replaced by the property bag's stream on success; if
            // GetReadStream throws, the method returns before loading.
            Stream productDataDocumentStream = new MemoryStream();

            try
            {
                productDataDocumentStream = _driverProperties.GetReadStream("ProductData.xml");
            }
            catch
            {
                // Leaves _productDataDocument null so callers fall back to their defaults.
                return;
            }

            try
            {
                // A parse failure is swallowed and the field stays null, so the next getter call
                // will try to load again.
                _productDataDocument = XDocument.Load(productDataDocumentStream);
            }
            catch
            {
            }
        }
    }
}
