/*
 * Wraps one molecule XML element. The constructor parses its "summary-molecule-data" child into
 * SummaryData and takes an optional "state-id" attribute. It then gathers the options of each
 * options-bearing item into one flat list, exposed by Options. Any exception is reported through a
 * debug assert and swallowed, leaving the properties as far as parsing got.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Utility;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data
{
    public class SummaryMoleculeData
    {
        /// <summary>
        /// Initialized at declaration, so Options is non-null even when parsing fails. Options from
        /// the items are appended in item order, and duplicates are kept.
        /// </summary>
        List<OptionData> _options = new List<OptionData>();

        public SummaryMoleculeData(XElement xMoleculeElement, XElement xOptionDefinitionsElement)
        {
            InitializeFromXml(xMoleculeElement, xOptionDefinitionsElement);
        }

        void InitializeFromXml(XElement xMoleculeElement, XElement xOptionDefinitionsElement)
        {
            try
            {
                XElement xSummaryDataElement = xMoleculeElement.Element("summary-molecule-data");
                XAttribute xStateIdAttribute = xMoleculeElement.Attribute("state-id");
                // The attribute is optional; StateId stays null when it is absent.
                if (xStateIdAttribute != null)
                {
                    this.StateId = xStateIdAttribute.Value;
                }

                this.SummaryData = SummaryData.InitializeFromParentElement(xSummaryDataElement, xOptionDefinitionsElement);
                // If the summary parse failed before creating its item list, SummaryItems is null.
                // This loop then throws, and the catch below ends initialization with Options
                // still empty.
                foreach (SummaryItemData summaryItemData in this.SummaryData.SummaryItems)
                {
                    SummaryItemWithOptionsData summaryItemWithOptions = null;
                    // Plain items carry no options and add nothing to the list.
                    if (summaryItemData is SummaryItemWithOptionsData)
                    {
                        summaryItemWithOptions = summaryItemData as SummaryItemWithOptionsData;
                        _options.AddRange(summaryItemWithOptions.Options);
                    }
                }
            }
            catch
            {
                ObrefenDebug.ToastAssert(false, "Error initializing SummaryMoleculeData");
            }
        }

        public List<OptionData> Options
        {
            get
            {
                return _options;
            }
        }

        public SummaryData SummaryData
        {
            get;
            set;
        }

        public string StateId
        {
            get;
            set;
        }
    }
}
