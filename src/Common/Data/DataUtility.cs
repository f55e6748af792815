/*
 * Static helpers that read feature identifiers, option lists, images, actions and display strings
 * from XML settings definitions into the data classes of this namespace.
 * ReadOptionsFromParentElement finds an options block by id and builds each entry through
 * ReadOptionFromParentElement, which in turn gets its image and action from ReadImageFromParent
 * and ReadActionFromParent. Most readers catch every exception and fall back to null, an empty
 * list or an empty StringData, so malformed XML gives missing data rather than an error. The
 * boolean, option-id, image, action and optional-enum readers have no catch, so exceptions from
 * them reach whoever called them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using ObbeNo;
using Obrefen.Printers.Extensions.DCAMode;
using Obrefen.Printers.Extensions.MetroDCA;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.Localization;
using Obrefen.Printers.Extensions.Common.Logging;
using System.Xml.Linq;

namespace Obrefen.Printers.Extensions.Common.Data
{
	public class DataUtility
    {
        /// <summary>
        /// Shortcut for the overload below, reading the child element named "feature".
        /// </summary>
        public static FeatureIdentifierClr ReadFeatureFromParentElement(XElement xParentElement)
        {
            return ReadFeatureFromParentElement(xParentElement, "feature");
        }

        public static FeatureIdentifierClr ReadFeatureFromParentElement(XElement xParentElement, string elementName)
        {
            try
            {
                // A missing child makes Element return null, so .Value throws and the catch turns
                // it into a null result, as it does any failure inside
                // ConstructFromXmlFeatureElement.
                string sTemp = xParentElement.Element(elementName).Value;
                return FeatureIdentifierClr.ConstructFromXmlFeatureElement(sTemp);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// The tag name comes first here, and a missing element is tested explicitly instead of
        /// relying on a thrown exception; in both methods the result is null either way.
        /// </summary>
        public static FeatureIdentifierClr ReadOptionalFeatureFromParentElement(string tagName, XElement xParentElement)
        {
            try
            {
                XElement element = xParentElement.Element(tagName);
                if (element == null) return null;
                string sTemp = element.Value;
                return FeatureIdentifierClr.ConstructFromXmlFeatureElement(sTemp);

            }
            catch (Exception)
            {
            }

            return null;
        }

        public static List<string> ReadOptionIdsFromParentElement(XElement xParentElement)
        {
            List<string> optionIds = new List<string>();

            // Only direct children named options are visited, and duplicates are kept in document
            // order; each one needs an id attribute, or Attribute returns null and .Value throws
            // out of this method, since nothing here catches it.
            IEnumerable<XElement> optionsElements = xParentElement.Elements("options");
            foreach (XElement optionId in optionsElements)
            {
                optionIds.Add(optionId.Attribute("id").Value);             
            }

            return optionIds;
        }

        /// <summary>
        /// Looks up the options block whose id attribute equals optionsId and returns its option
        /// entries, reporting that block's flags and images through the out parameters.
        /// </summary>
        public static List<OptionData> ReadOptionsFromParentElement(string optionsId, XElement xOptionDefinitionsElement, out bool allowDynamicValues, out ImageData dynamicValueImage, out bool addCustomValueItem, out ImageData customValueImage)
        {
            // The out values are set before the try, so callers see false and null whenever
            // parsing aborts.
            allowDynamicValues = false;
            dynamicValueImage = null;
            addCustomValueItem = false;
            customValueImage = null;
            var options = new List<OptionData>();
            try
            {
                // The string cast gives null for a block without an id attribute, so such blocks
                // never match; First throws when nothing matches, and the catch then returns an
                // empty list.
                IEnumerable<XElement> elements = xOptionDefinitionsElement.Elements("options").Where(optionsElements => (string)optionsElements.Attribute("id") == optionsId);
                XElement selectedOptionsElement = elements.First<XElement>();

                // allow-dynamic-values is required, so a block without it yields an empty list
                // with every out value at its default, while add-custom-value-item below is
                // optional; only the exact text "true" counts as true.
                allowDynamicValues = selectedOptionsElement.Attribute("allow-dynamic-values").Value == "true";
                XAttribute addCustomValueItemAttr = selectedOptionsElement.Attribute("add-custom-value-item");
                if (addCustomValueItemAttr != null)
                {
                    addCustomValueItem = addCustomValueItemAttr.Value == "true";
                }
                IEnumerable<XElement> optionsElements = selectedOptionsElement.Elements("option");

                foreach (XElement element in optionsElements)
                {
                    // ReadOptionFromParentElement returns null for an option it cannot read, and
                    // that null is still added, so callers can find null entries in the list.
                    var data = ReadOptionFromParentElement(element, xOptionDefinitionsElement);
                    options.Add(data);
                }

                // These run after the options loop, so if an earlier step throws both images stay
                // null even when their elements exist.
                dynamicValueImage = ReadImageFromParent(selectedOptionsElement, "dynamic-value-image");
                customValueImage = ReadImageFromParent(selectedOptionsElement, "custom-value-image");
            }
            catch (Exception)
            {
            }
            return options;
        }

        /// <summary>
        /// Builds one OptionData from an option element, returning null if any exception occurs
        /// while reading it.
        /// </summary>
        public static OptionData ReadOptionFromParentElement(XElement xParentElement, XElement xOptionDefinitionsElement)
        {
            try
            {
                OptionData optionData = new OptionData();
                // DisplayData is always created, so an option without a display-string still
                // carries a StringData from the parameterless constructor rather than null.
                optionData.DisplayData = new StringData();

                XElement xDisplayStringElement = xParentElement.Element("display-string");
                if (xDisplayStringElement != null)
                {
                    optionData.DisplayData.BaseString = xDisplayStringElement.Value;
                    XAttribute attr = xDisplayStringElement.Attribute("string-request");
                    if (attr != null)
                    {
                        optionData.DisplayData.Request = StringData.GetStringRequestEnum(attr.Value);
                    }
                }
               
                optionData.Image = ReadImageFromParent(xParentElement);
                optionData.Action = ReadActionFromParent(xParentElement);
                // Both flags fall back to false when their child elements are absent, and only the
                // exact text "true" sets them.
                optionData.IsForSummaryPurposesOnly = ReadBooleanFromParentElement(xParentElement, "for-summary-purposes-only", false);
                optionData.IsDefaultValue = ReadBooleanFromParentElement(xParentElement, "is-default", false);
                // The value child is required: without it .Value throws and the whole option comes
                // back null. An empty value leaves ValueEnum at its type's default instead of
                // being converted.
                string valueString = xParentElement.Element("value").Value;
                if (!"".Equals(valueString))
                {
                    optionData.ValueEnum = DataModelIdsClr.DataModelIds.ConvertValueEnumString(valueString);
                }

                return optionData;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the option nested at unspecified-value/option, or null when either element is
        /// absent or reading throws.
        /// </summary>
        public static OptionData ReadUnspecifiedOptionValueFromParentElement(XElement xParentElement, XElement xOptionDefinitionsElement)
        {
            try
            {
                OptionData optionData = new OptionData();

                XElement unspecifiedValueElement = xParentElement.Element("unspecified-value");
                if (unspecifiedValueElement != null)
                {
                    XElement xOptionElement = unspecifiedValueElement.Element("option");
                    if (xOptionElement != null)
                    {
                        // ReadOptionFromParentElement may itself return null, which is passed
                        // straight back to the caller.
                        optionData = ReadOptionFromParentElement(xOptionElement, xOptionDefinitionsElement);
                        return optionData;
                    }
                }

            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Only the exact, case-sensitive text "true" gives true, so "True" or "1" read as false;
        /// defaultValue applies only when the element is absent.
        /// </summary>
        public static bool ReadBooleanFromParentElement(XElement xParentElement, string sElementName, bool defaultValue)
        {
            XElement booleanValue = xParentElement.Element(sElementName);
            if (booleanValue != null)
            {
                return booleanValue.Value == "true";
            }

            return defaultValue;
        }

        public static ImageData ReadImageFromParent(XElement xParentElement)
        {
            return ReadImageFromParent(xParentElement, "image");
        }

        /// <summary>
        /// Returns null when the element is absent; otherwise Source is the element's text and
        /// Request is set from the optional image-request attribute.
        /// </summary>
        public static ImageData ReadImageFromParent(XElement xParentElement, string sElementName)
        {
            ImageData imageData = null;
            XElement imageElement = xParentElement.Element(sElementName);

            if (imageElement != null)
            {
                imageData = new ImageData();
                imageData.Source = imageElement.Value;
                XAttribute attr = imageElement.Attribute("image-request");
                if (attr != null)
                {
                    // The comparisons are exact and case-sensitive; a value matching none of them
                    // leaves Request at the NONE set by the ImageData constructor.
                    if (attr.Value == "fixed-summery-image")
                    {
                        imageData.Request = ImageRequest.FIXED_SUMMERY_IMAGE;
                    }
                    else if (attr.Value == "option-based")
                    {
                        imageData.Request = ImageRequest.OPTION_BASED;
                    }
                    else if (attr.Value == "paper")
                    {
                        imageData.Request = ImageRequest.PAPER;
                    }
                    else if (attr.Value == "two-sided-with-orientation")
                    {
                        imageData.Request = ImageRequest.TWO_SIDED_WITH_ORIENTATION;
                    }
                    else if (attr.Value == "finishing-with-orientation")
                    {
                        imageData.Request = ImageRequest.FINISHING_WITH_ORIENTATION;
                    }
                    else if (attr.Value == "unspecified-media-type")
                    {
                        imageData.Request = ImageRequest.UNSPECIFIED_MEDIA_TYPE;
                    }
                    else if (attr.Value == "unspecified-media-color")
                    {
                        imageData.Request = ImageRequest.UNSPECIFIED_MEDIA_COLOR;
                    }
                    else if (attr.Value == "color-mono")
                    {
                        imageData.Request = ImageRequest.COLOR_MONO;
                    }
                    else if (attr.Value == "bypass-tray-pick-by-tray")
                    {
                        imageData.Request = ImageRequest.BYPASS_TRAY_PICK_BY_TRAY;
                    }
                }
            }

            return imageData;
        }

        /// <summary>
        /// Returns null when there is no action child; otherwise the element goes to
        /// ActionData.InitializeFromXml with no catch around it here.
        /// </summary>
        public static ActionData ReadActionFromParent(XElement xParentElement)
        {
            ActionData actionData = null;
            XElement actionElement = xParentElement.Element("action");

            if (actionElement != null)
            {
                actionData = new ActionData();
                actionData.InitializeFromXml(actionElement);
            }

            return actionData;
        }

        /// <summary>
        /// Finds the named child and reads its action child, so a missing child and a missing
        /// action both give null.
        /// </summary>
        public static ActionData ReadActionDataFromGrandparentElement(XElement xGrandParentElement, string sParentElement)
        {
            try
            {
                XElement xParentElement = xGrandParentElement.Element(sParentElement);
                if (xParentElement != null)
                {
                    return ReadActionFromParent(xParentElement);
                    
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Reads the label child's display-string; a missing label gives an empty StringData
        /// because returnNullIfNotFound keeps its false default.
        /// </summary>
        public static StringData ReadLabelFromParentElement(XElement xParentElement)
        {
            return ReadStringDataFromGrandparentElement(xParentElement, "label");
        }

        public static StringData ReadFeatureNameFromParentElement(XElement xParentElement)
        {
            return ReadStringDataFromGrandparentElement(xParentElement, "feature-name");
        }

        /// <summary>
        /// Builds a StringData from the display-string inside the named child, together with its
        /// optional string-request and can-change-at-runtime attributes.
        /// </summary>
        public static StringData ReadStringDataFromGrandparentElement(XElement xGrandParentElement, string sParentElement, bool returnNullIfNotFound = false)
        {
            try
            {
                XElement xParentElement = xGrandParentElement.Element(sParentElement);
                if (xParentElement != null)
                {
                    // If display-string is absent this .Value throws and control reaches the same
                    // fallback as a missing parent element.
                    String displayString = xParentElement.Element("display-string").Value;
                    String requestString = null;
                    XAttribute attr = xParentElement.Element("display-string").Attribute("string-request");
                    if (attr != null)
                    {
                        requestString = attr.Value;
                    }
                    bool canChangeAtRuntime = false;
                    XAttribute attr2 = xParentElement.Element("display-string").Attribute("can-change-at-runtime");
                    if (attr2 != null)
                    {
                        // can-change-at-runtime becomes true only for the exact text "true"; any
                        // other value or no attribute leaves it false.
                        if (attr2.Value == "true")
                        {
                            canChangeAtRuntime = true;
                        }
                    }

                    return new StringData(displayString, requestString, canChangeAtRuntime);
                 }
            }
            catch (Exception)
            {
            }

            // A missing parent element and any exception both end here: null when
            // returnNullIfNotFound is set, otherwise an empty StringData.
            if (returnNullIfNotFound){
                return null;
            }
            return new StringData();
        }

        /// <summary>
        /// Returns the child's full text, null when the child is absent, and an empty string only
        /// when an exception occurs, for example when xGrandParentElement itself is null.
        /// </summary>
        public static string ReadStringFromGrandparentElement(XElement xGrandParentElement, string sParentElement)
        {
            try
            {
                String result = null;
                XElement xParentElement = xGrandParentElement.Element(sParentElement);
                if (xParentElement != null)
                {
                    result = xParentElement.Value;
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// The nullable result lets callers tell an absent element (null) from a present one; an
        /// empty element's text is still passed to ConvertValueEnumString, whereas
        /// ReadOptionFromParentElement skips empty values.
        /// </summary>
        public static DataModelIdsClr.ValueEnum? ReadOptionalValueEnumFromParent(XElement xParentElement, string sElementName)
        {
            XElement element = xParentElement.Element(sElementName);
            if (element != null)
            {
                string valueString = element.Value;
                return DataModelIdsClr.DataModelIds.ConvertValueEnumString(valueString);
            }
            else
            {
                return null;
            }
        }
    }
}
