/*
 * Defines the two kinds of summary line. The base kind holds only a feature identifier; the
 * derived kind adds an option list and flags for dynamic values, a custom value entry and
 * summary-only use. Each kind is built from a "line" element by an internal static factory. Each
 * factory catches exceptions, reports them through a debug assert and returns the object as far as
 * it was filled. Option ids found on the line are resolved against a separate option-definitions
 * element supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ObbeNo.DataModelIdsClr;
using ObbeNo.DataModelClr;

using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.Utility;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data
{
    public class SummaryItemData
    {
        public SummaryItemData() { }

        public FeatureIdentifierClr Feature
        {
            get;
            set;
        }

        /// <summary>
        /// Feature stays null if reading it throws.
        /// </summary>
        internal static SummaryItemData CreateFromParentElement(XElement summaryItemElement)
        {
            SummaryItemData data = new SummaryItemData();

            try
            {
                data.Feature = DataUtility.ReadFeatureFromParentElement(summaryItemElement);    
            }
            catch (Exception e)
            {
                ObrefenDebug.ToastAssert(false, "Error - Exception thrown in CreateFromParentElement: " + e.Message);
            }      

            return data;
        }
    }

    public class SummaryItemWithOptionsData : SummaryItemData
    {
        public SummaryItemWithOptionsData() : base() { }

        public List<OptionData> Options
        {
            get;
            set;
        }

        public bool AllowDynamicValues
        {
            get;
            set;
        }

        public ImageData DyamicValueImage
        {
            get;
            set;
        }

        public bool AddCustomValueItem
        {
            get;
            set;
        }

        public bool IsForSummaryPurposesOnly
        {
            get;
            set;
        }

        /// <summary>
        /// The steps run in this order: feature, empty option list, option ids, options per id,
        /// then the summary-only flag. If the feature read throws, Options stays null. If a later
        /// step throws, Options keeps the options appended so far and IsForSummaryPurposesOnly
        /// stays false.
        /// </summary>
        internal static SummaryItemData CreateFromSummaryItemElement(XElement summaryItemElement, XElement xOptionDefinitionsElement)
        {
            SummaryItemWithOptionsData summaryItemWithOptionsData = new SummaryItemWithOptionsData();

            try
            {
                summaryItemWithOptionsData.Feature = DataUtility.ReadFeatureFromParentElement(summaryItemElement);
                // The list is created before any option id is read. Once the feature has been
                // read, Options is never null, even when the line lists no ids.
                summaryItemWithOptionsData.Options = new List<OptionData>();

                List<string> optionIds = DataUtility.ReadOptionIdsFromParentElement(summaryItemElement);

                bool allowDynamicValues = false;
                bool addCustomValue = false;
                ImageData dynamicImageData = null;
                ImageData otherImageData = null;

                // Each id appends its options in turn, but the three flag properties are
                // overwritten on every pass. With ids A then B, AllowDynamicValues,
                // AddCustomValueItem and DyamicValueImage reflect B alone. With no ids they keep
                // false, false and null.
                foreach (string optionId in optionIds)
                {   
                    summaryItemWithOptionsData.Options.AddRange(DataUtility.ReadOptionsFromParentElement(optionId, xOptionDefinitionsElement, 
                        out allowDynamicValues, out dynamicImageData, out addCustomValue, out otherImageData));
                    summaryItemWithOptionsData.AllowDynamicValues = allowDynamicValues;   
                    summaryItemWithOptionsData.AddCustomValueItem = addCustomValue;
                    summaryItemWithOptionsData.DyamicValueImage = dynamicImageData;
                }

                // False is passed as the fallback used when "for-summary-purposes-only" is absent.
                summaryItemWithOptionsData.IsForSummaryPurposesOnly = DataUtility.ReadBooleanFromParentElement(summaryItemElement, "for-summary-purposes-only", false);
            }
            catch (Exception e)
            {
                ObrefenDebug.ToastAssert(false, "Error - Exception thrown in CreateFromSummaryItemElement: " + e.Message);
            }      

            return summaryItemWithOptionsData;
        }
    }
}
