using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using System.IO;         // for memory stream
using ObbeNo;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;

namespace Obrefen.Printers.Extensions.Common.Model
{
    using StringsKey = System.Tuple<string, string>;       //Tuple<Context, value>
    using StringsValue = System.String;
    using StringsDictionary = Dictionary<System.Tuple<string, string>, string>;        //Tuple<Context, Resource>

    /// <summary>
    /// StringOverride Utility having methods to retrieve string overrides from product based xml file
    /// </summary>
    public class StringOverrideUtility
    {
        /// <summary>
        /// This flag is set before the load is attempted, so a missing or unparsable file is never
        /// retried and lookups keep returning null.
        /// </summary>
        private bool _isInitialized = false;
        /// <summary>
        /// This context is given to overrides that have no context attribute, and the two-argument
        /// lookup accepts it for any feature.
        /// </summary>
        private const string ALL_CONTEXTS = "_all_";
        private IPrinterPropertyBag _driverProperties;
        private XDocument xDocStringOverrides;

        /// <summary>
        /// The key is (context, keyword) and the value is the override text; it is filled once from
        /// the document.
        /// </summary>
        StringsDictionary stringOverridesDictionary = new StringsDictionary();

        private IDictionaryServices _dictionaryServices;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="driverProperties"></param>
        public StringOverrideUtility(IPrinterPropertyBag driverProperties, IDictionaryServices dictionaryServices)
        {
            _driverProperties = driverProperties;
            _dictionaryServices = dictionaryServices;
        }

        /// <summary>
        /// Method will match all possible overrides based on stringOverridesDictionary and returns the most suitable on  
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetStringOverride(DataModelIdsClr.FeatureEnum feature, DataModelIdsClr.ValueEnum value)
        {
            // Null means no override, including when the file can't be loaded.
            if (null == xDocStringOverrides)
            {
                InitializeXmlDocument();
                if (null == xDocStringOverrides)
                {
                    return null;
                }
            }
            try
            {
                if (null != stringOverridesDictionary)
                {
                    string cpssFeature = _dictionaryServices.GetCoreIdentifierForFeatureEnum(feature);
                    string cpssValue = _dictionaryServices.GetCoreIdentifierForValueEnum(feature, value);
                    // A feature-specific entry and an _all_ entry can both match; whichever the
                    // dictionary enumerates first is returned. Comparisons are ordinal and
                    // case-sensitive.
                    var query = stringOverridesDictionary.Where(keyValuePair => keyValuePair.Key.Item2.Equals(cpssValue) &&
                        (keyValuePair.Key.Item1.Equals(cpssFeature) || keyValuePair.Key.Item1.Equals(ALL_CONTEXTS))).ToList();
                    if (null != query && query.Count > 0)
                        return query[0].Value;// retrive overriden value
                    else
                        return null;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Method will match all possible overrides based on stringOverridesDictionary and returns the most suitable on
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        public string GetStringOverride(DataModelIdsClr.FeatureEnum feature)
        {
            if (null == xDocStringOverrides)
            {
                InitializeXmlDocument();
                if (null == xDocStringOverrides)
                {
                    return null;
                }
            }
            try
            {
                if (null != stringOverridesDictionary)
                {
                    string cpssFeature = _dictionaryServices.GetCoreIdentifierForFeatureEnum(feature);
                    // This overload compares the keyword with the feature's identifier and ignores
                    // context entirely.
                    var query = stringOverridesDictionary.Where(keyValuePair => keyValuePair.Key.Item2.Equals(cpssFeature)).ToList();
                    if (null != query && query.Count > 0)
                        return query[0].Value;// retrive overriden value
                    else
                        return null;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Init Xml Document
        /// </summary>
        private void InitializeXmlDocument()
        {
            // Although this method is not thread safe, the perf loss is not significant considering one time initialization
            // and infrequent method invokations.
            if (_isInitialized) // To avoid loading xml again and again.
            {
                return;
            }
            _isInitialized = true;

            Stream stringOverrideDocumentStream = new MemoryStream();
            try
            {
                stringOverrideDocumentStream = _driverProperties.GetReadStream("ProductStringOverrides.xml");
            }
            catch
            {
                return;
            }

            try
            {
                // CreateStringOverrideDictionary runs inside this try, so an exception while
                // building is swallowed too. That leaves the document set and the dictionary
                // partly filled.
                xDocStringOverrides = XDocument.Load(stringOverrideDocumentStream);
                if (null != xDocStringOverrides)
                {
                    // After loading the file , immediately create a dictionary having a tuple key and string value.
                    CreateStringOverrideDictionary();
                }
            }
            catch
            {
                //Problem while loading Ux strings override file
            }
        }

        /// <summary>
        /// Once the xdocStringOverrides is loaded, this should be called to create the in-memory dictionary
        /// which holds the string overrides.
        /// </summary>
        private void CreateStringOverrideDictionary()
        {
            // The root will have all the child nodes in the format of
            // <override context='feature' keyword="value">Override String</override>
            // Each node is read and stored in the dictionary with Tuple key 
            foreach (XElement xeOverride in xDocStringOverrides.Root.Elements("override"))
            {
                string context = ALL_CONTEXTS;

                XAttribute attribContext = xeOverride.Attribute("context");
                if (attribContext != null)
                {
                    context = attribContext.Value;
                }

                // An override without a keyword attribute throws here, which ends the build at
                // that element.
                string keyword = xeOverride.Attribute("keyword").Value;
                // Value joins all the text inside the element, including the text of any child
                // elements.
                string value = xeOverride.Value;

                // Add throws on a repeated (context, keyword) pair, which also ends the build, so
                // later overrides are absent.
                stringOverridesDictionary.Add(System.Tuple.Create(context, keyword), value);   //Key - Tuple<Context, keyword>
            }
        }
    }  // StringOverrideUtility
}
