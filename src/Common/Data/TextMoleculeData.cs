/*
 * Reads a text display molecule. The constructor stores the vertical spacing, then
 * InitializeFromXml reads, in order, the "text-molecule-data" child's text, the params element's
 * style and line-count attributes, the molecule's state id and job-context flag, and finally an
 * optional feature. All steps share one catch-all block, so each step runs only if every earlier
 * one succeeded.
 */
using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Xml = System.Xml.Linq;

using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Utility;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class TextMoleculeData
    {
        // ------------------------
        // constructor methods
        // ------------------------
        public TextMoleculeData(Xml.XElement xMoleculeElement, string verticalSpacing = null)
        {
            VerticalSpacing = verticalSpacing;
            InitializeFromXml(xMoleculeElement);
        }

        // ------------------------
        // public properties
        // ------------------------
        public StringData Text
        {
            get;
            set;
        }
        /// <summary>
        /// Kept as the raw attribute text; nothing here checks it against a fixed set.
        /// </summary>
        public string Style
        {
            get;
            set;
        }
        public string NumberOfLines
        {
            get;
            set;
        }
        public string StateId
        {
            get;
            set;
        }
        public string VerticalSpacing
        {
            get;
            set;
        }
        public Boolean IsJobContextOnly
        {
            get;
            set;
        }

        public FeatureIdentifierClr Feature
        {
            get;
            set;
        }

        // ------------------------
        // private methods
        // ------------------------
        private void InitializeFromXml(Xml.XElement xMoleculeElement)
        {
            try
            {
                Xml.XElement xTextMoleculeDataElement = xMoleculeElement.Element("text-molecule-data");
                this.Text = DataUtility.ReadStringDataFromGrandparentElement(xTextMoleculeDataElement, "text", false);

                Xml.XElement xParamsElement = xTextMoleculeDataElement.Element("params"); // there's no restriction in the scheme on there being more than 1 params element - so only take the first one
                // Both params and its style attribute are in effect required. If either is missing
                // this throws, and NumberOfLines, StateId, IsJobContextOnly and Feature are all
                // skipped.
                this.Style = xParamsElement.Attribute("style").Value;
                
                // The attribute name is camel-case, unlike the hyphenated names elsewhere. When it
                // is absent, the line count defaults to the string "single".
                Xml.XAttribute xNumberOfLinesAttribute = xParamsElement.Attribute("numberOfLines");
                if (xNumberOfLinesAttribute != null)
                {
                    this.NumberOfLines = xNumberOfLinesAttribute.Value;
                }
                else if (xNumberOfLinesAttribute == null)
                {
                    this.NumberOfLines = "single";
                }

                Xml.XAttribute xStateIdAttribute = xMoleculeElement.Attribute("state-id");
                if (xStateIdAttribute != null)
                {
                    this.StateId = xStateIdAttribute.Value;
                }
                Xml.XAttribute xJobContextOnlyAttribute = xMoleculeElement.Attribute("job-context-only");
                if (xJobContextOnlyAttribute != null)
                {
                    // Exact, case-sensitive match: only "true" sets the flag.
                    this.IsJobContextOnly = (xJobContextOnlyAttribute.Value == "true");
                }
                else
                {
                    this.IsJobContextOnly = false;
                }
                // Read last, so any earlier failure leaves Feature null even when the feature
                // element exists.
                this.Feature = DataUtility.ReadOptionalFeatureFromParentElement("feature", xTextMoleculeDataElement);
            }
            catch (Exception)
            {
            }
        }
    }
}
