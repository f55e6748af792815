/*
 * Reads a time-entry molecule. The constructor stores the vertical spacing, which has no default
 * here, unlike the spin, text and option molecules. It then parses the "time-molecule-data" child
 * for the feature and label, and the molecule element for the state id and job-context flag. A
 * throw at any step is swallowed and leaves the later properties unset.
 */
using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Xml = System.Xml.Linq;

using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Utility;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class TimeMoleculeData
    {
        // ------------------------
        // constructor methods
        // ------------------------
        public TimeMoleculeData(Xml.XElement xMoleculeElement, string verticalSpacing)
        {
            VerticalSpacing = verticalSpacing;
            InitializeFromXml(xMoleculeElement);
        }

        // ------------------------
        // public properties
        // ------------------------
        public StringData Label
        {
            get;
            set;
        }
        public FeatureIdentifierClr Feature
        {
            get;
            set;
        }

        public string VerticalSpacing
        {
            get;
            set;
        }
        public string StateId
        {
            get;
            set;
        }
        public Boolean IsJobContextOnly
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
                Xml.XElement xTimeMoleculeDataElement = xMoleculeElement.Element("time-molecule-data");

                // Feature is read first, so a failure here leaves Label, StateId and
                // IsJobContextOnly unset too.
                this.Feature = DataUtility.ReadFeatureFromParentElement(xTimeMoleculeDataElement);

                this.Label = DataUtility.ReadStringDataFromGrandparentElement(xTimeMoleculeDataElement, "label", true);

                // state-id is optional; without it, StateId stays null.
                Xml.XAttribute xStateIdAttribute = xMoleculeElement.Attribute("state-id");
                if (xStateIdAttribute != null)
                {
                    this.StateId = xStateIdAttribute.Value;
                }
                Xml.XAttribute xJobContextOnlyAttribute = xMoleculeElement.Attribute("job-context-only");
                if (xJobContextOnlyAttribute != null)
                {
                    // Only the exact text "true" sets the flag. A missing attribute, or other text
                    // such as "True", leaves it false.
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
    }
}
