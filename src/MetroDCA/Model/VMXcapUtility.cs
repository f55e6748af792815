/*
 * Loads the driver's "product.xcp" XML from the printer extension context's driver property bag
 * once, in the constructor, and answers capability queries against it. Each query walks a fixed
 * element path under the root, starting at "capabilities-attributes",
 * "default-settings-attributes" or "supplemental-defaults", and compares or collects element text.
 * Failures are swallowed, whether a stream that can't be read, a missing element or an unparsable
 * number. The methods then return null, false, an empty list or the text "unspecified" instead of
 * throwing. Some methods test for a loaded document first, and the rest rely on the catch when it
 * is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.IO;
using System.Xml.Linq;

using Microsoft.Samples.Printing.PrinterExtension.Types;
using Microsoft.Samples.Printing.PrinterExtension;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    public class VMXcapUtility
    {
        private PrinterExtensionContext _printContext;
        /// <summary>
        /// Stays null when the property bag is missing or loading fails, and every query then
        /// reports that nothing is known.
        /// </summary>
        private XDocument _xcapDocument;

        public VMXcapUtility(PrinterExtensionContext args)
        {
            _printContext = args;
            IPrinterPropertyBag readBag = args.DriverProperties;
            if (readBag != null)
            {
                try
                {
                    // The stream is disposed right after loading, since XDocument.Load reads the
                    // whole document into memory.
                    using (Stream prodSpec = readBag.GetReadStream("product.xcp"))
                    {
                        _xcapDocument = XDocument.Load(prodSpec);
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Return the min & Max range for the given feature
        /// </summary>
        /// <returns>Tuple of min and max values if any otherwise null</returns>
        public Tuple<int, int> GetIntegerRange(string sFeature)
        {
            if (_xcapDocument == null) { return null; }

            try
            {
                // For feature "x" this reads capabilities-attributes/x-length, then its
                // lower-bound and upper-bound children. If an element is missing or a bound is not
                // an integer, the result is null.
                XElement valueElement = _xcapDocument.Root.Element("capabilities-attributes").Element(sFeature + "-length");
                string minimum = valueElement.Element("lower-bound").Value;
                string maximum = valueElement.Element("upper-bound").Value;
                int intMinimum = int.Parse(minimum);
                int intMaximum = int.Parse(maximum);

                return new Tuple<int, int>(intMinimum, intMaximum);
            }
            catch { }

            return null;
        }


        /// <summary>
        /// Return if a feature is supported on job level set by the xcp
        /// </summary>
        /// <returns>if the feature is supported</returns>
        public bool IsJobLevelFeatureSupported(string sFeature)
        {
            if (_xcapDocument == null) { return false; }

            try
            {
                XElement valuesElement = _xcapDocument.Root.Element("capabilities-attributes").Element("job-creation-attributes-supported");
                IEnumerable<XElement> features = valuesElement.Elements();
                foreach (XElement featureInXcp in features)
                {
                    // Matching is an exact, case-sensitive comparison of each child's text with
                    // the feature name. Element names are not checked, and the first match returns
                    // true.
                    if (featureInXcp.Value == sFeature)
                    {
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }

        public bool IsMediaColFeatureSupported(string sFeature)
        {
            if (_xcapDocument == null) { return false; }

            try
            {
                // This follows the same pattern as the job-level check, reading the children of
                // media-col-supported.
                XElement valuesElement = _xcapDocument.Root.Element("capabilities-attributes").Element("media-col-supported");
                IEnumerable<XElement> features = valuesElement.Elements();
                foreach (XElement featureInXcp in features)
                {
                    if (featureInXcp.Value == sFeature)
                    {
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Return if an installable option feature is supported as set by the xcp
        /// </summary>
        /// <returns>if the feature is supported</returns>
        public bool IsInstallableOptionFeatureSupported(string sFeature)
        {
            if (_xcapDocument == null) { return false; }

            try
            {
                // Installable options are read from the installable-options-actual-col-supported
                // list and matched by text.
                XElement valuesElement = _xcapDocument.Root.Element("capabilities-attributes").Element("installable-options-actual-col-supported");
                IEnumerable<XElement> features = valuesElement.Elements();
                foreach (XElement featureInXcp in features)
                {
                    if (featureInXcp.Value == sFeature)
                    {
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }


        /// <summary>
        /// Return if a feature is required on job level set by the xcp
        /// </summary>
        /// <returns>if the feature is required</returns>
        public bool IsJobLevelFeatureRequired(string sFeature)
        {
            if (_xcapDocument == null) { return false; }

            try
            {
                // Required features come from attributes-required and are matched by text in the
                // same way.
                XElement valuesElement = _xcapDocument.Root.Element("capabilities-attributes").Element("attributes-required");
                IEnumerable<XElement> features = valuesElement.Elements();
                foreach (XElement featureInXcp in features)
                {
                    if (featureInXcp.Value == sFeature)
                    {
                        return true;
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Return the Supported options for the given feature
        /// </summary>
        /// <returns>List of option values if any otherwise it returns an empty list</returns>
        public List<string> GetSupportedJobLevelValues(string sFeature)
        {
            List<string> supportedValues = new List<string>();

            // There is no document check here. A null document throws inside the try and yields
            // the empty list.
            try
            {
                // Children of "<feature>-supported" are collected in document order. If that
                // element is missing, the list stays empty.
                XElement valuesElement = _xcapDocument.Root.Element("capabilities-attributes").Element(sFeature + "-supported");
                IEnumerable<XElement> features = valuesElement.Elements();
                foreach (XElement featureInXcp in features)
                {
                    supportedValues.Add(featureInXcp.Value);
                }
            }
            catch { }

            return supportedValues;
        }

        public List<string> GetSupportedInstallableOptionValues(string sFeature)
        {
            List<string> supportedValues = new List<string>();

            try
            {
                // This reads "<feature>-possible" nested under
                // installable-options-actual-col-context. A missing level at any step yields the
                // empty list.
                XElement valuesElement = _xcapDocument.Root.Element("capabilities-attributes").Element("installable-options-actual-col-context").Element(sFeature +"-possible");
                IEnumerable<XElement> features = valuesElement.Elements();
                foreach (XElement featureInXcp in features)
                {
                    supportedValues.Add(featureInXcp.Value);
                }
            }
            catch { }

            return supportedValues;
        }
        /// <summary>
        /// Return the default for the given feature
        /// </summary>
        /// <returns>The default value is returns is unspecified if no default is specified</returns>
        public string GetDefaultJobLevelOptionValue(string sFeature)
        {
            try
            {
                XElement defaultElement = _xcapDocument.Root.Element("default-settings-attributes").Element(sFeature);
                // A missing element gives "unspecified", but an element that exists with empty
                // text returns "" instead.
                if (defaultElement != null)
                {
                    return defaultElement.Value;
                }
            }
            catch { }

            return "unspecified";
        }

        public string GetDefaultMediaColValue(string sFeature)
        {
            try
            {
                // The media-col under default-settings-attributes is tried first, then the one
                // under supplemental-defaults. If default-settings-attributes itself is absent,
                // the chained Element call throws, the supplemental lookup is skipped and
                // "unspecified" is returned.
                XElement defaultElement = _xcapDocument.Root.Element("default-settings-attributes").Element("media-col");
                if (defaultElement != null)
                {
                    XElement featureDefault = defaultElement.Element(sFeature);
                    if (featureDefault != null)
                    {
                        return featureDefault.Value;
                    }
                }

                // A missing supplemental-defaults element also throws into the catch, so the
                // result is "unspecified".
                defaultElement = _xcapDocument.Root.Element("supplemental-defaults").Element("media-col");
                if (defaultElement != null)
                {
                    XElement featureDefault = defaultElement.Element(sFeature);
                    if (featureDefault != null)
                    {
                        return featureDefault.Value;
                    }
                }
            }
            catch { }

            return "unspecified";
        }

        /// <summary>
        /// Return the Supported media weight range from the config file
        /// </summary>
        public List<int> GetSupportedMediaWeights()
        {
            List<int> supportedValues = new List<int>();

            if (_xcapDocument == null) { return supportedValues; }

            try
            {
                XElement element = _xcapDocument.Root.Element("capabilities-attributes").Element("media-weight-metric-supported");

                if(element == null) { return supportedValues; }

                // Only ranges whose lower and upper bound text are identical become weights, so a
                // true range such as 60..120 is skipped. The comparison is on text, so "080" and
                // "80" count as different. An unparsable bound ends the loop and keeps the weights
                // already added.
                foreach (XElement range in element.Elements("value"))
                {
                    string lower = range.Element("lower-bound").Value;
                    string upper = range.Element("upper-bound").Value;

                    if (lower == upper)
                    {
                        supportedValues.Add(int.Parse(lower));
                    }
                }
            }
            catch { }

            // Sorting happens after the try, so partial results are also returned in ascending
            // order. Duplicates are kept.
            supportedValues.Sort();

            return supportedValues;
        }
    }
}
