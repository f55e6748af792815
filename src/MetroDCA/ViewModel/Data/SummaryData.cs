/*
 * Builds a summary description from XML. InitializeFromParentElement reads a label, an image and a
 * container id, maps the "type" and "presentation" texts to enum values, then turns each "line"
 * descendant into an item through CreateSummaryItem. A line with an "options" child becomes a
 * SummaryItemWithOptionsData, resolved against the shared option-definitions element; any other
 * line becomes a plain SummaryItemData. Exceptions are passed to a debug assert and not rethrown,
 * so a partly filled object can come back, and GetSummaryItemDataForFeature later finds items by
 * leaf feature.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using ObbeNo.Utility;
using ObbeNo.DataModelIdsClr;
using ObbeNo.DataModelClr;

using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.Utility;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data
{
    public class SummaryData
    {
        public SummaryData() { }

        public List<SummaryItemData> SummaryItems
        {
            get;
            set;
        }

        public StringData Label
        {
            get;
            set;
        }

        public ImageData Image
        {
            get;
            set;
        }

        public SummaryType Type
        {
            get;
            set;
        }

        public SummaryPresentationType PresentationType
        {
            get;
            set;
        }

        public string SummaryContainer
        {
            get;
            set;
        }

        /// <summary>
        /// Scans the items in order and returns the first whose feature has this leaf enum, or null
        /// if none match. With duplicate features, the earliest "line" wins. SummaryItems must
        /// already be set: if it is null, as after a parse that failed before the list was created,
        /// the foreach throws.
        /// </summary>
        public SummaryItemData GetSummaryItemDataForFeature(ObbeNo.DataModelIdsClr.FeatureEnum feature)
        {
            foreach (SummaryItemData summaryItemData in SummaryItems)
            {
                if (summaryItemData.Feature.GetLeafFeatureEnum() == feature)
                {
                    return summaryItemData;        
                }
            }

            return null;
        }

        //This factory method is passed the parent element of the summary data,
        //e.g. the "summary-molecule-data" element of a SummaryMoleculeData.
        internal static SummaryData InitializeFromParentElement(XElement xDataElement, XElement xOptionDefinitionsElement)
        {
            SummaryData summaryData = new SummaryData();

            try
            {
                summaryData.Label = DataUtility.ReadLabelFromParentElement(xDataElement);

                summaryData.Image = DataUtility.ReadImageFromParent(xDataElement);

                summaryData.SummaryContainer = DataUtility.ReadStringFromGrandparentElement(xDataElement, "summary-container-id");

                // If there is no "type" child, Element returns null and reading Value throws; the
                // catch below then ends the parse. Text that matches no case leaves Type at its
                // default value.
                switch (xDataElement.Element("type").Value)
                {
                    case "status":
                        summaryData.Type = SummaryType.STATUS;
                        break;
                    case "job-type":
                        summaryData.Type = SummaryType.JOB_TYPE;
                        break;
                    case "paper":
                        summaryData.Type = SummaryType.PAPER;
                        break;
                    case "loaded-stock":
                        summaryData.Type = SummaryType.LOADED_STOCK;
                        break;
                    case "duplex":
                        summaryData.Type = SummaryType.DUPLEX;
                        break;
                    case "basic-finishing":
                        summaryData.Type = SummaryType.BASIC_FINISHING;
                        break;
                    case "advanced-finishing":
                        summaryData.Type = SummaryType.ADVANCED_FINISHING;
                        break;
                    case "layout":
                        summaryData.Type = SummaryType.LAYOUT;
                        break;
                    case "black-and-white":
                        summaryData.Type = SummaryType.BLACK_AND_WHITE;
                        break;
                    case "annotation":
                        summaryData.Type = SummaryType.ANNOTATION;
                        break;
                    case "orientation":
                        summaryData.Type = SummaryType.ORIENTATION;
                        break;
                    case "copies-collation":
                        summaryData.Type = SummaryType.COPIES_COLLATION;
                        break;
                    case "job-id":
                        summaryData.Type = SummaryType.JOB_ID;
                        break;
                    case "print-quality":
                        summaryData.Type = SummaryType.PRINT_QUALITY;
                        break;
                 }

                // The same rules as for "type" apply here. A missing element throws, and unknown
                // text leaves PresentationType at its default.
                switch (xDataElement.Element("presentation").Value)
                {
                    case "standard-summary":
                        summaryData.PresentationType = SummaryPresentationType.STANDARD_SUMMARY;
                        break;
                    case "paper-summary":
                        summaryData.PresentationType = SummaryPresentationType.PAPER_SUMMARY;
                        break;
                    case "loaded-stock-list":
                        summaryData.PresentationType = SummaryPresentationType.LOADED_STOCK_LIST;
                        break;
                    case "layout-summary":
                        summaryData.PresentationType = SummaryPresentationType.LAYOUT_SUMMARY;
                        break;
                  case "copies-summary":
                        summaryData.PresentationType = SummaryPresentationType.COPIES_SUMMARY;
                        break;
                    case "finishing-summary":
                        summaryData.PresentationType = SummaryPresentationType.FINISHING_SUMMARY;
                        break;
                    case "advanced-finishing-summary":
                        summaryData.PresentationType = SummaryPresentationType.ADVANCED_FINISHING_SUMMARY;
                        break;
                    case "status-summary":
                        summaryData.PresentationType = SummaryPresentationType.STATUS_SUMMARY;
                        break;
   
                }

                // The list is created only after both switches succeed. An exception in any
                // earlier read leaves SummaryItems null, and callers that iterate it must allow
                // for that.
                summaryData.SummaryItems = new List<SummaryItemData>();
                // Descendants, unlike Elements, collects "line" elements at any depth in document
                // order, so lines nested inside other children are included too.
                IEnumerable<XElement> xSummaryItemElements = xDataElement.Descendants("line");
                foreach (XElement xSummaryItemElement in xSummaryItemElements)
                {
                    SummaryItemData summaryItemData = CreateSummaryItem(xSummaryItemElement, xOptionDefinitionsElement);
                    // Results of null are dropped, so the item count can be lower than the number
                    // of "line" elements.
                    if (summaryItemData != null)
                    {
                        summaryData.SummaryItems.Add(summaryItemData);
                    }
                }
            }
            catch (Exception e)
            {
                // The parse stops at the first exception. Whatever was set before it is kept, and
                // the object is still returned.
                ObrefenDebug.ToastAssert(false, "Error - Exception thrown in InitializeFromParentElement: " + e.Message);
            }

            return summaryData;
        }

        //Creates a SummaryItemData, or a SummaryItemWithOptionsData when summaryItemElement has options.
        private static SummaryItemData CreateSummaryItem(XElement summaryItemElement, XElement xOptionDefinitionsElement)
        {
            // Stays null if the chosen factory throws, and the caller then skips this item.
            SummaryItemData summaryItemData = null;

            try
            {
                // Only the presence of the element is tested, so an empty "options" element still
                // routes to the options factory.
                if (summaryItemElement.Element("options") == null)
                {
                    summaryItemData = SummaryItemData.CreateFromParentElement(summaryItemElement);
                }
                else
                {
                    summaryItemData = SummaryItemWithOptionsData.CreateFromSummaryItemElement(summaryItemElement, xOptionDefinitionsElement);
                }
            }
            catch (Exception e)
            {
                ObrefenDebug.ToastAssert(false, "Error - Exception thrown in CreateSummaryItem: " + e.Message);
            }      

            return summaryItemData;
        }

        /// <summary>
        /// Each member except COVERS_SUMMARY has a matching "presentation" text in
        /// InitializeFromParentElement, so that method never produces COVERS_SUMMARY.
        /// </summary>
        public enum SummaryPresentationType
        {
            STANDARD_SUMMARY,
            PAPER_SUMMARY,
            LOADED_STOCK_LIST,
            LAYOUT_SUMMARY,
            COPIES_SUMMARY,
            FINISHING_SUMMARY,
            ADVANCED_FINISHING_SUMMARY,
            COVERS_SUMMARY,
            STATUS_SUMMARY
        }
    }
}
