/*
 * Fetches a printer's status over HTTP and turns the reply into toner levels, loaded trays and an
 * alert summary for the status tiles. Initialize decides from product data and the queue's
 * property bag whether to ask and at which address, then runs the download on a thread-pool work
 * item. The work item stores the raw reply in a shared string field. The completion handler parses
 * that string, fills the toner, tray and printer-status fields in turn and raises
 * DeviceStatusDataChanged. The getters only hand back these cached fields, so they return null
 * until parsing has run or when a section fails to parse, and GetBidiState tells callers which
 * stage has been reached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Model;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Windows.Foundation;
using Windows.System.Threading;
using System.Net.Http;
using Windows.ApplicationModel.Resources;
using Windows.ApplicationModel.Resources.Core;
using PrinterExtension = Microsoft.Samples.Printing.PrinterExtension;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    /// <summary>
    /// Device Status Data Source Class
    /// </summary>
    public class DeviceStatusDataSource : IDataSource, IDisposable, IStatusProvider
    {
        #region Private Members

        /// <summary>
        /// Print Context
        /// </summary>
        private PrinterExtension.PrinterExtensionContext _printContext;

        /// <summary>
        /// Data Model
        /// </summary>
        private VMDataModel _dataModel;

        /// <summary>
        /// Firmware Work Item
        /// </summary>
        private IAsyncAction m_workItem = null;

        /// <summary>
        /// Bidi State
        /// </summary>
        private BidiState m_eBidiState = BidiState.DEVICE_STATUS_NOT_POSSIBLE;

        /// <summary>
        /// Trays
        /// </summary>
        private List<LoadedStockData> m_LoadedStocks = null;

        /// <summary>
        /// Toner
        /// </summary>
        private TonerData m_TonerData = null;

        /// <summary>
        /// Printer status
        /// </summary>
        private PrinterStatusData m_PrinterStatus = null;

        /// <summary>
        /// Media-Size dictionary
        /// </summary>
        private IMediaSizeDictionary m_MediaSizeDictionary = null;

        /// <summary>
        /// Device Status Data Changed Event
        /// </summary>
        private EventHandler _DeviceStatusDataChanged;

        /// <summary>
        /// XBDS Payload
        /// </summary>
        private String m_sXBDSPayload;

        #endregion

        #region Public Members

        /// <summary>
        /// Bidi States
        /// </summary>
        public enum BidiState
        {
            /// <summary>
            /// BIDI NOT POSSIBLE
            /// </summary>
            DEVICE_STATUS_NOT_POSSIBLE,

            /// <summary>
            /// CHECKING IF BIDI AVAILABLE
            /// </summary>
            CHECKING_DEVICE_STATUS,

            /// <summary>
            /// BIDI AVAILABE
            /// </summary>
            BIDI_AVAILABLE,

            /// <summary>
            /// Never reported: the molecules compare bidi off, an unknown printer state and tandem
            /// mode with it, states this source does not have, so their tiles always exist.
            /// </summary>
            NEVER_REPORTED = -1
        };

        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="printContext">PrintContext</param>
        /// <param name="mediaSizeDictionary">MediaSizeDictionary</param>
        public DeviceStatusDataSource(PrinterExtension.PrinterExtensionContext printContext, IMediaSizeDictionary mediaSizeDictionary)
        {
            // Nothing is requested here; work starts only in Initialize. The media size dictionary
            // may be null, in which case the tray size fallback by dimensions is skipped.
            _printContext = printContext;
            m_MediaSizeDictionary = mediaSizeDictionary;
        }

        /// <summary>
        /// Perform device status addition, if possible
        /// </summary>
        /// <param name="dataModel">Data Model</param>
        public async void Initialize(IDataModel dataModel)
        {
            // The as cast yields null for any other IDataModel type; tray parsing then throws on
            // it and its own catch leaves the tray list null, while toner and printer status still
            // parse.
            _dataModel = dataModel as VMDataModel;
            ProductDataUtility productDataUtility = new ProductDataUtility(_printContext.DriverProperties);

            // Without XBDS capability nothing is requested and no event is raised, so the state
            // stays DEVICE_STATUS_NOT_POSSIBLE and every getter keeps returning null.
            if (productDataUtility.GetXbdsCapabilityFromProductData() == true)
            {
                // The status is being checked from here on, while the address is looked up: the
                // tiles built meanwhile wait for DeviceStatusDataChanged.
                m_eBidiState = BidiState.CHECKING_DEVICE_STATUS;
                // These defaults mean automatic address lookup with no address yet, which is also
                // what the catch below restores.
                String sBidiValue = "bidi-communication-auto";
                String sPortVal = "";

                try
                {
                    Microsoft.Samples.Printing.PrinterExtension.Types.IPrinterPropertyBag pIPrinterPropertyBag = _printContext.Queue.GetProperties();
                    String sIPrinterPropertyBag = pIPrinterPropertyBag.GetString("ObrefenQueueProperties").Trim();

                    // The property bag value must itself be an XML document; malformed text makes
                    // Parse throw and lands in the catch.
                    XDocument XDocIPrinterPropertyBag = XDocument.Parse(sIPrinterPropertyBag);

                    if (XDocIPrinterPropertyBag.Root.Element("ObrefenDeviceSettings") != null)
                    {
                        // The device-settings element holds a second XML document as its text, so
                        // its Value is parsed again to reach the bidi setting and address.
                        XDocument XDocPrinterAttributes = XDocument.Parse(XDocIPrinterPropertyBag.Root.Element("ObrefenDeviceSettings").Value);

                        // Once device settings exist, the bidi setting element is required: if it
                        // is absent, Value on null throws and the catch resets to auto with no
                        // address.
                        sBidiValue = XDocPrinterAttributes.Root.Element("xdrv-device-bidi-communication").Value;

                        // A configured address is optional; without it sPortVal stays empty unless
                        // the auto lookup below fills it.
                        if (XDocPrinterAttributes.Root.Element("xdrv-device-bidi-ip-address") != null)
                        {
                            sPortVal = XDocPrinterAttributes.Root.Element("xdrv-device-bidi-ip-address").Value;
                        }

                        // In auto mode the looked-up address replaces any configured one; any
                        // other setting keeps the configured address, and bidi-communication-off
                        // is rejected by the check after the try.
                        if (sBidiValue == "bidi-communication-auto")
                        {
                            sPortVal = await AsynchBidiHelpers.GetIP(_printContext.Queue);
                        }
                    }
                    else
                    {
                        // A queue with no device settings is treated as auto and always has its
                        // address looked up.
                        sPortVal = await AsynchBidiHelpers.GetIP(_printContext.Queue);
                    }
                }
                catch
                {
                    // Auto with an empty address fails the check below, so no request is made and
                    // the state goes back to DEVICE_STATUS_NOT_POSSIBLE.
                    sBidiValue = "bidi-communication-auto";
                    sPortVal = "";
                }

                // A request is made only when an address is known and bidi is not off; auto with a
                // looked-up address passes, as does any other setting with a configured address.
                if (!sPortVal.Equals("") && !sBidiValue.Equals("bidi-communication-off"))
                {
                    // The work item runs the blocking download off the calling thread; any
                    // exception becomes an empty payload, which the completion handler then fails
                    // to parse.
                    WorkItemHandler firmwareWorkItemDelegate = new WorkItemHandler(
                        delegate(IAsyncAction workItem)
                        {
                            try
                            {
                                m_sXBDSPayload = DownloadXBDSDeviceStatus(sPortVal);
                            }
                            catch
                            {
                                m_sXBDSPayload = "";
                            }
                        }); 
                    // ReadNVMDataAsyncComplete runs when the work item ends and is the only reader
                    // of the payload the work item wrote into m_sXBDSPayload.
                    m_workItem = ThreadPool.RunAsync(firmwareWorkItemDelegate);        
                    m_workItem.Completed = new AsyncActionCompletedHandler(ReadNVMDataAsyncComplete);
                }
                else
                {
                    // No address, or bidi is off: the waiting tiles are told the status is not
                    // possible.
                    m_eBidiState = BidiState.DEVICE_STATUS_NOT_POSSIBLE;
                    // No work item runs in this branch, so this is the last event; handlers
                    // registered later must read GetBidiState instead.
                    if (_DeviceStatusDataChanged != null)
                    {
                        _DeviceStatusDataChanged(this, EventArgs.Empty);
                    }
                }
            }
        }



        /// <summary>
        /// Method used by OK button to cleanup
        /// </summary>
        /// <param name="printContext">Printer Extension Context</param>
        public void OnOk(PrinterExtension.PrinterExtensionContext printContext)
        {
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Download XBDS Device Status
        /// </summary>
        /// <param name="sPortValue">IP Address of Obrefen Device</param>
        /// <returns>XML File</returns>
        private String DownloadXBDSDeviceStatus(String sPortValue)
        {                           
            HttpClient httpClient = new HttpClient();
            // With this 256000-byte buffer limit a larger reply makes GetAsync fail, which the
            // work item's catch turns into an empty payload.
            httpClient.MaxResponseContentBufferSize = 256000;
            httpClient.DefaultRequestHeaders.Add("user-agent", "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.2; WOW64; Trident/6.0)");

            // Fallback identity sent in the query when the domain name cannot be read or is empty.
            String UserName = "PrintExperienceUser";
            String UserDomain = "PrintExperienceDomain";

            try
            {
                String Domain = Windows.System.UserProfile.UserInformation.GetDomainNameAsync().GetResults();
                if (Domain != "")
                {
                    // The domain name is expected as DOMAIN\name: splitting on the backslash gives
                    // the domain at index 0 and the user name at index 1. A value with no
                    // backslash yields one element, so index 1 throws and the catch restores both
                    // fallbacks.
                    String[] sDomainInfo = Domain.Split('\\');
                    UserDomain = sDomainInfo[0];
                    UserName = sDomainInfo[1];
                }
            }
            catch
            {
                UserName = "PrintExperienceUser";
                UserDomain = "PrintExperienceDomain";
            }
            
            // Get XBDS Device Status Payload
            String sURL = String.Format("http://{0}/get-printer-attributes?attributes-charset=utf-8&attributes-natural-language={1}&document-format=application&job-originating-user-name={2}&job-originating-user-domain={3}&requested-attributes=input-trays-col,colorant-housing-col,alert-status-col,printer-location,ldap-col,finishing-template-supported,printer-make-and-model,web-link-support",
                                        sPortValue, 
                                        URLBuilder.GetMicrosoftLinkCulture(), 
                                        UserName, UserDomain);

            // The query asks the device for its attribute collections, including the trays,
            // colorants and alerts parsed later, with the address as host and the link culture,
            // user name and domain as query values. A network failure comes out of .Result as an
            // exception that leaves this method and is caught by the work item.
            HttpResponseMessage httpResponseMessage = httpClient.GetAsync(sURL).Result;        // GetAsync executed on background thread. Wait for Sync.

            String sXMLPayload = "";
            try
            {
                // A non-success status code throws here, so an error page is never handed to the
                // XML parser; the method returns an empty string instead.
                httpResponseMessage.EnsureSuccessStatusCode();
                sXMLPayload = httpResponseMessage.Content.ReadAsStringAsync().Result;             // ReadAsStringAsync executed on background thread. Wait for Sync.
            }
            catch 
            {
                sXMLPayload = "";
            }

            return sXMLPayload;
        }

        /// <summary>
        /// Method is executed when bidi thread has completed
        /// </summary>
        private void ReadNVMDataAsyncComplete(IAsyncAction asyncInfo, AsyncStatus asyncStatus)
        {
            // A cancelled work item leaves the payload unread, the state at CHECKING_DEVICE_STATUS
            // and no event raised.
            if (asyncStatus == AsyncStatus.Canceled)
            {
                return;
            }

            try
            {
                // An empty payload from a failed download makes Parse throw; the outer catch then
                // skips the state change and the event entirely.
                XDocument XDocXBDS = XDocument.Parse(m_sXBDSPayload);        

                // Each of these three catches errors from its own parsing and sets its field to
                // null, so one bad section does not stop the others, and the state still becomes
                // BIDI_AVAILABLE with that getter returning null.
                InitializeTonerData(XDocXBDS);
                InitializeTrayData(XDocXBDS);
                InitializePrinterStatus(XDocXBDS);
                
                m_eBidiState = BidiState.BIDI_AVAILABLE;

                // The event carries no data; handlers read the new values through the getters.
                if (_DeviceStatusDataChanged != null)
                {
                    _DeviceStatusDataChanged(this, EventArgs.Empty);
                }
            }
            catch
            {
            }
        }   

        /// <summary>
        /// Sort the printer status data
        /// </summary>
        ///
        private Comparison<PrinterStatusData.StatusItem> m_PriorityComparison = delegate(PrinterStatusData.StatusItem s1, PrinterStatusData.StatusItem s2)
        {
            // Orders items by ascending PrinterStatusPriority value, so the priority with the
            // smallest enum value comes first.
            return s1.Priority.CompareTo(s2.Priority);
        };

        /// <summary>
        /// Initialize PrinterStatus Data
        /// </summary>
        /// <param name="XDocXBDS">XDoc containing the XBDS</param>
        private void InitializePrinterStatus(XDocument XDocXBDS)
        {
            // sSummaryTemp and iProirityTemp hold the best rank seen so far and the joined texts
            // of alerts at that rank; a smaller number ranks higher, 9940 for critical, 9941 for
            // warning and 9942 when nothing above info has been seen.
            String sSummaryTemp = "";
            Int32 iProirityTemp = 9942;
            // A fresh status object replaces the previous one on each call; it starts as OK with
            // an empty summary and an empty list.
            m_PrinterStatus = new PrinterStatusData("",
                                                    PrinterStatusData.AlertStatus.OK,
                                                    new List<PrinterStatusData.StatusItem>());
            String sInformationSummary = "";
            ResourceLoader textStringLoader = new ResourceLoader("TextResources");
            try
            {
                // Without the alert collection the object stays as created: OK, empty summary and
                // no list items, not even the Ready item added below.
                XElement XE = XDocXBDS.Root.Element("alert-status-col");
                if (XE != null)
                {
                    foreach (XElement XEValue in XE.Elements("value"))
                    {
                        String sStatus = "";
                        // Each alert must carry a functional area, brief text and severity, plus
                        // detailed text when the brief text is empty; a missing one throws and the
                        // catch discards the whole status.
                        String sAlertFunctionalArea = XEValue.Element("alert-functional-area").Value;
                        // Scan and fax alerts are skipped, so only the remaining functional areas
                        // reach the status list and summary.
                        if (!sAlertFunctionalArea.Contains("scan") && !sAlertFunctionalArea.Contains("fax"))
                        {
                            String sAlertTextBrief = XEValue.Element("alert-text-brief").Value;
                            if (sAlertTextBrief != "")
                            {
                                sStatus = sAlertTextBrief;
                            }
                            else
                            {
                                String sAlertTextDetailed = XEValue.Element("alert-text-detailed").Value;
                                sStatus = sAlertTextDetailed;
                            }

                            String sAlertLevel = XEValue.Element("alert-severity-level").Value;
                            Int32 iPriority = 9942;
                            // Info alerts never enter the status list or the ranking; their texts
                            // are only joined into sInformationSummary for use when no other
                            // summary exists.
                            if (sAlertLevel == "info")
                            {
                                iPriority = 9942;
                                if (sStatus.Length > 0)
                                {
                                    if (sInformationSummary.Length > 0)
                                    {
                                        sInformationSummary += "\n";
                                    }

                                    sInformationSummary += sStatus;
                                }
                            }
                            else
                            {
                                // Severity levels other than critical and warning keep priority
                                // 9942 and add no list item, but still go through the ranking
                                // below.
                                if (sAlertLevel == "critical")
                                {
                                    iPriority = 9940;
                                    m_PrinterStatus.StatusList.Add(new PrinterStatusData.StatusItem(PrinterStatusData.AlertStatus.FAULT, sStatus, PrinterStatusData.PrinterStatusPriority.ERROR));
                                }
                                else if (sAlertLevel == "warning")
                                {
                                    iPriority = 9941;
                                    m_PrinterStatus.StatusList.Add(new PrinterStatusData.StatusItem(PrinterStatusData.AlertStatus.WARNING, sStatus, PrinterStatusData.PrinterStatusPriority.WARNING));
                                }                      

                                // Example: warning A, then critical B, then warning C. A sets the
                                // rank to 9941 and the summary to A; B ranks higher, resets the
                                // summary and makes it B; C at 9941 is neither higher nor equal,
                                // so the summary stays B.
                                if (iPriority < iProirityTemp)
                                {
                                    iProirityTemp = iPriority;
                                    sSummaryTemp = "";
                                }

                                if (iPriority == iProirityTemp)
                                {
                                    if (sSummaryTemp.Length > 0)
                                    {
                                        sSummaryTemp += "\n";
                                    }

                                    sSummaryTemp += sStatus;

                                    // SummaryStatus is rewritten on each match so it holds the
                                    // joined texts of the best rank so far.
                                    m_PrinterStatus.SummaryStatus = sSummaryTemp;
                                }
                            }
                        }
                    }

                    // The best rank sets the overall status; 9942 also replaces any summary built
                    // from other severity levels with the localized Ready text.
                    switch (iProirityTemp)
                    {
                        case 9942:
                            {
                                m_PrinterStatus.eOverallStatus = PrinterStatusData.AlertStatus.OK;
                                m_PrinterStatus.SummaryStatus = textStringLoader.GetString("IDS_READY");
                                break;
                            }

                        case 9941:
                            {
                                m_PrinterStatus.eOverallStatus = PrinterStatusData.AlertStatus.WARNING;
                                break;
                            }

                        case 9940:
                            {
                                m_PrinterStatus.eOverallStatus = PrinterStatusData.AlertStatus.FAULT;
                                break;
                            }
                    }

                    // With no critical or warning alerts the list gets a single Ready item so the
                    // tile has something to show.
                    if ((m_PrinterStatus.eOverallStatus == (PrinterStatusData.AlertStatus.OK)) && (m_PrinterStatus.StatusList.Count == 0))
                    {
                        m_PrinterStatus.StatusList.Add(new PrinterStatusData.StatusItem(PrinterStatusData.AlertStatus.OK, textStringLoader.GetString("IDS_READY"), PrinterStatusData.PrinterStatusPriority.READY));
                    }

                    // An empty summary here means every alert at the best rank had empty text; the
                    // info texts are used instead and also fill the first warning item whose text
                    // is empty.
                    if (m_PrinterStatus.SummaryStatus.Length == 0)
                    {
                        m_PrinterStatus.SummaryStatus = sInformationSummary;

                        foreach (PrinterStatusData.StatusItem item in m_PrinterStatus.StatusList)
                        {
                            if (item.Priority == PrinterStatusData.PrinterStatusPriority.WARNING && item.Status == "")
                            {
                                item.Status = sInformationSummary;
                                break;
                            }
                        }
                    }

                    m_PrinterStatus.StatusList.Reverse();       // Reverse to add in alert messages in order Firmware expects.
                    m_PrinterStatus.StatusList.Sort(m_PriorityComparison);         // Sort in order Device App expects.
                }
            }
            catch
            {
                // Any parse failure leaves GetPrinterStatus returning null rather than a partly
                // filled object.
                m_PrinterStatus = null;
            }
        }

        #region Tray Data

        /// <summary>
        /// Initialize Tray Data
        /// </summary>
        /// <param name="XDocXBDS">XDoc containing the XBDS</param>
        private void InitializeTrayData(XDocument XDocXBDS)
        {
            // Initialize Data
            m_LoadedStocks = new List<LoadedStockData>();
            // Trays are kept in three groups so that the final list holds the main trays in
            // document order, then the bypass trays, then the post-fuser trays, joined by the
            // AddRange calls at the end.
            List<LoadedStockData> bypassLoadedStocks = new List<LoadedStockData>();
            List<LoadedStockData> postFuserLoadedStocks = new List<LoadedStockData>();

            try
            {
                XElement inputTraysElement = XDocXBDS.Root.Element("input-trays-col");

                if (inputTraysElement != null)
                {
                    foreach (XElement trayElement in inputTraysElement.Elements("value"))
                    {
                        // Process paper path
                        ValueEnum ePaperPath = ValueEnum.VAL_UNSPECIFIED;
                        if (trayElement.Element("tray-paper-path") != null)
                        {
                            // GetEntryByCoreId maps the device's text to a driver value; if this
                            // lookup throws, nothing in the tray loop catches it, so control goes
                            // to the outer catch and the whole tray list is discarded.
                            ePaperPath = _dataModel.ValueDictionary.GetEntryByCoreId(FeatureEnum.FEAT_INPUT_TRAY_PAPER_PATH, trayElement.Element("tray-paper-path").Value).ValueEnum;
                        }

                        // Process IDS Tray
                        ValueEnum eIDSTray = ValueEnum.VAL_UNSPECIFIED;
                        if (trayElement.Element("tray-name") != null)
                        {
                            eIDSTray = _dataModel.ValueDictionary.GetEntryByCoreId(FeatureEnum.FEAT_INPUT_TRAY, trayElement.Element("tray-name").Value).ValueEnum;
                        }

                        // Process Fuser Position - post or pre
                        ValueEnum eFuserPosition = ValueEnum.VAL_UNSPECIFIED;
                        if (trayElement.Element("tray-fuser-position") != null)
                        {
                            eFuserPosition = _dataModel.ValueDictionary.GetEntryByCoreId(FeatureEnum.FEAT_INPUT_TRAY_FUSER_POSITION, trayElement.Element("tray-fuser-position").Value).ValueEnum;                      
                        }

                        // Process loaded media
                        ValueEnum eMediaSizeOption = ValueEnum.VAL_UNSPECIFIED;
                        ValueEnum eMediaTypeOption = ValueEnum.VAL_UNSPECIFIED;
                        ValueEnum eMediaColor = ValueEnum.VAL_UNSPECIFIED;
                        if (trayElement.Element("media-col") != null)
                        {                          
                            if (trayElement.Element("media-col").Element("media-size-name") != null)
                            {
                                try
                                {                                     
                                    // Only the size lookup has its own fallback: when the name
                                    // lookup throws, the x and y dimensions are parsed and matched
                                    // through the media size dictionary, and if that also fails
                                    // the size stays VAL_UNSPECIFIED.
                                    eMediaSizeOption = _dataModel.ValueDictionary.GetEntryByCoreId(FeatureEnum.FEAT_MEDIA_SIZE_OPTION, trayElement.Element("media-col").Element("media-size-name").Value).ValueEnum;
                                }
                                catch (Exception E)
                                {
                                    #region Fallback -  for drivers not supporting media size names.
                                    // Only the print driver knows all the paper sizes it will support.
                                    // If no matchig media name is found look up the paper size by it's dimensions.

                                    if (m_MediaSizeDictionary != null)
                                    {
                                        try
                                        {
                                            Int32 iXDim = Int32.Parse(trayElement.Element("media-col").Element("media-size").Element("x-dimension").Value);
                                            Int32 iYDim = Int32.Parse(trayElement.Element("media-col").Element("media-size").Element("y-dimension").Value);

                                            eMediaSizeOption = m_MediaSizeDictionary.GetMediaSizeFromDims(iXDim, iYDim);
                                        }
                                        catch (Exception E2)
                                        {
                                        }
                                    }
                                    #endregion
                                }
                            }

                            if (trayElement.Element("media-col").Element("media-type") != null)
                            {
                                eMediaTypeOption = _dataModel.ValueDictionary.GetEntryByCoreId(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, trayElement.Element("media-col").Element("media-type").Value).ValueEnum;
                            }

                            if (trayElement.Element("media-col").Element("media-color") != null)
                            {
                                eMediaColor = _dataModel.ValueDictionary.GetEntryByCoreId(FeatureEnum.FEAT_MEDIA_COLOR, trayElement.Element("media-col").Element("media-color").Value).ValueEnum;                      
                            }  
                        }

                        // Tray Level -2 Invalid
                        Int32 iTrayFillLevel = 100;
                        // A missing level counts as 100; a non-numeric level throws to the outer
                        // catch.
                        if (trayElement.Element("tray-level") != null)
                        {
                            iTrayFillLevel = Int32.Parse(trayElement.Element("tray-level").Value);
                        }

                        ValueEnum eTrayStatus = ValueEnum.VAL_UNSPECIFIED;
                        if (trayElement.Element("tray-status") != null)
                        {
                            // A status text that fails to map is ignored and left as
                            // VAL_UNSPECIFIED, so neither adjustment below applies.
                            try
                            {
                                eTrayStatus = _dataModel.ValueDictionary.GetEntryByCoreId(FeatureEnum.FEAT_INPUT_TRAY_STATUS, trayElement.Element("tray-status").Value).ValueEnum;                                   
                            }
                            catch
                            {
                            }
                        }
                        // Status overrides the level: level 40 on an open tray gives 101, -2 on a
                        // ready tray gives 0, and -2 with an unmapped status stays -2.
                        if ((eTrayStatus == ValueEnum.VAL_INPUT_TRAY_STATUS_NOT_READY) ||
                            (eTrayStatus == ValueEnum.VAL_INPUT_TRAY_STATUS_OPEN))
                        {
                            iTrayFillLevel = 101;
                        }
                        else if ((iTrayFillLevel == -2) && (eTrayStatus == ValueEnum.VAL_INPUT_TRAY_STATUS_READY))
                        {
                            iTrayFillLevel = 0;
                        }

                        ResourceLoader textStringLoader = new ResourceLoader("TextResources");
                        LoadedStockData LoadedStockData = null;
                        // Each tray gets the unconfirmed-asterisk text, an unknown stock option
                        // and its looked-up size, type and path; the color is passed as null
                        // instead of VAL_UNSPECIFIED when none was reported.
                        if (eMediaColor != ValueEnum.VAL_UNSPECIFIED)
                        {
                            LoadedStockData = new LoadedStockData(null, null, textStringLoader.GetString("IDS_UNCONFIRMED_ASTERISK"), iTrayFillLevel, LoadedStockData.LoadedStockOptions.Unknown, eIDSTray, eMediaSizeOption, true, eMediaTypeOption, ePaperPath, eMediaColor);
                        }
                        else
                        {
                            LoadedStockData = new LoadedStockData(null, null, textStringLoader.GetString("IDS_UNCONFIRMED_ASTERISK"), iTrayFillLevel, LoadedStockData.LoadedStockOptions.Unknown, eIDSTray, eMediaSizeOption, true, eMediaTypeOption, ePaperPath, null);
                        }

                        // The fuser check comes first, so a post-fuser tray on the bypass path
                        // goes into the post-fuser group.
                        if (eFuserPosition == ValueEnum.VAL_TRAY_POST_FUSER)
                        {
                            postFuserLoadedStocks.Add(LoadedStockData);
                        }
                        else if (LoadedStockData.PaperPath == ValueEnum.VAL_TRAY_PAPER_PATH_BYPASS)
                        {
                            bypassLoadedStocks.Add(LoadedStockData);
                        }
                        else
                        {
                            m_LoadedStocks.Add(LoadedStockData);
                        }
                    }                    
                }
            }
            catch
            {
                // Any failure drops all trays, including those already read, and skips the bypass
                // and post-fuser merge below.
                m_LoadedStocks = null;
            }

            if (m_LoadedStocks != null)
            {
                m_LoadedStocks.AddRange(bypassLoadedStocks);          // Add Bypass last into Pre-Fuser list
                m_LoadedStocks.AddRange(postFuserLoadedStocks);          // Add Post-Fuser at very end of list
            }
        }
        #endregion

        #region Toner Data
        /// <summary>
        /// Initialize Toner Data
        /// </summary>
        /// <param name="XDocXBDS">XDoc containing the XBDS</param>
        private void InitializeTonerData(XDocument XDocXBDS)
        {
            // Black defaults to 0 while the colors default to null, so a reply with only black
            // leaves cyan, magenta and yellow null rather than zero.
            Int32 iBlackLevel = 0;
            int? iCyanLevel = null;
            int? iMagentaLevel = null;
            int? iYellowLevel = null;
            int? iCombinedBlackLevel = null;

            try
            {
                XElement colorantHousingElement = XDocXBDS.Root.Element("colorant-housing-col");

                if (colorantHousingElement != null)
                {
                    foreach (XElement colorantElement in colorantHousingElement.Elements("value"))
                    {
                        // Each entry must have colorant and colorant-level elements; entries with
                        // other colorant names are ignored.
                        if (colorantElement.Element("colorant").Value == "black")
                        {
                            iBlackLevel = Int32.Parse(colorantElement.Element("colorant-level").Value);
                        }
                        else if (colorantElement.Element("colorant").Value == "black1" || colorantElement.Element("colorant").Value == "black2")
                        {
                            // Add up the levels of both black sensors
                            if (iCombinedBlackLevel == null) {   iCombinedBlackLevel = 0; }
                            // Readings from black1 and black2 are summed into one total.
                            iCombinedBlackLevel += Int32.Parse(colorantElement.Element("colorant-level").Value);
                        }
                        else if (colorantElement.Element("colorant").Value == "cyan")
                        {
                            iCyanLevel = Int32.Parse(colorantElement.Element("colorant-level").Value);
                        }
                        else if (colorantElement.Element("colorant").Value == "magenta")
                        {
                            iMagentaLevel = Int32.Parse(colorantElement.Element("colorant-level").Value);
                        }
                        else if (colorantElement.Element("colorant").Value == "yellow")
                        {
                            iYellowLevel = Int32.Parse(colorantElement.Element("colorant-level").Value);
                        }
                    }
                }

                if (iCombinedBlackLevel != null)
                {
                    // Integer halving of the sum replaces any plain black reading: 45 and 50 give
                    // 95, stored as 47. With only one of the two present its level is still
                    // halved, so 60 gives 30.
                    iBlackLevel = iCombinedBlackLevel.Value / 2;        // Average out the two black sensors data
                }

                m_TonerData = new TonerData(iBlackLevel, iCyanLevel, iMagentaLevel, iYellowLevel);
            }
            catch 
            {
                // A missing element or a non-numeric level leaves GetTonerData returning null.
                m_TonerData = null; 
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// NOT_POSSIBLE, then CHECKING while the address is looked up and the request runs (back
        /// to NOT_POSSIBLE when no address is found), then BIDI_AVAILABLE after a reply parses. A
        /// failed or cancelled request leaves it at CHECKING.
        /// </summary>
        public BidiState GetBidiState()
        {
            return m_eBidiState;
        }

        /// <summary>
        /// Get toner data of printer
        /// </summary>
        /// <returns>Black, cyan, magenta, yellow toner data</returns>
        public TonerData GetTonerData()
        {
            // Null until the completion handler has parsed a reply, and null if toner parsing
            // failed.
            return m_TonerData;
        }

        /// <summary>
        /// Get tray data of printer
        /// </summary>
        /// <returns>Tray data</returns>
        public List<LoadedStockData> GetLoadedStocks()
        {          
            // The field itself is returned, so changes a caller makes to the list alter the cached
            // tray list.
            return m_LoadedStocks;
        }

        /// <summary>
        /// Gets the printer status data
        /// </summary>
        /// <returns>Null or printer status</returns>
        public PrinterStatusData GetPrinterStatus()
        {
            return m_PrinterStatus;
        }

        /// <summary>
        /// Register event handlers
        /// </summary>
        public event EventHandler DeviceStatusDataChanged
        {
            add
            {
                // A handler already in the invocation list is not added again, so repeated
                // registration still gives one call per raise.
                if (_DeviceStatusDataChanged == null || !_DeviceStatusDataChanged.GetInvocationList().Contains(value))
                {
                    _DeviceStatusDataChanged += value;
                }
            }

            remove
            {
                // Removing a handler that was never added leaves the delegate unchanged.
                _DeviceStatusDataChanged -= value;
            }
        }

        #endregion
    }
}
