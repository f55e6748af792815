/*
 * Builds the description of an option control from a molecule XML element. The constructor records
 * the vertical spacing, presets Style to SIMPLE and then parses the element's
 * "option-molecule-data" child. Parsing looks up each listed option id in a separate
 * option-definitions element through DataUtility and gathers the results in one list, along with
 * presentation, style, label, image and flag values. All parsing runs inside one catch-all block,
 * so a throw keeps the values set before it and leaves defaults for the rest. The layout
 * properties at the end are never read from XML.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Xml = System.Xml.Linq;

using Obrefen;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Utility;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class OptionMoleculeData
    {
        // ------------------------
        // constructor methods
        // ------------------------
        public OptionMoleculeData(Xml.XElement xMoleculeElement, Xml.XElement xOptionDefinitionsElement, string verticalSpacing = null)
        {
            VerticalSpacing = verticalSpacing;
            // Set before parsing so that a missing style element, or a throw anywhere in
            // InitializeFromXml, still leaves SIMPLE.
            Style = StyleType.SIMPLE;
            InitializeFromXml(xMoleculeElement, xOptionDefinitionsElement);
        }

        // ------------------------
        // private methods
        // ------------------------
        private void InitializeFromXml(Xml.XElement xMoleculeElement, Xml.XElement xOptionDefinitionsElement)
        {
            // Any exception from here on is swallowed, and the steps after the failing one are
            // skipped. For example, if reading options throws, StateId stays null and
            // IsJobContextOnly stays false.
            try
            {
                Xml.XElement xOptionMoleculeDataElement = xMoleculeElement.Element("option-molecule-data");
                this.Feature = DataUtility.ReadFeatureFromParentElement(xOptionMoleculeDataElement);
                this.FeatureName = DataUtility.ReadFeatureNameFromParentElement(xOptionMoleculeDataElement);

                string presentationELem;
                try
                {
                    // A missing presentation element makes Element return null and .Value throw,
                    // which the catch turns into COMBO_BOX. An unrecognized value reaches the
                    // default case and leaves Presentation at its zero value, which is also
                    // COMBO_BOX.
                    presentationELem = xOptionMoleculeDataElement.Element("presentation").Value;
                    switch (presentationELem)
                    {
                        case "combo-box":
                            this.Presentation = PresentationType.COMBO_BOX;
                            break;

                        case "checked-combo-box":
                            this.Presentation = PresentationType.CHECKED_COMBO_BOX;
                            break;

                        // The markup value here is "list". Matching is exact and case-sensitive
                        // for every case in this switch.
                        case "list":
                            this.Presentation = PresentationType.LIST_BOX;
                            break;

                        case "radio-button":
                            this.Presentation = PresentationType.RADIO_BUTTON;
                            break;

                        case "boolean-radio-button":
                            this.Presentation = PresentationType.BOOLEAN_RADIO_BUTTON;
                            break;

                        default:
                            break;
                    }
                }
                catch (Exception)
                {
                    this.Presentation = PresentationType.COMBO_BOX;
                }

                try
                {
                    Xml.XElement xStyleElement = xOptionMoleculeDataElement.Element("style");
                    // Without a style element the SIMPLE preset from the constructor remains. Any
                    // text other than "boxed" or "popup" also yields SIMPLE.
                    if (xStyleElement != null)
                    {
                        switch (xStyleElement.Value)
                        {
                            case "boxed":
                                this.Style = StyleType.BOXED;
                                break;

                            case "popup":
                                this.Style = StyleType.POPUP;
                                break;

                            default:
                                this.Style = StyleType.SIMPLE;
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }

                // The params element and its feature-modifier attribute are both optional. When
                // either is absent, FeatureModifier stays null.
                Xml.XElement xParamsElement = xOptionMoleculeDataElement.Element("params");
                if (xParamsElement != null)
                {
                    Xml.XAttribute xFeatureTypeAttribute = xParamsElement.Attribute("feature-modifier");
                    if (xFeatureTypeAttribute != null)
                    {
                        FeatureModifier = xFeatureTypeAttribute.Value;
                    }
                }

                this.Label = DataUtility.ReadLabelFromParentElement(xOptionMoleculeDataElement);
                this.Image = DataUtility.ReadImageFromParent(xOptionMoleculeDataElement);

                // Each id adds its options in order, so the list is the concatenation across all
                // ids, with no duplicate check.
                var optionIds = DataUtility.ReadOptionIdsFromParentElement(xOptionMoleculeDataElement);
                foreach (var optionId in optionIds)
                {
                    bool allowDynamicValues;
                    ImageData dynamicValueImage;
                    bool addCustomValueItem;
                    ImageData customValueImage;

                    _options.AddRange(DataUtility.ReadOptionsFromParentElement(optionId, xOptionDefinitionsElement, out allowDynamicValues, out dynamicValueImage, out addCustomValueItem, out customValueImage));

                    // These are overwritten on every pass, so with several ids only the last id's
                    // out values survive. With no ids they keep false and null.
                    this.AllowDynamicValues = allowDynamicValues;
                    this.DynamicValueImage = dynamicValueImage;
                    this.AddCustomValueItem = addCustomValueItem;
                    this.CustomValueImage = customValueImage;
                }

                // state-id and job-context-only are read from the molecule element itself, not
                // from its option-molecule-data child.
                Xml.XAttribute xStateIdAttribute = xMoleculeElement.Attribute("state-id");
                if (xStateIdAttribute != null)
                {
                    this.StateId = xStateIdAttribute.Value;
                }

                Xml.XAttribute xJobContextOnlyAttribute = xMoleculeElement.Attribute("job-context-only");
                if (xJobContextOnlyAttribute != null)
                {
                    // The comparison is exact and case-sensitive: "true" gives true, while "True"
                    // or "1" give false.
                    this.IsJobContextOnly = (xJobContextOnlyAttribute.Value == "true");
                }
                else
                {
                    this.IsJobContextOnly = false;
                }
            }
            catch (Exception)
            {
            }
        }

        // ------------------------
        // properties
        // ------------------------
        private List<OptionData> _options = new List<OptionData>();
        /// <summary>
        /// Returns the instance's own list rather than a copy, so callers that add or remove items
        /// change this object's options.
        /// </summary>
        public List<OptionData> Options
        {
            get
            {
                return _options;
            }
        }

        /// <summary>
        /// Nothing in this class fills this list. As with Options, the getter hands out the live
        /// list.
        /// </summary>
        private List<String> _flags = new List<String>();
        public List<String> Flags
        {
            get
            {
                return _flags;
            }
        }

        public FeatureIdentifierClr Feature
        {
            get;
            set;
        }

        /// <summary>
        /// COMBO_BOX is the first member and therefore the zero value. Presentation holds it
        /// whenever the parser leaves it unassigned.
        /// </summary>
        public enum PresentationType
        {
            COMBO_BOX,
            RADIO_BUTTON,
            BOOLEAN_RADIO_BUTTON,
            LIST_BOX,
            CHECKED_COMBO_BOX
        }
        public PresentationType Presentation
        {
            get;
            set;
        }

        public enum StyleType
        {
            SIMPLE,
            BOXED,
            POPUP
        }
        public StyleType Style
        {
            get;
            set;
        }

        public StringData Label
        {
            get;
            set;
        }
        public StringData FeatureName
        {
            get;
            set;
        }
        public string StateId
        {
            get;
            set;
        }
        public ImageData Image
        {
            get;
            set;
        }
        public bool AllowDynamicValues
        {
            get;
            set;
        }
        public ImageData DynamicValueImage
        {
            get;
            set;
        }
        public bool AddCustomValueItem
        {
            get;
            set;
        }
        public ImageData CustomValueImage
        {
            get;
            set;
        }
        public string VerticalSpacing
        {
            get;
            set;
        }
        public string FeatureModifier
        {
            get;
            set;
        }
        public bool IsJobContextOnly
        {
            get;
            set;
        }

        /// <summary>
        /// This property and the ones below are not set by InitializeFromXml. They start as a zero
        /// Thickness, false or 0.0 until a caller assigns them.
        /// </summary>
        public Thickness RadioButtonMargin
        {
            get;
            set;
        }
        public Thickness RadioButtonImageMargin
        {
            get;
            set;
        }
        public Thickness RadioButtonTextMargin
        {
            get;
            set;
        }
        public Boolean UseTransparentBackground
        {
            get;
            set;
        }
        public Boolean UseBoldFont
        {
            get;
            set;
        }

        public double RadioButtonWidth
        {
            get;
            set;
        }
    }
}
