using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using System.Collections;
using Obrefen.Printers.Extensions.Common.Utility;
using ObbeNo;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using FeatureEnum = ObbeNo.DataModelIdsClr.FeatureEnum;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    /// <summary>
    /// Utility class that encapsulates data being extracted or supplied to the print ticket
    /// </summary>
    internal class PrintTicketAndCapabilitiesDataSource : IDataSource, IDisposable
    {

        /// <summary>
        /// Replaced on every OnOk, so later reads and writes use the most recent context.
        /// </summary>
        private Microsoft.Samples.Printing.PrinterExtension.PrinterExtensionContext _printContext;
        private Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaTicket _ticket;
        private Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaCapabilities _capabilties;

        private VMDataModel _dataModel;
        private VMXcapUtility _xcapUtility;
        private MediaSizeDictionary _mediaSizeDictionary;

        /// <summary>
        /// Flag that indicates if Pin Printing will be supported on the device
        /// </summary>
        private bool _isPinPrintingTurnedOff;

        /// <summary>
        /// Print Ticket feature descriptions that the User Experience will be able to read from and write to
        /// </summary>
        private static List<PrintTicketFeatureDescription> _featureSuperset = new List<PrintTicketFeatureDescription>()
        {
            new PrintTicketFeatureDescription("JobDuplexAllDocumentsContiguously", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("DocumentCollate", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("PageOutputColor", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("PageMediaSize", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("PageMediaType", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("PageMediaColor", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("PageInputBin", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("JobStapleAllDocuments", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("JobCopiesAllDocuments", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("JobIdentification", PrintTicketNamespace.NS0000),
            new PrintTicketFeatureDescription("JobNUpAllDocumentsContiguously", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("DocumentNUp", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("PageOrientation", PrintTicketNamespace.PSK),
            new PrintTicketFeatureDescription("JobPasscode", PrintTicketNamespace.PSKV11)
        };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="printContext"></param>
        /// <param name="xcapUtility"></param>
        public PrintTicketAndCapabilitiesDataSource(Microsoft.Samples.Printing.PrinterExtension.PrinterExtensionContext printContext, VMXcapUtility xcapUtility)
        {
            _xcapUtility = xcapUtility;
            InitializePrinterContextObjects(printContext);
        }

        /// <summary>
        /// Returns null until Initialize has built a PageMediaSize feature.
        /// </summary>
        public IMediaSizeDictionary GetMediaSizeDictionary()
        {
            return _mediaSizeDictionary;
        }

        /// <summary>
        /// Returns the feature enum given a print ticket feature name
        /// </summary>
        /// <param name="sFeature">Print ticket feature name</param>
        /// <returns>VOyager Feature enum for the corresponding print ticket feature name</returns>
        private FeatureEnum GetFeatureEnumForTicketId(string sFeature)
        {
            FeatureDictionaryEntry entry = _dataModel.FeatureDictionary.GetEntryByTicketId(sFeature);

            // Ticket names with no dictionary entry map to FEAT_ANY.
            if (entry != null)
                return entry.FeatureEnum;
            else
                return ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_ANY;

        }

        /// <summary>
        /// Initializes the objects from the printing context obtained from the printing framework
        /// </summary>
        /// <param name="printContext"></param>
        private void InitializePrinterContextObjects(Microsoft.Samples.Printing.PrinterExtension.PrinterExtensionContext printContext)
        {
            _printContext = printContext;
            _ticket = _printContext.Ticket;
            // The capabilities are taken from the ticket, so they always match the ticket
            // currently held.
            _capabilties = _ticket.GetCapabilities();
        }


        /// <summary>
        /// Creates a IVoyager Feature from a Print Ticket feature
        /// </summary>
        /// <param name="featureDescription">feature for which IVoyager Feature needs to be created</param>
        /// <returns>IVoyager Feature object created from the print ticket feature</returns>
        private IVoyagerFeature CreateVoyagerFeature(PrintTicketFeatureDescription featureDescription)
        {
            FeatureDictionaryEntry entry = _dataModel.FeatureDictionary.GetEntryByTicketId(featureDescription.FeatureName);

            if (entry != null)
            {
                switch (entry.SyntaxEnum)
                {
                    // Stapling is split into 1-staple and 2-staple features only when the device
                    // reports the "one-staple-api" job-level feature.
                    case FeatureDictionary.SyntaxEnum.OPTION:

                        //check to see if the special case for FinishingStapleAllDocumentsTicket
                        if (entry.FeatureEnum == ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_FINISHING_STAPLE && _xcapUtility.IsJobLevelFeatureSupported("one-staple-api"))
                        {
                            //Create 1 staple and 2 staples
                            IVoyagerFeature feature1Staple = CreateVoyagerOptionFeature(FeatureEnum.FEAT_FINISHING_1_STAPLE, featureDescription);
                            if (feature1Staple != null)
                            {
                                _dataModel.AddFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_1_STAPLE), feature1Staple);
                            }

                            IVoyagerFeature feature2Staples = CreateVoyagerOptionFeature(FeatureEnum.FEAT_FINISHING_2_STAPLES, featureDescription);
                            if (feature2Staples != null)
                            {
                                _dataModel.AddFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_2_STAPLES), feature2Staples);
                            }
                            // Both staple variants have already been added to the model above, so
                            // this returns null to keep Initialize from adding a generic
                            // FEAT_FINISHING_STAPLE as well. WriteFeatureToTicket depends on that
                            // feature being absent to choose between the 1-staple and 2-staple
                            // entries.
                            return null;
                        }

                        return CreateVoyagerOptionFeature(entry.FeatureEnum, featureDescription);

                    case FeatureDictionary.SyntaxEnum.PAGES_PER_SHEET:
                        return CreateVoyagerPagesPerSheetFeature(entry.FeatureEnum, featureDescription);

                    case FeatureDictionary.SyntaxEnum.INTEGER:
                        return CreateVoyagerIntegerFeature(featureDescription);

                    // String syntax never produces a feature here. The passcode string is read
                    // from the ticket XML instead.
                    case FeatureDictionary.SyntaxEnum.STRING:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a Voyager Integer feature from the feature description
        /// </summary>
        /// <param name="featureDescription">feature for which IVoyager Feature needs to be created</param>
        /// <returns>IVoyager INTEGER Feature object created from the print ticket feature</returns>
        private IVoyagerFeature CreateVoyagerIntegerFeature(PrintTicketFeatureDescription featureDescription)
        {
            try
            {
                // The range and the current value always come from the JobCopiesAllDocuments
                // properties.
                IPrintSchemaCapabilities caps = this._capabilties;
                uint iMinValue = caps.JobCopiesAllDocumentsMinValue;
                uint iMaxValue = caps.JobCopiesAllDocumentsMaxValue;

                // The unsigned limits are cast to int without checking. For example, 4294967295
                // becomes -1.
                Tuple<int, int> minMaxSupported = new Tuple<int, int>((int)iMinValue, (int)iMaxValue);

                VMIntegerFeature integerFeature = new VMIntegerFeature(minMaxSupported);
                uint selectedValue = this._ticket.JobCopiesAllDocuments;

                integerFeature.CurrentValue = (int)selectedValue;
                return integerFeature;

            }
            catch { }

            return null;
        }

        /// <summary>
        /// Create a Voyager option feature from the feature description
        /// </summary>
        /// <param name="featureEnum">the feature enum for which an IVoyagerOptionFeature needs to be created </param>
        /// <param name="featureDescription">feature description for which option needs to </param>
        /// <returns>IVoyager OPTION Feature object created from the print ticket feature</returns>
        private IVoyagerFeature CreateVoyagerOptionFeature(FeatureEnum featureEnum, PrintTicketFeatureDescription featureDescription)
        {

            Dictionary<ObbeNo.DataModelIdsClr.ValueEnum, VMOptionCapability> values = new Dictionary<ObbeNo.DataModelIdsClr.ValueEnum, VMOptionCapability>();

            try
            {
                Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaFeature schemaFeature = this._capabilties.GetFeature(featureDescription.FeatureName, PrintTicketFeatureDescription.GetNamespace(featureDescription.Namespace));

                // A feature absent from the capabilities produces no feature.
                if (schemaFeature == null)
                {
                    return null;
                }

                IEnumerable<Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaOption> options = this._capabilties.GetOptions(schemaFeature);
                foreach (Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaOption option in options)
                {
                    try
                    {
                        // Only unconstrained options become choices. Device-constrained options
                        // are skipped except in the PIN case, and other constraint kinds are
                        // ignored.
                        if (option.Constrained
                            == Microsoft.Samples.Printing.PrinterExtension.Types.PrintSchemaConstrainedSetting.None)
                        {
                            //Locate the value in the dictionary
                            string dictionaryLookup = option.Name;
                            ValueDictionaryEntry valueEntry = _dataModel.ValueDictionary.GetEntryByTicketId(featureEnum, dictionaryLookup);

                            if (valueEntry != null)
                            {
                                AddValueToDictionary(option, valueEntry, values);
                            }
                            else
                            {
                                // A media size name missing from the value dictionary is
                                // registered on the fly with its ticket name and display name. It
                                // is then looked up again so it joins the supported values. For
                                // any other feature, unknown names are skipped.
                                if (featureDescription.FeatureName == "PageMediaSize") //dynamic media sizes from PT
                                {
                                    _dataModel.ValueDictionary.AddDynamicValue(featureEnum, option.Name, option.DisplayName);

                                    ValueDictionaryEntry valueEntry2 = _dataModel.ValueDictionary.GetEntryByTicketId(featureEnum, dictionaryLookup);
                                    AddValueToDictionary(option, valueEntry2, values);
                                }
                            }
                        }
                        else if (option.Constrained
                            == Microsoft.Samples.Printing.PrinterExtension.Types.PrintSchemaConstrainedSetting.Device)
                        {
                            //Exception Case:
                            //a device constrained FEAT_MS_PIN_PRINTING option hides the whole feature
                            if (featureEnum == FeatureEnum.FEAT_MS_PIN_PRINTING)
                            {
                                // A single device-constrained PIN option hides the whole feature,
                                // even if other options were already collected. The flag later
                                // stops WriteOptionFeatureToTicket from writing JobPasscode.
                                // Because no PIN feature is added, InitializeFeaturesFromXML also
                                // finds nothing and returns early.
                                _isPinPrintingTurnedOff = true;
                                return null;
                            }
                        }
                    }
                    catch (Exception) { }
                }

                //check to see if there are enough options to create the feature
                if (values.Count < 2)
                {
                    return null;
                }

                //We required this work around. PageMediaSize was reporting custom-size with displayname of "Custom Letter" from Unified
                //PT but the displayname that we send when registering set custom as a value related API with Voyager is "Custom Size"
                //hence it is a constant cash that we hardcode the display name and remove the one reported fromt eh UFE
                //until we have a more elegant solution
                if (featureDescription.FeatureName == "PageMediaSize")
                {
                    // The ticket's currently selected option decides whether custom size stays
                    // offered.
                    string customSizeLookup = ((IPrintSchemaOption)this._ticket.GetFeature(featureDescription.FeatureName,
                            PrintTicketFeatureDescription.GetNamespace(featureDescription.Namespace)).SelectedOption).Name;

                    // The custom size value stays offered only while the ticket currently selects
                    // a custom size, under either spelling. When it is selected, its reported
                    // display name is replaced with the fixed custom size string.
                    if (customSizeLookup != "CustomMediaSize" && customSizeLookup != "CUSTOMSIZE")
                    {
                        values.Remove(ObbeNo.DataModelIdsClr.ValueEnum.VAL_MEDIA_SIZE_NAME_CUSTOM);
                    }
                    else
                    {
                        VMOptionCapability customValue = null;
                        if (values.TryGetValue(ObbeNo.DataModelIdsClr.ValueEnum.VAL_MEDIA_SIZE_NAME_CUSTOM, out customValue))
                        {
                            customValue.UpdateDisplayString(CalculateCustomSizeDisplayString());
                        }
                    }

                    // Built from every capability option, constrained ones included. This happens
                    // only for PageMediaSize, and only once it has at least two usable options.
                    this._mediaSizeDictionary = new MediaSizeDictionary(featureEnum, options, _dataModel.ValueDictionary);
                }

                VMOptionFeature optionFeature = new VMOptionFeature(values);
                ObbeNo.DataModelIdsClr.ValueEnum? valueId = null;
                ObbeNo.DataModelIdsClr.ValueEnum? defaultValueId = null;

                IPrintSchemaFeature ticketFeature = this._ticket.GetFeature(featureDescription.FeatureName,
                        PrintTicketFeatureDescription.GetNamespace(featureDescription.Namespace));

                IPrintSchemaOption ticketOption = ticketFeature.SelectedOption;
                string ptDictionaryLookup = ((IPrintSchemaElement)ticketOption).Name;

                // Issue: In some cases Print ticket option value names are not same in Print-Ticket and Ticket-Form-Library. UFE  support transformation.
                // Workaround: Coverting the Print-Ticket option value to Tikect-Form-Library option name to match the UI registration option value and feature.
                if (featureDescription.FeatureName == "PageMediaSize")
                {
                    string optionVal = ((IPrintSchemaElement)ticketOption).Name;
                    // The ticket may name the custom size "CUSTOMSIZE". It is looked up as
                    // "CustomMediaSize" so it matches the value registered for the feature.
                    if (optionVal == "CUSTOMSIZE")
                    {
                        ptDictionaryLookup = "CustomMediaSize";
                    }
                }

                //// For Custom-Media-Type and Custom-Media-Color dummy features
                //// are registered with Voyager during configuration. But if LLC does not have 
                //// any entry for this features, then passing Value 'x' and Option peopperty with these
                //// options, is causing Printing failures because voyager is ignoring the  current value
                //// and defaulting to 'Normal-Plain'. So we will remove these features from Option feature
                //// if value passed by UFE/LLC for PageMediaType or 'Normal-Plain' for PageMediaColor.
                if (featureDescription.FeatureName == "PageMediaType" && 
                    values.ContainsKey(ObbeNo.DataModelIdsClr.ValueEnum.VAL_MEDIA_TYPE_PRINT_TICKET_CUSTOM) && ptDictionaryLookup != "media-type-print-ticket-custom")
                {
                    // Removed from the supported values unless the ticket currently selects the
                    // custom media type.
                    List<ObbeNo.DataModelIdsClr.ValueEnum> customType = new List<ObbeNo.DataModelIdsClr.ValueEnum>();
                    customType.Add(ObbeNo.DataModelIdsClr.ValueEnum.VAL_MEDIA_TYPE_PRINT_TICKET_CUSTOM);

                    optionFeature.RemoveSupportForValues(customType);   
                }

                if (featureDescription.FeatureName == "PageMediaColor" &&
                    values.ContainsKey(ObbeNo.DataModelIdsClr.ValueEnum.VAL_MEDIA_COLOR_PRINT_TICKET_CUSTOM) && ptDictionaryLookup != "media-color-print-ticket-custom")
                {
                    // Removed from the supported values unless the ticket currently selects the
                    // custom media colour.
                    List<ObbeNo.DataModelIdsClr.ValueEnum> customColor = new List<ObbeNo.DataModelIdsClr.ValueEnum>();
                    customColor.Add(ObbeNo.DataModelIdsClr.ValueEnum.VAL_MEDIA_COLOR_PRINT_TICKET_CUSTOM);

                    optionFeature.RemoveSupportForValues(customColor);
                }
                                
                ValueDictionaryEntry ptValueEntry = _dataModel.ValueDictionary.GetEntryByTicketId(featureEnum, ptDictionaryLookup);

                // The ticket's current selection is used only if it is among the supported values.
                // Otherwise the device default below takes its place.
                if (ptValueEntry != null && values.ContainsKey(ptValueEntry.ValueEnum))
                {
                    valueId = ptValueEntry.ValueEnum;
                }

                FeatureDictionaryEntry featureEntry = _dataModel.FeatureDictionary.GetEntryByFeatureEnum(featureEnum);

                string defaultMaluePTOption = null;

                // Tray, media type and media colour defaults come from the media collection
                // defaults. Every other feature takes its default from the job-level defaults.
                if (featureEnum == FeatureEnum.FEAT_INPUT_TRAY || featureEnum == FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE || featureEnum == FeatureEnum.FEAT_MEDIA_COLOR)
                {
                    defaultMaluePTOption = _xcapUtility.GetDefaultMediaColValue(featureEntry.CoreId);
                }
                else
                {
                    defaultMaluePTOption = _xcapUtility.GetDefaultJobLevelOptionValue(featureEntry.CoreId);
                }

                ValueDictionaryEntry defaultLlcValueEntry = _dataModel.ValueDictionary.GetEntryByCoreId(featureEnum, defaultMaluePTOption);

                // A device default that is not among the supported values is ignored, so both the
                // current value and the default can end up unset.
                if (defaultLlcValueEntry != null && values.ContainsKey(defaultLlcValueEntry.ValueEnum))
                {
                    defaultValueId = defaultLlcValueEntry.ValueEnum;
                }

                // The ticket's selection wins over the device default. The default only fills the
                // gap when the ticket's option could not be mapped.
                if (!valueId.HasValue)
                {
                    valueId = defaultValueId;
                }

                if (valueId.HasValue)
                {
                    optionFeature.CurrentValue = valueId.Value;
                }
                if (defaultValueId.HasValue)
                {
                    optionFeature.DefaultValue = defaultValueId.Value;
                }
                return optionFeature;

            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Add a value to the supported option dictionary
        /// </summary>
        /// <param name="option">the IPrintSchemaOption that we need to add to the supported option diction</param>
        /// <param name="entry">the dictionary entry that maps the PT option and the voyager core option ID</param>
        /// <param name="values">rthe values dictionary that will contain the supported options</param>
        private static void AddValueToDictionary(Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaOption option, ValueDictionaryEntry entry, Dictionary<ObbeNo.DataModelIdsClr.ValueEnum, VMOptionCapability> values)
        {
            //Get the corresponding option */
            string displayString = ((IPrintSchemaDisplayableElement)option).DisplayName;
            VMOptionCapability voyagerOption = null;
            // A null or empty display name builds the capability without a display string.
            if (displayString == null || displayString.Length == 0)
            {
                voyagerOption = new VMOptionCapability(entry.ValueEnum);
            }
            else
            {
                voyagerOption = new VMOptionCapability(entry.ValueEnum, displayString);
            }

            // When two options map to the same ValueEnum, one from the printschemakeywords
            // namespace replaces the existing entry, and any other namespace keeps what is already
            // there. Either way the keyword-namespace option ends up in the dictionary, whichever
            // order the options arrive in.
            if (values.ContainsKey(entry.ValueEnum))
            {
                //There are 2 print ticket entries that we will use to map to a single Voyager feature:
                // 1) 'com.microsoft.microsoft/windows/PrintTicket/2003/11/keywords' for drivers that are not UFE compliant like XPS drivers
                // 2) Core pSK specified in the Ticket - Form Library e.g. http://schemas.xmlsoap.org/ws/2004/08/addressing

                //WE SHOULD Not overite core option entries in the dictionary that come from UFE drivers. We only add PKey entries when we
                //run with XPS drivers that we have to match from keywords
                if (option.XmlNamespace != "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords")
                {
                    return;
                }

                //reomve and override the entry that is already in the feature's options
                values.Remove(entry.ValueEnum);
            }

            //Add an entry to the option dictionary for the feature
            values.Add(entry.ValueEnum, voyagerOption);

        }

        /// <summary>
        /// Returns the display string used for the custom size option
        /// </summary>
        /// <returns></returns>
        private string CalculateCustomSizeDisplayString()
        {

            // Fixed text used for the custom size option in place of the name reported by the
            // driver.
            string customSizeDisplayString = "Custom Size";

            return customSizeDisplayString;

        }

        /// <summary>
        /// Create Voyager Pages per sheet option feature from the feature description
        /// </summary>
        /// <param name="featureEnum">the feature enum for which an IVoyagerPagesPerSheetOptionFeature needs to be created </param>
        /// <param name="featureDescription">feature description for which option needs to </param>
        /// <returns>IVoyager PAGE PER SHEET OPTION Feature object created from the print ticket feature</returns>
        private IVoyagerFeature CreateVoyagerPagesPerSheetFeature(FeatureEnum featureEnum, PrintTicketFeatureDescription featureDescription)
        {
            Dictionary<ObbeNo.DataModelIdsClr.ValueEnum, VMOptionCapability> values = new Dictionary<ObbeNo.DataModelIdsClr.ValueEnum, VMOptionCapability>();

            try
            {
                Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaFeature schemaFeature = this._capabilties.GetFeature(featureDescription.FeatureName, PrintTicketFeatureDescription.GetNamespace(featureDescription.Namespace));
                IEnumerable<Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaOption> options = this._capabilties.GetOptions(schemaFeature);

                if (options == null)
                {
                    return null;
                }

                //populate the dictionary of supported options
                foreach (Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaOption option in options)
                {
                    Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaNUpOption pagesPerSheedOption = option as Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaNUpOption;
                    if (pagesPerSheedOption != null)
                    {
                        //figure out the dictionary lookup that will match the pages per sheet option
                        string sLookup = pagesPerSheedOption.PagesPerSheet.ToString();

                        ValueDictionaryEntry valueEntry = _dataModel.ValueDictionary.GetEntryByTicketId(featureEnum, sLookup);
                        if (valueEntry != null)
                        {
                            string displayString = ((Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaDisplayableElement)pagesPerSheedOption).DisplayName;
                            VMOptionCapability voyagerOption = null;
                            if (displayString == null || displayString.Length == 0)
                            {
                                voyagerOption = new VMOptionCapability(valueEntry.ValueEnum);
                            }
                            else
                            {
                                voyagerOption = new VMOptionCapability(valueEntry.ValueEnum, displayString);
                            }

                            //Add an entry to the option dictionary for the feature
                            values.Add(valueEntry.ValueEnum, voyagerOption);
                        }

                    }
                }

                // Unlike option features, there is no two-option minimum and no device default.
                // The current value stays unset if the ticket's count is not mapped.
                VMOptionFeature optionFeature = new VMOptionFeature(values);
                IPrintSchemaFeature ticketFeature = this._ticket.GetFeature(featureDescription.FeatureName, PrintTicketFeatureDescription.GetNamespace(featureDescription.Namespace));
                IPrintSchemaOption ticketOption = ticketFeature.SelectedOption;
                IPrintSchemaNUpOption pagesPerSheetOption = ticketOption as Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaNUpOption;

                if (pagesPerSheetOption != null)
                {
                    string sLookup = pagesPerSheetOption.PagesPerSheet.ToString();
                    ValueDictionaryEntry valueEntry = _dataModel.ValueDictionary.GetEntryByTicketId(featureEnum, sLookup);
                    if (valueEntry != null)
                    {
                        optionFeature.CurrentValue = valueEntry.ValueEnum;
                    }
                }

                return optionFeature;

            }
            catch { }
            return null;
        }

        /// <summary>
        /// Write a Voyager feature to a Print Ticket feature
        /// </summary>
        /// <param name="featureDescription">the feature for which write needs to be performed</param>
        private void WriteFeatureToTicket(PrintTicketFeatureDescription featureDescription)
        {
            FeatureDictionaryEntry entry = null;
            // Staple write-back rule. If the generic staple feature exists, it is written.
            // Otherwise the 1-staple entry is used when that feature's current value is anything
            // other than VAL_UNSPECIFIED, and the 2-staple entry is used in every other case,
            // including when no 1-staple feature exists.
            if (featureDescription.FeatureName == "JobStapleAllDocuments")
            {
                //Check if the Old feature is supporting or not
                IVoyagerFeature oldFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_STAPLE));
                if (oldFeature != null)
                {
                    //Old feature supporting
                    entry = this._dataModel.FeatureDictionary.GetEntryByTicketId(featureDescription.FeatureName);
                }
                else
                {
                    //Check for 1 staple
                    oldFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_FINISHING_1_STAPLE));
                    if (oldFeature != null)
                    {
                        VMOptionFeature oFeature = oldFeature as VMOptionFeature;
                        if (oFeature.CurrentValue != ObbeNo.DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED)
                        {
                            //Print Ticket staple option is selected,try to locate with 1 staple
                            entry = this._dataModel.FeatureDictionary.GetEntryByTicketId("xdrvFinishing1Staple");
                        }
                    }

                    if (entry == null)
                    {
                        //entry is null because there is no current value or it is "unspecified" to print ticket
                        //Check entry for 2 staples
                        entry = this._dataModel.FeatureDictionary.GetEntryByTicketId("xdrvFinishing2Staples");
                    }
                }
            }
            else
            {
                entry = this._dataModel.FeatureDictionary.GetEntryByTicketId(featureDescription.FeatureName);
            }
            if (entry != null)
            {
                IVoyagerFeature voyagerFeature = this._dataModel.GetFeature(new FeatureIdentifierClr(entry.FeatureEnum));
                if (voyagerFeature != null)
                {
                    switch (entry.SyntaxEnum)
                    {
                        case FeatureDictionary.SyntaxEnum.OPTION:
                            this.WriteOptionFeatureToTicket(entry);
                            break;

                        case FeatureDictionary.SyntaxEnum.PAGES_PER_SHEET:
                            this.WritePagesPerSheetFeatureToTicket(entry);
                            break;

                        case FeatureDictionary.SyntaxEnum.INTEGER:
                            this.WriteIntegerFeatureToTicket(entry);
                            break;

                        case FeatureDictionary.SyntaxEnum.STRING:
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Gets the PrintTicketFeatureDescription for a specified PT feature name
        /// </summary>
        /// <param name="sFeature"></param>
        /// <returns></returns>
        private PrintTicketFeatureDescription GetFeatureDescriptionForFeatureName(string sFeature)
        {
            // Returns the first description with that exact name, or null for names outside the
            // superset.
            foreach (PrintTicketFeatureDescription ticket in _featureSuperset)
            {
                if (ticket.FeatureName == sFeature)
                    return ticket;
            }

            return null;
        }

        /// <summary>
        /// Writes a voyagerfeature into an Option-Print-Ticket Feature
        /// </summary>
        /// <param name="entry">the dictionary entry to specify the value and name of the print ticket option that needs to be written</param>
        private void WriteOptionFeatureToTicket(FeatureDictionaryEntry entry)
        {
            try
            {
                IVoyagerFeature voyagerFeature = this._dataModel.GetFeature(new FeatureIdentifierClr(entry.FeatureEnum));

                if (voyagerFeature == null)
                {
                    return;
                }

                VMOptionFeature optionFeature = voyagerFeature as VMOptionFeature;
                string ptFeature = entry.PrintTicketId;

                // The 1-staple and 2-staple ticket ids are not in _featureSuperset, so
                // GetFeatureDescriptionForFeatureName would return null for them. They are mapped
                // back to JobStapleAllDocuments so both variants write into the same ticket
                // feature.
                if (ptFeature == "xdrvFinishing1Staple"
                    || ptFeature == "xdrvFinishing2Staples")
                {
                    ptFeature = "JobStapleAllDocuments";
                }

                PrintTicketFeatureDescription ptTicketDescriptor = this.GetFeatureDescriptionForFeatureName(ptFeature);

                Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaFeature schemaFeature = this._ticket.GetFeature(ptTicketDescriptor.FeatureName, PrintTicketFeatureDescription.GetNamespace(ptTicketDescriptor.Namespace));
                Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaFeature capabilityFeature = this._capabilties.GetFeature(ptTicketDescriptor.FeatureName, PrintTicketFeatureDescription.GetNamespace(ptTicketDescriptor.Namespace));

                // A feature that the capabilities do not list is never written.
                if (capabilityFeature == null)
                {
                    return;
                }

                ValueDictionaryEntry valueEntry = null;

                //Handle JobPasscodeString Case
                if (ptFeature == "JobPasscode")
                {
                    // The device constrained PIN printing off while the ticket was being read, so
                    // no passcode selection is written.
                    if (this._isPinPrintingTurnedOff)
                        return;

                    IVoyagerFeature featureJobType = this._dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_TYPE));

                    if (featureJobType != null)
                    {
                        VMOptionFeature optionJobType = featureJobType as VMOptionFeature;

                        // The passcode option follows the job type: secure print selects PIN on,
                        // and any other job type selects PIN off. With no job-type feature,
                        // valueEntry stays null and the ticket's passcode selection is left
                        // unchanged.
                        if (optionJobType.CurrentValue != ObbeNo.DataModelIdsClr.ValueEnum.VAL_JOB_TYPE_SECURE_PRINT)
                        {
                            valueEntry = this._dataModel.ValueDictionary.GetEntry(entry.FeatureEnum, ObbeNo.DataModelIdsClr.ValueEnum.VAL_PIN_PRINTING_OFF);
                        }
                        else
                        {
                            valueEntry = this._dataModel.ValueDictionary.GetEntry(entry.FeatureEnum, ObbeNo.DataModelIdsClr.ValueEnum.VAL_PIN_PRINTING_ON);
                        }
                    }
                }
                else
                {
                    valueEntry = this._dataModel.ValueDictionary.GetEntry(entry.FeatureEnum, optionFeature.CurrentValue);
                }

                IPrintSchemaOption selectedCapabilitiyOption = this.GetOptionForEntry(capabilityFeature, valueEntry);

                if (selectedCapabilitiyOption != null)
                {
                    // The ticket keeps its previous selection when no capability option carries
                    // the value's ticket id.
                    schemaFeature.SelectedOption = selectedCapabilitiyOption;
                }


            }
            catch { }
        }

        /// <summary>
        /// Write the Pages-Per-Sheet feature to a PT Page Per Sheet feature
        /// </summary>
        /// <param name="entry">the entry from the feature dictionary that specifys the feature enum and the PT pages per sheet feature entry</param>
        private void WritePagesPerSheetFeatureToTicket(FeatureDictionaryEntry entry)
        {
            try
            {
                VMOptionFeature pagesPerSheetOptionFeature = this._dataModel.GetFeature(new FeatureIdentifierClr(entry.FeatureEnum)) as VMOptionFeature;

                Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaFeature schemaFeature = this._ticket.GetFeature(entry.PrintTicketId);
                Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaFeature capabilityFeature = this._capabilties.GetFeature(entry.PrintTicketId);

                if (capabilityFeature == null)
                {
                    return;
                }

                // An unspecified pages-per-sheet value is written as 1-up.
                ObbeNo.DataModelIdsClr.ValueEnum printTicketValue = pagesPerSheetOptionFeature.CurrentValue == ObbeNo.DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED ? ObbeNo.DataModelIdsClr.ValueEnum.VAL_PAGE_LAYOUT_NUP_1 : pagesPerSheetOptionFeature.CurrentValue;
                ValueDictionaryEntry valueEntry = this._dataModel.ValueDictionary.GetEntry(printTicketValue);

                IPrintSchemaCapabilities capabilities = this._capabilties;
                IEnumerable<Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaOption> options = capabilities.GetOptions(capabilityFeature);
                foreach (Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaOption option in options)
                {
                    Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaNUpOption pagesPerSheetOption =
                        option as Microsoft.Samples.Printing.PrinterExtension.Types.IPrintSchemaNUpOption;
                    string optionValue = pagesPerSheetOption.PagesPerSheet.ToString();
                    // The option is matched by its count as text against the value's ticket id,
                    // e.g. 4 pages per sheet matches "4". Only the first match is selected.
                    if (optionValue == valueEntry.PrintTicketId)
                    {
                        schemaFeature.SelectedOption = option;
                        break;
                    }
                }

            }
            catch { }
        }

        /// <summary>
        /// Writes the Voyager INTEGER feature to a PT INTEGER feature
        /// </summary>
        /// <param name="entry"></param>
        private void WriteIntegerFeatureToTicket(FeatureDictionaryEntry entry)
        {
            try
            {
                VMIntegerFeature integerOptionFeature = this._dataModel.GetFeature(new FeatureIdentifierClr(entry.FeatureEnum)) as VMIntegerFeature;
                this._ticket.JobCopiesAllDocuments = (uint)integerOptionFeature.CurrentValue;
            }
            catch { }
        }

        /// <summary>
        /// Finds the capability option of a feature whose name matches the print ticket id of the value entry
        /// </summary>
        /// <param name="feature">the capability feature to search</param>
        /// <param name="entry">the value entry that holds the print ticket option name</param>
        /// <returns>the matching option or null</returns>
        private IPrintSchemaOption GetOptionForEntry(IPrintSchemaFeature feature, ValueDictionaryEntry entry)
        {
            IPrintSchemaCapabilities capabilities = this._capabilties;
            IEnumerable<IPrintSchemaOption> options = capabilities.GetOptions(feature);

            if (options == null)
            {
                return null;
            }

            foreach (IPrintSchemaOption option in options)
            {
                // The option name must equal the entry's ticket id exactly, case included.
                if (((IPrintSchemaElement)option).Name == entry.PrintTicketId)
                    return option;
            }

            return null;
        }

        private void WalkTheFeatures()
        {
        }
      
        /// <summary>
        /// A feature that requires XML handling to support
        /// At the time this class was written the only such feature we are interested in is Pin printing
        /// </summary>
        void InitializeFeaturesFromXML()
        {
            bool bIsPinPrintingOn = false;
            IVoyagerFeature feature = this._dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MS_PIN_PRINTING));
            if (feature != null)
            {
                VMOptionFeature presPinPrintOption = feature as VMOptionFeature;
                if (presPinPrintOption.CurrentValue == ObbeNo.DataModelIdsClr.ValueEnum.VAL_PIN_PRINTING_ON)
                    bIsPinPrintingOn = true;
            }

            // The passcode string is read only when a PIN feature exists and is currently on.
            if (!bIsPinPrintingOn)
                return; //Bail if this feature is off, no need to do more work

            XElement root = null;
            using (var reader = this._ticket.GetReadStream())
            {
                root = XElement.Load(reader);
            }

            // Read Namespaces
            // ---------------
            IList<string> psfNamespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.PSF);
            // These are only assertions; the first namespace is used regardless.
            ObrefenDebug.ToastAssert(psfNamespaces.Count == 1, "MUST HANDLE case where the PSF name spaces have more than one value!!!");
            XNamespace nsPsf = (XNamespace)psfNamespaces[0];

            IList<string> pskV11Namespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.PSKV11);
            ObrefenDebug.ToastAssert(pskV11Namespaces.Count == 1, "MUST HANDLE case where the PSKV11 name spaces have more than one value!!!");
            // The attribute value is compared as plain text, e.g. "pskv11:JobPasscodeString". The
            // prefix must therefore be the one this ticket actually uses for the PSKV11 namespace,
            // not a fixed one.
            string sPskprefix = this._printContext.GetNamespacePrefix(pskV11Namespaces[0]);
            ObrefenDebug.ToastAssert(sPskprefix.Length > 0, "Failure to obtain PSKV11 prefix initializing PIN printing");

            // Navigate XML heirarchy
            // ======================

            // Format the param name we'll to look for, e.g. "pskv11:JobPasscodeString"
            string sJobPasscodeString = sPskprefix + ":" + "JobPasscodeString";

            IEnumerable<XElement> passwordValues = null;
            try // Wrap xml query, may encounter element missing cases?
            {
                // Job level parameters that have been initialized.
                // Lookfor parameter init with name sJobPasscodeString
                passwordValues =
                    from paramInit in root.Descendants(nsPsf + "ParameterInit")
                    where (string)paramInit.Attribute("name") == sJobPasscodeString
                    select paramInit.Element(nsPsf + "Value");
            }
            catch (Exception)
            {
                return;
            }

            if (null == passwordValues || passwordValues.Count() == 0)
            {
                ObrefenDebug.ToastAssert(false, "Unabled to read password from XML.");
                return;
            }

            if (passwordValues.Count() != 0)
            {
                VMStringFeature passwordFeature = new VMStringFeature();
                // If several ParameterInit elements match, the first one's value is used.
                passwordFeature.CurrentValue = passwordValues.First().Value;
                _dataModel.AddFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MS_PIN_PRINTING_STRING), passwordFeature);
            }

        }

        #region IDataSource Interface
        /// <summary>
        /// Initialize information from the printing framework print schema
        /// </summary>
        /// <param name="dataModel">the dataModel that will initialized with information from the printing framework</param>
        public void Initialize(IDataModel dataModel)
        {   
            // Anything other than a VMDataModel leaves _dataModel null.
            _dataModel = dataModel as VMDataModel;

            //Populate the data model with features in the superset
            foreach (PrintTicketFeatureDescription featureDescriptor in _featureSuperset)
            {

                // Features are created in superset order. JobPasscode comes last, so the PIN
                // feature exists before InitializeFeaturesFromXML reads it.
                IVoyagerFeature voyagerFeature = this.CreateVoyagerFeature(featureDescriptor);
                if (voyagerFeature != null)
                {
                    // The model key comes from the feature dictionary entry for the ticket name. A
                    // name with no entry would be keyed as FEAT_ANY.
                    _dataModel.AddFeature(new FeatureIdentifierClr(this.GetFeatureEnumForTicketId(featureDescriptor.FeatureName)), voyagerFeature);
                }

            }

            //Secial handling for Pin printing(used for drivers like XPS)
            InitializeFeaturesFromXML();
            
        }

        /// <summary>
        /// Write the listed features into the print ticket
        /// </summary>
        /// <param name="printContext">the printer context that will contain the print ticket into which the features have to be written into</param>
        public void OnOk(Microsoft.Samples.Printing.PrinterExtension.PrinterExtensionContext printContext)
        {
            // The ticket and capabilities are re-read from the context passed here, so the writes
            // go into that ticket. _isPinPrintingTurnedOff keeps the value set during Initialize.
            InitializePrinterContextObjects(printContext);

            foreach (PrintTicketFeatureDescription featureDescriptor in _featureSuperset)
            {
                this.WriteFeatureToTicket(featureDescriptor);
            }
        }

        #endregion

         #region IDisposable Interface
        /// <summary>
        /// Free any resources held by this class 
        /// </summary>
        public void Dispose()
        {
            
        }

        #endregion


    } //end Class Data Source
} //end Namespace
