/*
 * Parses a secure-print molecule element into the secured feature, a password feature, a label and
 * a pair of true/false option values, using DataUtility and FeatureIdentifierClr. The work happens
 * once, in the constructor. Every step sits in one catch-all block, so the first missing element
 * stops parsing and leaves the later properties null.
 */
using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Xml = System.Xml.Linq;

using Obrefen;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Utility;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class SecurePrintMoleculeData
    {
        // ------------------------
        // constructor methods
        // ------------------------
        public SecurePrintMoleculeData(Xml.XElement xMoleculeElement)
        {
            InitializeFromXml(xMoleculeElement);
        }

        // ------------------------
        // private methods
        // ------------------------
        private void InitializeFromXml(Xml.XElement xMoleculeElement)
        {
            try
            {
                Xml.XElement xSecurePrintMoleculeDataElement = xMoleculeElement.Element("secure-print-molecule-data");
                this.Feature = DataUtility.ReadFeatureFromParentElement(xSecurePrintMoleculeDataElement);

                // The password-feature element is needed: if it is absent, .Value throws, and
                // PasswordFeature, Label and both options stay null.
                string xPasswordFeature = xSecurePrintMoleculeDataElement.Element("password-feature").Value;

                this.PasswordFeature = FeatureIdentifierClr.ConstructFromXmlFeatureElement(xPasswordFeature);
                this.Label = DataUtility.ReadLabelFromParentElement(xSecurePrintMoleculeDataElement);

                // Each link in this chain must exist. A missing true-false-options, true-option or
                // option element throws here and skips both option reads.
                Xml.XElement xTrueOption = xSecurePrintMoleculeDataElement.Element("true-false-options").Element("true-option").Element("option");

                _trueOptionData = DataUtility.ReadOptionFromParentElement(xTrueOption, null);

                Xml.XElement xFalseOption = xSecurePrintMoleculeDataElement.Element("true-false-options").Element("false-option").Element("option");

                _falseOptionData = DataUtility.ReadOptionFromParentElement(xFalseOption, null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Assigned only during construction, since the public property exposes no setter.
        /// </summary>
        private OptionData _trueOptionData;
        public OptionData TrueOptionData
        {
            get
            {
                return _trueOptionData;
            }
        }

        private OptionData _falseOptionData;
        public OptionData FalseOptionData
        {
            get
            {
                return _falseOptionData;
            }
        }

        public FeatureIdentifierClr Feature
        {
            get;
            set;
        }
        public FeatureIdentifierClr PasswordFeature
        {
            get;
            set;
        }
        public StringData Label
        {
            get;
            set;
        }
    }
}
