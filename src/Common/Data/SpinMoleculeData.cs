/*
 * Describes a numeric spin control read from a molecule element's "spin-molecule-data" child. The
 * constructor stores the vertical spacing, then fills the feature, label, range label, image,
 * state id and job-context flag from the XML. Parsing is wrapped in a catch-all, so a throw at any
 * step leaves the remaining properties at their defaults. The presentation, layout, decimal,
 * checkbox and width properties are never read from XML here and keep their defaults unless a
 * caller assigns them.
 */
using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;

using Xml = System.Xml.Linq;

using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Utility;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class SpinMoleculeData
    {
        // ------------------------
        // public data types
        // ------------------------
        public enum PresentationType
        {
            /// <summary>
            /// NORMAL is the zero value, so Presentation stays NORMAL unless assigned, since
            /// InitializeFromXml never sets it.
            /// </summary>
            NORMAL,
            NUMBER_IN_SEQUENCE
        }

        // ------------------------
        // constructor methods
        // ------------------------
        public SpinMoleculeData(Xml.XElement xMoleculeElement, string verticalSpacing = null)
        {
            VerticalSpacing = verticalSpacing;
            InitializeFromXml(xMoleculeElement);
        }
        

        // ------------------------
        // private methods
        // ------------------------
        private void InitializeFromXml(Xml.XElement xMoleculeElement)
        {
            try
            {
                Xml.XElement xSpinMoleculeDataElement = xMoleculeElement.Element("spin-molecule-data");
                this.Feature = DataUtility.ReadFeatureFromParentElement(xSpinMoleculeDataElement);
                
                // Both labels go through the same DataUtility helper with the flag set to true.
                // RangeLabel is read whether or not ShowRangeLabel is later set.
                this.Label = DataUtility.ReadStringDataFromGrandparentElement(xSpinMoleculeDataElement, "label", true);
                this.RangeLabel = DataUtility.ReadStringDataFromGrandparentElement(xSpinMoleculeDataElement, "range-label", true);
                this.Image = DataUtility.ReadImageFromParent(xSpinMoleculeDataElement);

                // state-id comes from the molecule element itself. Without it, StateId stays null.
                Xml.XAttribute xStateIdAttribute = xMoleculeElement.Attribute("state-id");
                if (xStateIdAttribute != null)
                {
                    this.StateId = xStateIdAttribute.Value;
                }
                Xml.XAttribute xJobContextOnlyAttribute = xMoleculeElement.Attribute("job-context-only");
                if (xJobContextOnlyAttribute != null)
                {
                    // Matched exactly and case-sensitively against "true"; any other text yields
                    // false.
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
        // public properties
        // ------------------------
        public FeatureIdentifierClr Feature
        {
            get;
            set;
        }
        public PresentationType Presentation
        {
            get;
            set;
        }
        public StringData Label
        {
            get;
            set;
        }
        public StringData RangeLabel
        {
            get;
            set;
        }
        public ImageData Image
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
        public Boolean ShowRangeLabel
        {
            get;
            set;
        }
        public Boolean UseVerticalLayout
        {
            get;
            set;
        }
        public Boolean UseDecimals
        {
            get;
            set;
        }
        /// <summary>
        /// DecimalPlaces and DecimalIncrement start at 0 and 0.0, and nothing here ties them to
        /// UseDecimals.
        /// </summary>
        public int DecimalPlaces
        {
            get;
            set;
        }
        public double DecimalIncrement
        {
            get;
            set;
        }
        public Boolean IsJobContextOnly
        {
            get;
            set;
        }
        public Boolean ShowSpecifiedCheckbox
        {
            get;
            set;
        }
        public int Width
        {
            get;
            set;
        }
    }
}
