/*
 * Builds the list of Device entries for the device experience, one per print queue that yields a
 * printer extension context with driver properties. CreateDevices walks the supplied
 * DeviceInformation list, wraps each queue's extension object, reads its IP address, loads the
 * base mimic image and its overlay from driver properties, and gathers links through
 * ProductDataUtility and URLBuilder. A "welcome" entry is added first, and if the list is null or
 * no queue qualifies, the result becomes a single "noQueues" entry. Entries accumulate in one
 * collection owned by the instance, so a second call adds to the entries of the first.
 */
using Microsoft.Samples.Printing.PrinterExtension;
using Microsoft.Samples.Printing.PrinterExtension.Exceptions;
using Windows.Devices.Enumeration;
using Windows.Devices.Printers.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.Storage.Streams;


using System.Xml.Linq;
using Obrefen.Printers.Extensions.Common.Model;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Windows.UI.Xaml.Media.Imaging;
using System.IO;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo;
 

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel
{
    class ProductDataHelper
    {
        /// <summary>
        /// Enumerated devices to inspect; null makes CreateDevices return only the "noQueues"
        /// entry.
        /// </summary>
        private ObservableCollection<DeviceInformation> _deviceInfoList;
        private ObservableCollection<Device> _devices = new ObservableCollection<Device>();
        /// <summary>
        /// Holds the IP of the queue most recently processed and is overwritten for each queue; an
        /// empty string means no address was found.
        /// </summary>
        private String ip = "";

        public ProductDataHelper(ObservableCollection<DeviceInformation> deviceInfoList)
        {
            this._deviceInfoList = deviceInfoList;
        }


        /// <summary>
        /// Awaits each queue in turn, so the IP lookups and image copies run one after another
        /// rather than in parallel.
        /// </summary>
        public async Task<ObservableCollection<Device>> CreateDevices()
        {
            // Incremented for every enumerated device, including skipped ones, so ids can have
            // gaps: if the second device is skipped, the third becomes "printer3". The welcome
            // entry already uses "printer0".
            int count = 0;
            
            if (_deviceInfoList == null)
            {
                AddNoQueuesDevice();
            }
            else
            {
                bool noQueues = true;

                AddWelcomeDevice();

                foreach (DeviceInformation devInfo in _deviceInfoList)
                {
                    count++;

                    object printerExt = null;

                    try
                    {
                        // Devices that are not print queues can throw here or return null; both
                        // cases skip the device.
                        printerExt = PrintExtensionContext.FromDeviceId(devInfo.Id);
                    
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    if (printerExt == null)
                    {
                        // Continue if we couldn't get a printerExt from the printer
                        continue;
                    }


                    PrinterExtensionContext printerExtensionContext = new PrinterExtensionContext(printerExt);

                    // Continue if we can't get the driver properties from the printer
                    IPrinterPropertyBag properties = printerExtensionContext.DriverProperties;
                    if (properties == null)
                    {
                        continue;
                    }


                    // Set before the IP lookup and Device construction, so a queue whose later
                    // steps throw still counts as found, leaving only the welcome entry rather
                    // than the "noQueues" one.
                    noQueues = false;

                    ip = await AsynchBidiHelpers.GetIP(printerExtensionContext.Queue);
                    // hasIP decides both the address handed to URLBuilder and the Device's IP
                    // flag.
                    bool hasIP = !ip.Equals("");

                    try
                    {

                        ProductDataUtility productDataUtility = new ProductDataUtility(printerExtensionContext.DriverProperties);
                        BitmapImage baseMimic = new BitmapImage();
                        BitmapImage baseMimicOverlay = new BitmapImage();
                        // Each stream is null when its lookup fails, which leaves the matching
                        // BitmapImage without a source.
                        Stream baseMimicStream = 
                            GetBaseMimicStream(printerExtensionContext);
                        Stream mimicOverlayStream = 
                            GetMimicOverlayStream(printerExtensionContext);

                        // BitmapImage.SetSource takes a random-access stream, so the driver's
                        // Stream is copied into memory first.
                        var inMemStream = new InMemoryRandomAccessStream();

                        if (baseMimicStream != null)
                        {
                            await baseMimicStream.AsInputStream()
                             .CopyAsync(inMemStream);

                                // The copy leaves the position at the end; rewinding is needed or
                                // the image would read no data.
                                inMemStream.Seek(0);
                                baseMimic.SetSource(inMemStream);
                        }

                        var overlayInMemStream = new InMemoryRandomAccessStream();

                        if (mimicOverlayStream != null)
                        {
                            await mimicOverlayStream.AsInputStream()
                            .CopyAsync(overlayInMemStream);

                            overlayInMemStream.Seek(0);
                            baseMimicOverlay.SetSource(overlayInMemStream);
                        }

                        String name = printerExtensionContext.Queue.Name;
                        bool printerColorCapability = productDataUtility.GetPrinterColorCapability();
                        String regLink = "";
                        // The registration link is optional: if GetString throws, regLink stays
                        // "", which later sets the Device's last flag to false.
                        try
                        {
                            regLink = printerExtensionContext.DriverProperties.GetString("REGISTRATION_LINK_ID");

                        }
                        catch
                        {
                        }
                        // Unlike the registration link, a failure here is not caught locally, so
                        // the outer catch drops this queue's Device entirely.
                        String webLink = printerExtensionContext.DriverProperties.GetString("WEB_LINK_ID");
                        String colorAndCRUs = productDataUtility.GetPrinterColorAndCRUsUrl();

                        String paperStatusUrl = productDataUtility.GetPrinterPaperStatusUrl();
                        

                        // The returned value is discarded.
                        productDataUtility.GetControllerFamily();
                        String urlStyle = productDataUtility.GetUrlStyle();

                        string currIp = hasIP ? ip : "";
                        
                        URLBuilder urlBuilder = new URLBuilder(currIp, webLink, regLink, colorAndCRUs, paperStatusUrl,urlStyle);

                        
                        ObservableCollection<Url> urls = urlBuilder.GetURLs();

                        // Any exception anywhere in this block skips the Device silently while
                        // noQueues stays false.
                        Device device = new Device("printer"+count, name, baseMimic, baseMimicOverlay, urls, printerColorCapability, hasIP, !(regLink == ""));
                        _devices.Add(device);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Only when no queue reached the driver-properties check is the welcome entry
                // removed and replaced.
                if (noQueues)
                {
                    _devices.Clear();
                    AddNoQueuesDevice();
                }

            }

            return this._devices;
        }

        /// <summary>
        /// Adds the fallback entry: id "printer0", name "noQueues", no images, links built with
        /// "WIN8DE" as the web link, the color flag set to true, and no IP or registration.
        /// </summary>
        private void AddNoQueuesDevice()
        {
            URLBuilder urlBuilder = new URLBuilder("", "WIN8DE", "", "", "", "");
            ObservableCollection<Url> urls = urlBuilder.GetURLs();
            Device device = new Device("printer0", "noQueues", null, null, urls, true, false, false);
            _devices.Add(device);
        }

        /// <summary>
        /// Adds the leading placeholder entry with id "printer0", name "welcome", no images and
        /// null URLs.
        /// </summary>
        private void AddWelcomeDevice()
        {
            URLBuilder urlBuilder = new URLBuilder("", "", "", "", "","");
            Device device = new Device("printer0", "welcome", null, null, null, true, false, false);
            _devices.Add(device);
        }

        /// <summary>
        /// Reads the current installable options, asks ProductMimicUtility for the base image name,
        /// and returns that image's stream; any exception yields null.
        /// </summary>
        private Stream GetBaseMimicStream(PrinterExtensionContext printContext)
        {
            
            Stream mimicStream = null;
            try
            {
                ProductMimicUtility productMimicUtility = new ProductMimicUtility(printContext.DriverProperties);
                Dictionary<string, string> currentValues = GetCurrentValues(printContext, productMimicUtility);
                
                string baseMimicImageName;
                String base64Identifier;
                productMimicUtility.GetBaseMimicImageName(currentValues, out baseMimicImageName, out base64Identifier);
                mimicStream = productMimicUtility.GetBaseMimicStream(baseMimicImageName);

            }
            catch(Exception)
            {
            }

            return mimicStream;
        }

        /// <summary>
        /// Method for retrieving the mimic image overlay for current printer configuration.
        /// </summary>
        /// <returns>The mimic image overlay for current printer configuration.</returns>
        private Stream GetMimicOverlayStream(PrinterExtensionContext printContext)
        {
            // Repeats the same option lookup as GetBaseMimicStream with its own
            // ProductMimicUtility, so each queue's options are read twice per device.
            Stream mimicOverlayStream = null;

            try
            {

                ProductMimicUtility productMimicUtility = new ProductMimicUtility(printContext.DriverProperties);
                Dictionary<string, string> currentValues = GetCurrentValues(printContext,productMimicUtility);
                string baseMimicImageName;
                String base64Identifier;
                productMimicUtility.GetBaseMimicImageName(currentValues, out baseMimicImageName, out base64Identifier);
                // The second output of GetBaseMimicImageName, not the image name, selects the
                // overlay stream.
                mimicOverlayStream = productMimicUtility.GetBaseMimicStream(base64Identifier);
            }
            catch (Exception)
            {
            
            }
            return mimicOverlayStream;
        }

        /// <summary>
        /// Method for retrieving discoverable device's selected INSTALLABLE_OPTION values.
        /// </summary>
        /// <param name="printContext">Discoverable device's PrinterExtensionContext.</param>
        /// <param name="productMimicUtility">Instance of ProductMimicUtility to use when retrieving current values.</param>
        /// <returns>Dictionary containing discoverable device INSTALLABLE_OPTION values.</returns>
        private Dictionary<string, string> GetCurrentValues(PrinterExtensionContext printContext, ProductMimicUtility productMimicUtility)
        {
            // Builds one entry per feature in the superset, keyed by feature name. Dictionary.Add
            // throws on a duplicate feature name, and the callers' catch then turns that into a
            // null stream.
            Dictionary<string, string> currentValues = new Dictionary<string, string>();
            List<string> featureSuperset = productMimicUtility.GetMimicFeatureSuperset();
            foreach (string feature in featureSuperset)
            {
                string currentValue = printContext.GetInstallableOption(feature);
                currentValues.Add(feature, currentValue);
            }
            return currentValues;
        }

        /// <summary>
        /// Returns true only when capabilities/ColorCapability has exactly the text "Color"
        /// (case-sensitive); a null document, missing root, or missing element gives false.
        /// </summary>
        private bool GetPrinterColorCapability(XDocument productDataDocument)
        {
            if (productDataDocument == null)
            {
                return false;
            }
            try
            {
                Boolean printerColorCapability = false;

                // A missing capabilities element leaves this null, so the next line throws and the
                // catch returns false.
                XElement capabilitiesElement = productDataDocument.Root.Element("capabilities");
                String colorCapabilityValue = capabilitiesElement.Element("ColorCapability").Value;
                if ((colorCapabilityValue != null) && colorCapabilityValue.Equals("Color"))
                {
                    printerColorCapability = true;
                }
                return printerColorCapability;
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Returns the text of the root's CWISColorLevelsLink element, or "" when the document,
        /// root, or element is absent.
        /// </summary>
        private String GetPrinterColorAndCRUsUrl(XDocument productDataDocument)
        {
            if (productDataDocument == null)
            {
                return "";
            }
            try
            {
                String colorAndCRUsUrl = "";
                // A missing element returns null here and is handled by the check below; a missing
                // root throws and falls through to the catch.
                XElement ColorAndCRUsUrlElem = productDataDocument.Root.Element("CWISColorLevelsLink");
                if (ColorAndCRUsUrlElem != null)
                {
                    colorAndCRUsUrl = ColorAndCRUsUrlElem.Value;
                }
                return colorAndCRUsUrl;

            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Same lookup as GetPrinterColorAndCRUsUrl, but for the CWISPaperLevelsLink element; it
        /// returns "" on a null document, missing root, or missing element.
        /// </summary>
        private String GetPrinterPaperStatusUrl(XDocument productDataDocument)
        {
            if (productDataDocument == null)
            {
                return "";
            }
            try
            {
                String paperStatusUrl = "";
                XElement paperStatusUrlElem = productDataDocument.Root.Element("CWISPaperLevelsLink");
                if (paperStatusUrlElem != null)
                {
                    paperStatusUrl = paperStatusUrlElem.Value;
                }
                return paperStatusUrl;

            }
            catch
            {
            }

            return "";
        }
    }
}
