/*
 * Builds the data for a checkbox control from a molecule XML element. Feature, label, image and
 * presentation come from its check-box-molecule-data child, the true and false options from the
 * nested true-false-options element, and state-id and job-context-only from the outer element
 * itself. Parsing runs once, from the constructor. The styling properties further down are not
 * read from XML and keep their defaults until assigned.
 */
using System;

using System.Xml.Linq;

using Obrefen.Printers.Extensions.MetroDCA.Presentation;

using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class CheckBoxMoleculeData
    {
        private OptionData _trueOptionData = null;
        private OptionData _falseOptionData = null;

        /// <summary>
        /// VerticalSpacing is stored before parsing, so it survives even when parsing stops early.
        /// </summary>
        public CheckBoxMoleculeData(XElement xMoleculeElement, string verticalSpacing)
        {
            this.VerticalSpacing = verticalSpacing;
            this.InitializeFromXml(xMoleculeElement);
        }
        /// <summary>
        /// Any exception ends parsing at that step and is swallowed, so earlier properties keep
        /// their values and later ones stay at defaults. For example, without a true-false-options
        /// element the chained Element calls reach null and throw, leaving both options and StateId
        /// null and IsJobContextOnly false.
        /// </summary>
        private void InitializeFromXml(XElement xMoleculeElement)
        {
            try
            {
                XElement moleculeDataElement = xMoleculeElement.Element("check-box-molecule-data");

                this.Feature = DataUtility.ReadFeatureFromParentElement(moleculeDataElement);
                this.FeatureName = DataUtility.ReadFeatureNameFromParentElement(moleculeDataElement);

                try
                {
                    // A missing presentation element makes .Value throw, which the catch below
                    // turns into PLAIN. A present element whose value is neither "plain" nor
                    // "fancy" matches no case and leaves Presentation unchanged.
                    string sPresentation = moleculeDataElement.Element("presentation").Value;
                    switch (sPresentation)
                    {
                        case "plain":
                            Presentation = PresentationType.PLAIN;
                            break;

                        case "fancy":
                            Presentation = PresentationType.FANCY;
                            break;
                    }
                }
                catch
                {
                    Presentation = PresentationType.PLAIN;
                }

                this.Label = DataUtility.ReadLabelFromParentElement(moleculeDataElement);

                this.Image = DataUtility.ReadImageFromParent(moleculeDataElement);

                this._trueOptionData = DataUtility.ReadOptionFromParentElement(moleculeDataElement.Element("true-false-options").Element("true-option").Element("option"), null);

                this._falseOptionData = DataUtility.ReadOptionFromParentElement(moleculeDataElement.Element("true-false-options").Element("false-option").Element("option"), null);

                // Read from the outer molecule element, not from check-box-molecule-data; if the
                // attribute is absent, StateId stays null.
                XAttribute stateIdAttribute = xMoleculeElement.Attribute("state-id");
                if (stateIdAttribute != null)
                {
                    this.StateId = stateIdAttribute.Value;
                }

                XAttribute jobContextOnlyAttribute = xMoleculeElement.Attribute("job-context-only");
                if (jobContextOnlyAttribute != null)
                {
                    // Only the exact "true" sets the flag; any other value, or no attribute, gives
                    // false.
                    this.IsJobContextOnly = jobContextOnlyAttribute.Value == "true";
                }
                else
                {
                    this.IsJobContextOnly = false;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Read-only from outside: the two option fields are written only by InitializeFromXml and
        /// stay null if their element path was missing.
        /// </summary>
        public OptionData TrueOptionData
        {
            get { return this._trueOptionData; }
        }

        public OptionData FalseOptionData
        {
            get { return this._falseOptionData; }
        }

        public FeatureIdentifierClr Feature
        {
            get;
            set;
        }

        public CheckBoxMoleculeData.PresentationType Presentation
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

        public bool IsJobContextOnly
        {
            get;
            set;
        }

        public bool UncheckedStateIsValid
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so null tells "never assigned" apart from an explicit true or false.
        /// </summary>
        public bool? CheckedStateIsDisabled
        {
            get;
            set;
        }

        public string VerticalSpacing
        {
            get;
            set;
        }

        public int BorderThickness
        {
            get;
            set;
        }

        public bool WrapText
        {
            get;
            set;
        }

        public bool UseBoldText
        {
            get;
            set;
        }

        public int TopSpacing
        {
            get;
            set;
        }

        public int LeftMargin
        {
            get;
            set;
        }

        public int RightMargin
        {
            get;
            set;
        }

        public bool UseTransparentBackground
        {
            get;
            set;
        }

        public bool UseGradientBackground
        {
            get;
            set;
        }

        /// <summary>
        /// Members start at 1, so a Presentation that is never assigned holds the numeric default
        /// 0.
        /// </summary>
        public enum PresentationType
        {
            PLAIN = 1,
            FANCY = 2,
        }
    }
}
