using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using System.IO;

namespace Obrefen.Printers.Extensions.Common.Model
{
    /// <summary>
    /// Product Mimic Utility Class
    /// </summary>
    public class ProductMimicUtility
    {
        private IPrinterPropertyBag _driverProperties;
        /// <summary>
        /// This is loaded from ProductMimicMapping.xml on first use. It stays null after a failed
        /// load, so the next call tries again.
        /// </summary>
        private XDocument xmlMapping;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="driverProperties"></param>
        public ProductMimicUtility(IPrinterPropertyBag driverProperties)
        {
            _driverProperties = driverProperties;
        }

        /// <summary>
        /// Return base mimic based o the driver settings
        /// </summary>
        /// <param name="sBaseMimic"></param>
        /// <param name="sMimicOverlay"></param>
        /// <returns></returns>
        public bool GetBaseMimicImageName(Dictionary<string, string> currentValues,
                                            out string sBaseMimic, out string sMimicOverlay)
        {
            // Both outputs stay empty unless a base-mimic entry matches, and the method still
            // returns true in that case. False means only that the mapping file couldn't be
            // loaded.
            sMimicOverlay = "";		// default to none
            sBaseMimic = "";		// default to none

            if (null == xmlMapping)
            {
                InitializeXmlDocument();
                if (null == xmlMapping)
                {
                    return false;
                }
            }

            try
            {
                XElement baseMimics = xmlMapping.Root.Element("base-mimics");	// look in xml mapping file

                // Entries are tried in document order and the first full match wins, so more
                // specific entries must come before general ones. An entry with no child elements
                // matches any settings.
                foreach (XElement baseMimicValue in baseMimics.Elements())					// for each value in the Xml file
                {
                    if (baseMimicValue.Attribute("base") != null)			// if the xml value has a base element
                    {
                        // A base attribute takes precedence over image. If neither is present,
                        // reading image throws and the catch ends the search.
                        sBaseMimic = baseMimicValue.Attribute("base").Value;			// set the pProductMimicImageName
                    }
                    else
                    {
                        sBaseMimic = baseMimicValue.Attribute("image").Value;		// otherwise set the image value
                    }

                    // check for overlay
                    if (baseMimicValue.Attribute("overlay") != null
                        && sBaseMimic != baseMimicValue.Attribute("overlay").Value)
                    {
                        // Only an overlay that differs from the chosen base image is kept, so an
                        // overlay naming the base itself yields no overlay.
                        sMimicOverlay = baseMimicValue.Attribute("overlay").Value;			// set the overlay 
                    }
                    bool allMatch = true;
                    foreach (XElement value in baseMimicValue.Elements())					// look at all the elements in the xml file for each base
                    {
                        string mappingFeature = value.Attribute("feature").Value;						// this is the feature for the base
                        string mimicValue = value.Attribute("value").Value;

                        //get the feature mapping feature assigned
                        string realValue = "";

                        // get the driver's value for the same feature in the xml file
                        var query = currentValues.Where(dictVal => dictVal.Key.Equals(mappingFeature)).ToList();
                        // A feature absent from currentValues compares as an empty string, so it
                        // matches only a pair whose value is empty.
                        if (query.Count != 0)
                        {
                            realValue = query[0].Value;
                        }

                        // compare the mapping value from the xml file to the driver's value
                        if (!realValue.Equals(mimicValue))
                        {
                            allMatch = false;					// set match to false if one of the feature attributes dosn't match
                            break;
                        }
                    }

                    if (allMatch)							// if everything was it a match use it
                    {
                        break;
                    }
                    else
                    {
                        // clear the strings because we don't match
                        sMimicOverlay = "";
                        // Clearing here stops a rejected entry's names from reaching the caller
                        // when no later entry matches.
                        sBaseMimic = "";
                    }
                }
            }
            catch
            {
            }

            return true;
        }

        /// <summary>
        /// Get Base Mimic Stream
        /// </summary>
        /// <param name="imageName"></param>
        /// <returns></returns>
        public Stream GetBaseMimicStream(string imageName)
        {
            Stream baseMimicStream = null;
            try
            {
                // The result is null when GetReadStream throws. The returned stream is not
                // disposed here.
                baseMimicStream = _driverProperties.GetReadStream(imageName);
            }
            catch
            {
            }

            return baseMimicStream;
        }

        /// <summary>
        /// Get the tray overlay stream, what is passed in is the resource name in the config.xml from the overlay attribute
        /// </summary>
        /// <param name="trayOverlayName"></param>
        /// <returns></returns>
        public Stream GetTrayOverlayStream(string trayOverlayName)
        {
            // A null or empty name means the matched entry has no overlay, so GetReadStream is not
            // called.
            if (trayOverlayName == null || trayOverlayName.Equals(""))
            {
                // nothing is set in the embeded mimic library
                return null;
            }

            Stream yTrayOverlayStream = null;

            try
            {
                yTrayOverlayStream = _driverProperties.GetReadStream(trayOverlayName);
            }
            catch
            {
            }

            return yTrayOverlayStream;
        }


        /// <summary>
        /// Get the output bin overlay stream, what is passed in is the resource name in the config.xml from the overlay attribute
        /// </summary>
        /// <param name="outputBinOverlayName"></param>
        /// <returns></returns>
        public Stream GetOutputBinOverlayStream(string outputBinOverlayName)
        {
            // This follows the same rule as the tray overlay: with no name there is no lookup and
            // the result is null.
            if (outputBinOverlayName == null || outputBinOverlayName.Equals(""))
            {
                // nothing is set in the embeded mimic library
                return null;
            }

            Stream yOutputBinOverlayStream = null;

            try
            {
                yOutputBinOverlayStream = _driverProperties.GetReadStream(outputBinOverlayName);
            }
            catch
            {
            }

            return yOutputBinOverlayStream;
        }

        /// <summary>
        /// Get the mimic feature superset.
        /// </summary>
        /// <returns></returns>
        public List<string> GetMimicFeatureSuperset()
        {
            List<string> extractedFeatureList = new List<string>();

            if (null == xmlMapping)
            {
                InitializeXmlDocument();
                if (null == xmlMapping)
                {
                    return extractedFeatureList;
                }
            }

            // There is no try/catch here, unlike GetBaseMimicImageName, so a missing base-mimics
            // element throws to the caller. Only children named base-mimic and feature-value-pair
            // are read, whereas the matching method reads every child.
            var baseMimics = xmlMapping.Root.Element("base-mimics");	// look in xml mapping file

            IEnumerable<XElement> baseMimicList =
                from el in baseMimics.Elements("base-mimic")
                select el;

            foreach (XElement baseMimicValue in baseMimicList)					// for each value in the Xml file
            {
                IEnumerable<XElement> mimics =
                from el in baseMimicValue.Elements("feature-value-pair")
                select el;

                foreach (XElement value in mimics)					// look at all the elements in the xml file for each base
                {
                    string mappingFeature = value.Attribute("feature").Value;						// this is the feature for the base
                    // This keeps first-seen order and drops features repeated across entries.
                    if (!extractedFeatureList.Contains(mappingFeature))
                        extractedFeatureList.Add(mappingFeature);
                }
            }

            return extractedFeatureList;
        }

        /// <summary>
        /// Load XML document
        /// </summary>
        private void InitializeXmlDocument()
        {
            Stream mimicMappingDocumentStream = new MemoryStream();

            try
            {
                mimicMappingDocumentStream = _driverProperties.GetReadStream("ProductMimicMapping.xml");
            }
            catch
            {
                return;
            }

            try
            {
                xmlMapping = XDocument.Load(mimicMappingDocumentStream);
            }
            catch
            {
            }
        }
    }
}
