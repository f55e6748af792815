/*
 * Builds a printer-settings data model from what the device reports, and later writes the user's
 * choices back into the print ticket. Device support comes from VMXcapUtility and the print
 * context's installable options, and current values come from a settings XML block held inside one
 * of the ticket's ParameterInit elements. The constructor captures the ticket and capabilities and
 * resolves the private namespace prefix. SetAnnotationUtility must come next, then Initialize
 * fills the data model. OnOk serializes the model back into that ParameterInit and writes the
 * ticket. Parsed settings are cached in _apiSettingsRoot once read, and _jobLevelFeatureSuperset
 * drives both reading and writing the option features.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using Windows.ApplicationModel.Resources;
    using Windows.Data.Xml.Dom;
    using Windows.System.UserProfile;
    using ObbeNo.DataModelIdsClr;
    using Obrefen.Printers.Extensions.Common.Model;
    using Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using Obrefen.Printers.Extensions.Common.Utility;
    using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;

    using PrinterExtension = global::Microsoft.Samples.Printing.PrinterExtension;

    /// <summary>
    /// Acts as the data source for the print-settings UI. It fills a VMDataModel from device data
    /// and ticket settings, and on OnOk it writes that model back into the ticket's XML.
    /// </summary>
    class XcapDataSource : IDataSource, IDisposable
    {
        PrinterExtension.PrinterExtensionContext _printContext;
        PrinterExtension.Types.IPrintSchemaTicket _ticket;
        PrinterExtension.Types.IPrintSchemaCapabilities _capabilities;
        VMDataModel _dataModel;
        VMXcapUtility _xcapUtility;
        /// <summary>
        /// Root element of the settings XML parsed out of the ticket's private ParameterInit. It
        /// stays null until ReadObrefenApiSettings succeeds, so each reader retries the read while
        /// it is null.
        /// </summary>
        XElement _apiSettingsRoot;
        /// <summary>
        /// Namespace prefix that GetPrivatePrefix finds in the capabilities document and that names
        /// the private ParameterInit. It is null when no capabilities could be loaded or no
        /// namespace matched, and OnOk then writes nothing.
        /// </summary>
        string _privatePrefix;
        IAnnotationUtility _annotationUtility;

        /// <summary>
        /// Core ids of the job-level option features, filled by Initialize. The same list, in the
        /// same order, creates the features in Initialize and serializes them in
        /// GetApiContentsAsString.
        /// </summary>
        List<string> _jobLevelFeatureSuperset = new List<string>();

        /// <summary>
        /// Reads the ticket and its capabilities immediately, so printContext must already carry a
        /// ticket when the object is built.
        /// </summary>
        public XcapDataSource(PrinterExtension.PrinterExtensionContext printContext, VMXcapUtility xcapUtility)
        {
            _xcapUtility = xcapUtility;
            InitializePrinterContextObjects(printContext);
        }

        /// <summary>
        /// Call before you call Initialize
        /// </summary>
        /// <param name="utility"></param>
        public void SetAnnotationUtility(IAnnotationUtility utility)
        {
            // WriteAnnotationToApi uses this utility without a null check. If it is not set, that
            // call throws inside OnOk, the exception is swallowed there, and no ticket update is
            // saved.
            _annotationUtility = utility;
        }

        /// <summary>
        /// Call after you call Initialize
        /// </summary>
        /// <returns></returns>
        public System.Xml.Linq.XElement GetSelectedAnnotationFromApi()
        {
            // Settings are read from the ticket lazily on first use. A failed read leaves the
            // field null, and the method then reports no annotation.
            if (this._apiSettingsRoot == null)
            {
                this.ReadObrefenApiSettings();
                if (this._apiSettingsRoot == null)
                {
                    return null;
                }
            }
            // Descendants searches the whole settings tree, so a nested annotation-col-api element
            // is found too. Only the first match is returned.
            var annotationSettings = _apiSettingsRoot.Descendants("annotation-col-api");
            if (annotationSettings.Count() > 0)
            {
                return annotationSettings.First();
            }
            return null;
        }

        void InitializePrinterContextObjects(PrinterExtension.PrinterExtensionContext printContext)
        {
            // The order is required here: GetPrivatePrefix reads _capabilities, so the ticket and
            // capabilities must be assigned before it runs.
            _printContext = printContext;
            _ticket = _printContext.Ticket;
            _capabilities = _ticket.GetCapabilities();
            _privatePrefix = GetPrivatePrefix();
        }

        /// <summary>
        /// Creates an option feature for one job-level core id, but only when the device reports it
        /// as supported. The allowed values are the supported strings that map to a ValueEnum, plus
        /// unspecified when the feature is not required. The current value is then chosen, with
        /// special rules for job-type-api and application-ui-mode-api.
        /// </summary>
        void AddJobLevelOptionFeatureSupport(FeatureDictionaryEntry dictionaryEntry)
        {
            string coreId = dictionaryEntry.CoreId;
            var featureEnum = dictionaryEntry.FeatureEnum;
            if (_xcapUtility.IsJobLevelFeatureSupported(coreId))
            {
                List<string> supportedValues = _xcapUtility.GetSupportedJobLevelValues(coreId);
                Dictionary<ValueEnum, VMOptionCapability> values = new Dictionary<ValueEnum,VMOptionCapability>();
                foreach (string svalue in supportedValues)
                {
                    // A null result means the device string has no matching enum for this feature,
                    // and the value is left out of the allowed set. If two strings mapped to the
                    // same enum, Dictionary.Add would throw.
                    ValueEnum? valueEnum = _dataModel.GetValueEnumFromCoreIdentifier(featureEnum, svalue);
                    if (valueEnum != null)
                    {
                        VMOptionCapability vmOptionCapability = new VMOptionCapability((ValueEnum)valueEnum);
                        values.Add((ValueEnum)valueEnum, vmOptionCapability);
                    }
                }
                // Optional features accept unspecified, which is what lets the last-resort
                // fallback in GetCurrentValueForOptionFeature land on an allowed value.
                if (!_xcapUtility.IsJobLevelFeatureRequired(coreId))
                {
                    VMOptionCapability vmOptionCapabilityUnspecified = new VMOptionCapability(ValueEnum.VAL_UNSPECIFIED);
                    values.Add(ValueEnum.VAL_UNSPECIFIED, vmOptionCapabilityUnspecified);
                }

                bool fJobType = false;
                IVoyagerFeature ivfPinPrinting = null;
                bool fDisableSecurePrint = false;
                bool fPinPrintingOn = false;
                // Job type depends on PIN printing. If a PIN printing feature merely exists,
                // secure print may be turned off later. If PIN printing is on, secure print is
                // forced.
                if (coreId == "job-type-api")
                {
                    fJobType = true;
                    ivfPinPrinting = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MS_PIN_PRINTING));
                    if (ivfPinPrinting != null)
                    {
                        fDisableSecurePrint = true;
                        if ((ivfPinPrinting as VMOptionFeature).CurrentValue == ValueEnum.VAL_PIN_PRINTING_ON)
                        {
                            fPinPrintingOn = true;
                        }
                    }
                }

                VMOptionFeature vmOptionFeature = new VMOptionFeature(values);

                // Get the defaults from XCAP
                ValueEnum valueEnumDefault;
                // The boolean result is ignored. When no usable device default exists, the out
                // value is VAL_UNSPECIFIED and becomes the default.
                GetCurrentValueFromXcapDefaults(dictionaryEntry, out valueEnumDefault);

                vmOptionFeature.DefaultValue = valueEnumDefault;

                if (fJobType)
                {
                    // When PIN printing is on, the job type is secure print, whatever the ticket
                    // settings or device default say.
                    if (fPinPrintingOn)
                    {
                        vmOptionFeature.CurrentValue = ValueEnum.VAL_JOB_TYPE_SECURE_PRINT;
                    }
                    else
                    {
                        bool fHoldForAuthUserID = false;
                        // Hold-for-authentication set to user-id is the one case in which a
                        // secure-print value from the ticket survives while a PIN printing feature
                        // is present.
                        IVoyagerFeature ivfHold = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_HOLD_FOR_AUTHENTICATION));
                        if (ivfHold != null)
                        {
                            if ((ivfHold as VMOptionFeature).CurrentValue == ValueEnum.VAL_HOLD_FOR_AUTHENTICATION_USER_ID)
                            {
                                fHoldForAuthUserID = true;
                            }
                        }

                        // Get the current value
                        vmOptionFeature.CurrentValue = GetCurrentValueForOptionFeature(dictionaryEntry, values);
                        // Example: the ticket asks for secure print, a PIN printing feature exists
                        // but is off, and hold-for-authentication is not user-id, so the value
                        // becomes normal print. With user-id hold, secure print is kept.
                        if (vmOptionFeature.CurrentValue == ValueEnum.VAL_JOB_TYPE_SECURE_PRINT && !fHoldForAuthUserID)
                        {
                            if (fDisableSecurePrint)
                            {
                                vmOptionFeature.CurrentValue = ValueEnum.VAL_JOB_TYPE_NORMAL_PRINT;
                            }
                        }
                    }
                }
                else if (coreId == "application-ui-mode-api")
                {
                    // Application UI mode is always set to print mode; ticket settings and
                    // defaults are not consulted.
                    vmOptionFeature.CurrentValue = ValueEnum.VAL_APPLICATION_MODE_PRINT;
                }
                else
                {
                    // Get the current value
                    vmOptionFeature.CurrentValue = GetCurrentValueForOptionFeature(dictionaryEntry, values);
                }
                // The feature is stored under the entry's FeatureEnum. Unsupported features return
                // earlier and add nothing, so later lookups for them get null.
                _dataModel.AddFeature(new FeatureIdentifierClr(featureEnum), vmOptionFeature);
            }
        }

        /// <summary>
        /// Chooses a current value in this order: the ticket settings block, then the device
        /// default, then unspecified. Each candidate is accepted only if it is in the allowed set.
        /// Example: the ticket says "A", which is not allowed, and the device default "B" is
        /// allowed, so the result is B.
        /// </summary>
        ValueEnum GetCurrentValueForOptionFeature(FeatureDictionaryEntry dictionaryEntry, Dictionary<ValueEnum, VMOptionCapability> values)
        {
            ValueEnum valueEnum;
            // First attempt to pull from the Obrefen API container in the PST
            if (GetCurrentOptionValueFromObrefenApi(dictionaryEntry, out valueEnum) && values.ContainsKey(valueEnum))
            {
                return valueEnum;
            }

            // In this case, the current value was not in the allowed values - look for default
            if (GetCurrentValueFromXcapDefaults(dictionaryEntry, out valueEnum) && values.ContainsKey(valueEnum))
            {
                return valueEnum;
            }

            // Final resort: the current value was not in the allowed values - try setting as unspecified
            ObrefenDebug.ToastAssert(values.ContainsKey(ValueEnum.VAL_UNSPECIFIED), "setting value to unspecified as last resort in GetCurrentValueForOptionFeature");
            return ValueEnum.VAL_UNSPECIFIED;
        }

        /// <summary>
        /// Returns true and the mapped enum only when the device gives a concrete default that the
        /// value dictionary knows. In every other case it returns false with VAL_UNSPECIFIED.
        /// </summary>
        bool GetCurrentValueFromXcapDefaults(FeatureDictionaryEntry dictionaryEntry, out ValueEnum currentValue)
        {
            string valueCoreId = _xcapUtility.GetDefaultJobLevelOptionValue(dictionaryEntry.CoreId);

            // The device reports "unspecified" as a core id when it has no default, and that
            // counts as no default.
            if (valueCoreId != "unspecified")
            {
                ValueDictionaryEntry valueDictionaryEntry =_dataModel.ValueDictionary.GetEntryByCoreId(dictionaryEntry.FeatureEnum, valueCoreId);
                if (valueDictionaryEntry != null)
                {
                    currentValue = valueDictionaryEntry.ValueEnum;
                    return true;
                }
            }
            currentValue = ValueEnum.VAL_UNSPECIFIED;
            return false;
        }

        /// <summary>
        /// Returning true means the ticket settings answered for this feature, and the out value
        /// may be VAL_UNSPECIFIED. Returning false means there is no settings block, no element, or
        /// an unknown value.
        /// </summary>
        bool GetCurrentOptionValueFromObrefenApi(FeatureDictionaryEntry dictionaryEntry, out ValueEnum currentValue)
        {
            currentValue = ValueEnum.VAL_UNSPECIFIED;
            if (_apiSettingsRoot == null)
            {
                ReadObrefenApiSettings();
                if (_apiSettingsRoot == null)
                {
                    return false;
                }
            }

            // Settings elements are looked up by the core id as an unqualified element name
            // anywhere in the tree. This matches how GetApiContentsAsString and
            // AddOptionFeatureToApi name the elements they write.
            var apiSetting = _apiSettingsRoot.Descendants(dictionaryEntry.CoreId);
            if (apiSetting.Count() > 0)
            {
                var element = apiSetting.First();
                var specified = element.Attribute("specified");
                if (specified != null && specified.Value == "false")
                {
                    // The value came from an API call and is ~= unspecified.
                    // The Ux class must keep it set to unspecified.
                    return true;
                }

                // The element's text is taken as a value core id and resolved within this entry's
                // feature. Text the dictionary does not know falls through to false.
                string valueCoreId = element.Value;
                ValueDictionaryEntry valueEntry = _dataModel.ValueDictionary.GetEntryByCoreId(dictionaryEntry.FeatureEnum, valueCoreId);
                if (valueEntry != null)
                {
                    currentValue = valueEntry.ValueEnum;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads the whole ticket and finds the ParameterInit named by the private prefix plus
        /// ":JobObrefenPublicDocSettings". The text of its Value element is itself an XML document,
        /// which is parsed to become _apiSettingsRoot. Any failure leaves the field unchanged.
        /// </summary>
        void ReadObrefenApiSettings()
        {
            XElement xRoot = null;
            try
            {
                using (Stream readStream = _ticket.GetReadStream())
                {
                    if (readStream == null)
                    {
                        // Returning inside the using block still disposes the stream. The settings
                        // root stays null, so later callers try the read again.
                        return;
                    }
                    xRoot = XElement.Load(readStream);
                }

                var psfNamespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.PSF);
                // Only the first PSF namespace is used. The assert flags lists of any other size.
                ObrefenDebug.ToastAssert(psfNamespaces.Count == 1, "MUST HANDLE case where the PSF name spaces have more than one value!!!");
                XNamespace nsPsf = psfNamespaces[0];

                // The Value child holds the settings as escaped text, which is the form
                // UpdateApiContentsInTicket writes.
                var parameterInits = xRoot.Descendants(nsPsf + "ParameterInit")
                                          .Where(paramInit => ((string)paramInit.Attribute("name")) == (_privatePrefix + ":JobObrefenPublicDocSettings"))
                                          .Select(paramInit => paramInit.Element(nsPsf + "Value"));

                if (parameterInits.Count() != 0)
                {
                    // Only the first matching ParameterInit is parsed. Malformed text throws, and
                    // the catch below absorbs that.
                    XDocument ticketSpecifics = XDocument.Parse(parameterInits.First().Value);
                    _apiSettingsRoot = ticketSpecifics.Root;
                }
            }
            catch (Exception e)
            {
                // Read and parse errors are discarded, so a bad ticket behaves like one with no
                // settings block.
                _ = e.Message;
            }
        }

        /// <summary>
        /// Adds a one-value feature that pins an installable option to the value the print context
        /// reports. Nothing is added when the device reports the option as unsupported, when the
        /// context gives a null or empty string, or when the feature or value is not known to the
        /// data model.
        /// </summary>
        void AddInstallableOptionFeatureSupport(string cpssFeature)
        {
            if (_xcapUtility.IsInstallableOptionFeatureSupported(cpssFeature))
            {
                ValueEnum? defaultValue = null;
                FeatureEnum? featureEnum = null;
                string defaultValueStr = _printContext.GetInstallableOption(cpssFeature);
                if ((defaultValueStr != null) && (defaultValueStr != ""))
                {
                    // Retrieve the featureEnum
                    featureEnum = _dataModel.GetFeatureEnumFromCoreIdentifier(cpssFeature);
                    if (featureEnum != null)
                    {
                        // The value is looked up only after the feature enum resolves, so a
                        // non-null defaultValue always comes with a non-null featureEnum. That
                        // makes the cast at the AddFeature call valid.
                        defaultValue = _dataModel.GetValueEnumFromCoreIdentifier((FeatureEnum)featureEnum, defaultValueStr);
                    }
                }

                if (defaultValue != null)
                {
                    Dictionary<ValueEnum, VMOptionCapability> values = new Dictionary<ValueEnum, VMOptionCapability>();
                    VMOptionCapability vmOptionCapability = new VMOptionCapability((ValueEnum)defaultValue);
                    values.Add((ValueEnum)defaultValue, vmOptionCapability);
                    VMOptionFeature vmOptionFeature = new VMOptionFeature(values);
                    vmOptionFeature.CurrentValue = (ValueEnum)defaultValue;
                    _dataModel.AddFeature(new FeatureIdentifierClr((FeatureEnum)featureEnum), vmOptionFeature);
                }
            }
        }

        /// <summary>
        /// Adds the job-password string feature when the device supports job-password. Its length
        /// range comes from the device (default 4 to 10). Its starting text comes from the PIN
        /// printing string feature when PIN printing is on, and from the user property bag
        /// otherwise.
        /// </summary>
        void AddSecurePrintSupportIfNeeded()
        {
            if (_xcapUtility.IsJobLevelFeatureSupported("job-password"))
            {
                VMStringFeature vmStringFeature = null;
                bool fSecurePinPrint = false;
                var ivfPinPrinting = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MS_PIN_PRINTING));
                if (ivfPinPrinting != null)
                {
                    if ((ivfPinPrinting as VMOptionFeature).CurrentValue == ValueEnum.VAL_PIN_PRINTING_ON)
                    {
                        fSecurePinPrint = true;
                    }
                }

                // Example: the device reports a range of (1, 12). With PIN printing on, the
                // feature gets (4, 12): the minimum is raised to 4 and the device maximum is kept.
                Tuple<int, int> capabilities = GetSecurePrintRangeFromXcap();
                if (fSecurePinPrint)
                {
                    Tuple<int, int> capabilitiesPP = new Tuple<int, int>(4, capabilities.Item2);
                    vmStringFeature = new VMStringFeature(capabilitiesPP);
                    VMStringFeature secureJobPass = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MS_PIN_PRINTING_STRING)) as VMStringFeature;
                    vmStringFeature.CurrentValue = secureJobPass.CurrentValue;
                }
                else
                {
                    // Even with PIN printing off, the mere presence of the PIN feature still
                    // applies the minimum of 4. Without that feature, the device range is used as
                    // is.
                    if (ivfPinPrinting != null)
                    {
                        Tuple<int, int> capabilitiesPP = new Tuple<int, int>(4, capabilities.Item2);
                        vmStringFeature = new VMStringFeature(capabilitiesPP);
                    }
                    else
                    {
                        vmStringFeature = new VMStringFeature(capabilities);
                    }
                    // The stored password is looked up under a property name built from the device
                    // range. A missing or unreadable entry gives an empty string.
                    vmStringFeature.CurrentValue = GetSecurePrintPasswordFromUserPropertyBag();
                }
                _dataModel.AddFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_PASSWORD), vmStringFeature);
            }
        }

        /// <summary>
        /// Builds the media-weight option feature when media-col supports media-weight-metric. It
        /// offers either three fixed weights or one dynamic value per device-reported weight,
        /// always adds unspecified, and takes its current value only from the ticket settings.
        /// </summary>
        void AddMediaWeightIfNeeded()
        {
            Windows.ApplicationModel.Resources.ResourceLoader resLoader = new Windows.ApplicationModel.Resources.ResourceLoader("TextResources");

            if (!_xcapUtility.IsMediaColFeatureSupported("media-weight-metric"))
            {
                return;
            }

            // If we are at a level that supports the installable product productivity pack and we are not installed or
            // if the engine uses the raw printer driver then we need to give the vals to the options directly
            // else we will give the dynamic vals.

            Dictionary<ValueEnum, VMOptionCapability> capabilities = new Dictionary<ValueEnum, VMOptionCapability>();

            // When DoesProductSupportOfficeMediaWeight is true, the choices are light, medium and
            // heavy. Otherwise each weight the device reports becomes a dynamic value.
            if (DoesProductSupportOfficeMediaWeight())
            {
                VMOptionCapability vmOptionCapability = new VMOptionCapability(ValueEnum.VAL_MEDIA_WEIGHT_LIGHT);
                capabilities.Add(ValueEnum.VAL_MEDIA_WEIGHT_LIGHT, vmOptionCapability);
                vmOptionCapability = new VMOptionCapability(ValueEnum.VAL_MEDIA_WEIGHT_MEDIUM);
                capabilities.Add(ValueEnum.VAL_MEDIA_WEIGHT_MEDIUM, vmOptionCapability);
                vmOptionCapability = new VMOptionCapability(ValueEnum.VAL_MEDIA_WEIGHT_HEAVY);
                capabilities.Add(ValueEnum.VAL_MEDIA_WEIGHT_HEAVY, vmOptionCapability);
            }
            else
            {
                // Get list of supported values as ints
                List<int> values = _xcapUtility.GetSupportedMediaWeights();
                foreach (int value in values)
                {
                    // Keep track of the created value and store in the driver.
                    ValueEnum valueEn = _dataModel.ValueDictionary.AddDynamicValue(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION, value.ToString(), null);
                    VMOptionCapability vmOptionCapability = new VMOptionCapability(valueEn, value.ToString() + " " + resLoader.GetString("IDS_GSM"));
                    capabilities.Add(valueEn, vmOptionCapability);
                }
            }

            {
                // Unspecified is always offered here, so the fallback below is always an allowed
                // value.
                VMOptionCapability vmOptionCapability = new VMOptionCapability(ValueEnum.VAL_UNSPECIFIED);
                capabilities.Add(ValueEnum.VAL_UNSPECIFIED, vmOptionCapability);
            }

            VMOptionFeature vmOptionFeatureMediaWeightOption = new VMOptionFeature(capabilities);
            {
                // A temporary dictionary entry is built only so the settings lookup can search for
                // "media-weight-metric". Descendants also finds it inside the media-col wrapper
                // that GetApiContentsAsString writes.
                FeatureDictionaryEntry dictionaryEntry = FeatureDictionaryEntry.Create("", "media-weight-metric", FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION, "", FeatureDictionary.SourceEnum.XCAP, FeatureDictionary.SyntaxEnum.OPTION, FeatureDictionary.DataModelMode.DOCUMENT);

                bool fValid = false;
                ValueEnum valueEnumApi;
                if (GetCurrentOptionValueFromObrefenApi(dictionaryEntry, out valueEnumApi))
                {
                    if (capabilities.ContainsKey(valueEnumApi))
                    {
                        fValid = true;
                    }
                }
                // A missing, unknown or disallowed ticket value becomes unspecified. The device
                // default is not consulted for this feature.
                if (!fValid)
                {
                    valueEnumApi = ValueEnum.VAL_UNSPECIFIED;
                }
                vmOptionFeatureMediaWeightOption.CurrentValue = valueEnumApi;
                _dataModel.AddFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION), vmOptionFeatureMediaWeightOption);
            }
        }

        /// <summary>
        /// Returns true only when a productivity-pack feature exists and reports not installed. If
        /// the feature is missing or reports any other value, the dynamic device weights are used.
        /// </summary>
        bool DoesProductSupportOfficeMediaWeight()
        {
            // We need to see if the productivity pack is installed. If it isnt then we will just give the user
            // the option.
            bool fRet = false;

            IVoyagerFeature ProducrPackFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_DEV_INSTALLABLE_PRODUCTIVITY_PACK));
            if (ProducrPackFeature != null)
            {
                VMOptionFeature ProdPackOptionFeature = ProducrPackFeature as VMOptionFeature;
                if (ProdPackOptionFeature.CurrentValue == ValueEnum.VAL_PRODUCTIVITY_PACK_NOT_INSTALLED)
                {
                    fRet = true;
                }
            }
            return fRet;
        }

        /// <summary>
        /// Loads the capabilities document and returns the prefix its root declares for the first
        /// candidate NS0000 namespace it finds. The result is null when the capabilities could not
        /// be loaded or no candidate is declared. It is an empty string when the candidate list is
        /// empty.
        /// </summary>
        string GetPrivatePrefix()
        {
            string privatePrefix = "";
            XDocument xCapabilities = null;
            try
            {
                xCapabilities = XDocument.Load(_capabilities.GetReadStream());
            }
            catch
            {
                //WPR doesn't have a capabilities context
            }
            // Each candidate overwrites the prefix, so when the capabilities failed to load every
            // pass yields null and the loop ends with null.
            foreach (string nsString in PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.NS0000))
            {
                // Find the namespace prefix of the "Docusp PublicDocThumb extension"
                XNamespace nsPrivate = nsString;
                privatePrefix = xCapabilities == null ? null : xCapabilities.Root.GetPrefixOfNamespace(nsPrivate);
                if (privatePrefix != null)
                {
                    // Found
                    break;
                }
            }

            // Make sure we found it (this should be above!!!)
            ObrefenDebug.ToastAssert(privatePrefix != null, "Unable to detect the private namespace: NS0000");
            return privatePrefix;
        }

        /// <summary>
        /// The device's integer range for job-password is preferred. When the device gives none,
        /// the range is 4 to 10.
        /// </summary>
        Tuple<int, int> GetSecurePrintRangeFromXcap()
        {
            // Attempt to pull from XCAP, if not found use the default range.
            Tuple<int, int> pairIntegerMinMax = _xcapUtility.GetIntegerRange("job-password");
            if (pairIntegerMinMax != null)
            {
                return pairIntegerMinMax;
            }
            return new Tuple<int, int>(4, 10);
        }

        /// <summary>
        /// Reads the hex string stored for the current range, turns each pair of hex digits into
        /// one character, and passes the result through the decryption call. Example: "4142"
        /// becomes "AB" before decryption. Any exception, such as a missing property or a bad
        /// digit, gives "".
        /// </summary>
        string GetSecurePrintPasswordFromUserPropertyBag()
        {
            string propertyName = GetDefaultPasswordPropertyName();
            try
            {
                string encryptedPasswordHex = _printContext.UserProperties.GetString(propertyName);
                string encryptedPasswordText = "";
                int propLength = encryptedPasswordHex.Length;
                ObrefenDebug.ToastAssert((propLength % 2) == 0, "error in password in GetSecurePrintPasswordFromUserPropertyBag");
                // Hex -> text
                for (int i = 0; i + 1< encryptedPasswordHex.Length; i += 2)
                {
                    string hexNumber = encryptedPasswordHex.Substring(i, 2);
                    int decimalAscii = Convert.ToInt32(hexNumber, 16);
                    string textString = Char.ConvertFromUtf32(decimalAscii);
                    encryptedPasswordText += textString;
                }
                if (DoesProductEncryptPasswords())
                {
                    string passwordClear = DataEncrypter.DecryptStringWithObrefenSimple1(encryptedPasswordText);
                    return passwordClear;
                }
                return encryptedPasswordText;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Decodes a job-password element from the settings block the same way as the property-bag
        /// path. Unlike the other readers, it does not trigger ReadObrefenApiSettings, and it
        /// returns "" when the settings have not been read yet.
        /// </summary>
        string GetSecurePrintPasswordFromApi()
        {
            if (_apiSettingsRoot == null)
            {
                return "";
            }

            var apiSetting = _apiSettingsRoot.Descendants("job-password");
            if (apiSetting.Count() > 0)
            {
                var element = apiSetting.First();
                var specified = element.Attribute("specified");
                // A specified="false" password counts as empty, which matches what
                // WriteSecurePrintPasswordToApi writes for user-id hold.
                if (specified != null && specified.Value == "false")
                {
                    // The value is unspecified
                    return "";
                }

                string encryptedPasswordHex = element.Value;
                string encryptedPasswordText = "";
                int propLength = encryptedPasswordHex.Length;
                ObrefenDebug.ToastAssert((propLength % 2) == 0, "error in password in GetSecurePrintPasswordFromApi");
                for (int i = 0; i + 1 < encryptedPasswordHex.Length; i += 2)
                {
                    string hexNumber = encryptedPasswordHex.Substring(i, 2);
                    int decimalAscii = Convert.ToInt32(hexNumber, 16);
                    string textString = Char.ConvertFromUtf32(decimalAscii);
                    encryptedPasswordText += textString;
                }

                if (DoesProductEncryptPasswords())
                {
                    string passwordClear = DataEncrypter.DecryptStringWithObrefenSimple1(encryptedPasswordText);
                    return passwordClear;
                }
                else
                {
                    return encryptedPasswordText;
                }
            }
            return "";
        }

        /// <summary>
        /// The result is constant, so every caller takes the encrypt or decrypt branch.
        /// </summary>
        bool DoesProductEncryptPasswords()
        {
            return true;
        }

        /// <summary>
        /// Returns the job password, encrypted, as uppercase hex of each character code. It returns
        /// "" when there is no password feature or the text length is outside the feature's range.
        /// Example: with a range of (4, 10), "123" gives "".
        /// </summary>
        string GetEncryptedSecurePrintPasswordFromDataModel()
        {
            string encryptedPasswordHex = "";
            VMStringFeature vmStringFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_PASSWORD)) as VMStringFeature;
            if (vmStringFeature != null)
            {
                string password = vmStringFeature.CurrentValue;
                Tuple<int, int> minMaxPassword = vmStringFeature.Capabilities;
                // Ensure it is within the bounds, otherwise consider empty
                if ((password.Length >= minMaxPassword.Item1) && (password.Length <= minMaxPassword.Item2))
                {
                    string encPassword;
                    if (DoesProductEncryptPasswords())
                    {
                        encPassword = DataEncrypter.EncryptStringWithObrefenSimple1(password);
                    }
                    else
                    {
                        encPassword = password;
                    }

                    // Text -> Hex
                    encryptedPasswordHex = "";
                    char[] encryptedPasswordArray = encPassword.ToCharArray();
                    foreach (char ch in encryptedPasswordArray)
                    {
                        // Each character's code is written in hex without padding. Example: 'A'
                        // (65) becomes "41".
                        int ascii = Convert.ToInt32(ch);
                        string ch2 = String.Format("{0:X}", ascii);
                        encryptedPasswordHex += ch2;
                    }
                    return encryptedPasswordHex;
                }
                return "";    // Out of bounds, do not encrypt
            }
            // NOTE: if the type is unspecified, do not send job password.
            return encryptedPasswordHex;
        }

        /// <summary>
        /// Returns an XML string with the ModernUISpecific settings.
        /// The caller must wrap this into a 0000 ticket.
        /// </summary>
        /// <returns></returns>
        string GetApiContentsAsString()
        {
            string ticketXmlString;
            XDeclaration declContent = new XDeclaration("1.0", "UTF-8", "yes");

            XDocument xObrefen = new XDocument(declContent, new XElement("ObrefenPublicDocSettings",
                        new XAttribute("cpss-version", "2.07"),
                        new XAttribute("version", "2.0"),
                        new XAttribute(XNamespace.Xml + "lang", "en-US"),
                        new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance")));

            foreach (string coreId in _jobLevelFeatureSuperset)
            {
                // This applies the same syntax rule as Initialize, over the same list, so a
                // non-option entry throws here just as it does there.
                FeatureDictionaryEntry dictionaryEntry = _dataModel.FeatureDictionary.GetEntryByCoreId(coreId);
                if (dictionaryEntry.SyntaxEnum == FeatureDictionary.SyntaxEnum.OPTION)
                {
                    AddOptionFeatureToApi(dictionaryEntry, xObrefen.Root);
                }
                else
                {
                    throw new NotImplementedException("No support for features with syntax = " + dictionaryEntry.SyntaxEnum);
                }
            }

            IVoyagerFeature mediaSize = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_SIZE_OPTION));
            if (mediaSize != null)
            {
                VMOptionFeature mediaSizeOptionFeature = mediaSize as VMOptionFeature;
                ObrefenDebug.ToastAssert(mediaSizeOptionFeature != null, "mediaSizeOptionFeature is null in GetApiContentsAsString");
                if (mediaSizeOptionFeature != null)
                {
                    // The current media-size keyword is written with specified="false" while the
                    // element still carries the keyword text.
                    string keyword = _dataModel.ValueDictionary.GetEntry(mediaSizeOptionFeature.CurrentValue).CoreId;
                    var keywordElement = new XElement("fit-to-new-size-print-ticket-keyword-api", keyword,
                                                              new XAttribute("specified", "false"));
                    xObrefen.Root.Add(keywordElement);
                }
            }

            xObrefen.Root.Add(new XElement("creator-name-attributes",
                "windows-modern-ui-print-experience",
                new XAttribute("syntax", "keyword")));

            xObrefen.Root.Add(new XElement("creator-version-attributes",
                "ModernUI " + VersionAndDate.VersionAndDate.XABOUT_BOX_VERSION_STRING,
                new XAttribute(XNamespace.Xml + "space", "preserve")));

            xObrefen.Root.Add(new XElement("creator-name-pdl",
                "unknown-application",
                new XAttribute("syntax", "keyword")));

            xObrefen.Root.Add(new XElement("creator-version-pdl",
                "",
                new XAttribute(XNamespace.Xml + "space", "preserve")));

            // User name and domain are written only when the platform allows name access.
            // Otherwise both elements are omitted.
            if (UserInformation.NameAccessAllowed)
            {
                WriteUserNameAndDomainToTicket(xObrefen);
            }
            // Secure print will need to add the password.
            VMOptionFeature jobTypeOptionFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_TYPE)) as VMOptionFeature;
            if ((jobTypeOptionFeature != null) && (jobTypeOptionFeature.CurrentValue == ValueEnum.VAL_JOB_TYPE_SECURE_PRINT))
            {
                // Check to see if there is auth ID
                bool fUnspecified = false;
                IVoyagerFeature iVFauth = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_HOLD_FOR_AUTHENTICATION));
                if (iVFauth != null)
                {
                    VMOptionFeature holdForAuthOptionFeature = iVFauth as VMOptionFeature;
                    ObrefenDebug.ToastAssert(holdForAuthOptionFeature != null, "holdForAuthOptionFeature is null in GetApiContentsAsString");
                    if (holdForAuthOptionFeature != null)
                    {
                        // With hold-for-authentication set to user-id, the password is written as
                        // unspecified and the property bag is left as it was.
                        fUnspecified = (holdForAuthOptionFeature.CurrentValue == ValueEnum.VAL_HOLD_FOR_AUTHENTICATION_USER_ID);
                    }
                }
                WriteSecurePrintPasswordToApi(xObrefen.Root, fUnspecified);
                if (!fUnspecified)
                { // if auth is there, the holding tray doesnt have access to Xcap so password is not stored unencrypted twice
                    WriteSecurePrintPasswordToUserPropertyBag();
                }
            }

            // Interpret Media weight    Only allow media-weight-enum
            VMOptionFeature mediaWeightFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION)) as VMOptionFeature;
            if (mediaWeightFeature != null)
            {
                string keyword = "unspecified";
                // With the fixed weights, light, medium and heavy become "75", "100" and "199".
                // Any other value, including unspecified, keeps the keyword "unspecified".
                if (DoesProductSupportOfficeMediaWeight())
                {
                    switch (mediaWeightFeature.CurrentValue)
                    {
                        case ValueEnum.VAL_MEDIA_WEIGHT_LIGHT:
                            keyword = "75";
                            break;
                        case ValueEnum.VAL_MEDIA_WEIGHT_MEDIUM:
                            keyword = "100";
                            break;
                        case ValueEnum.VAL_MEDIA_WEIGHT_HEAVY:
                            keyword = "199";
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Dynamic weights carry their numeric string as the core id, so the device's
                    // own weight value is written.
                    keyword = _dataModel.ValueDictionary.GetEntry(mediaWeightFeature.CurrentValue).CoreId;
                }

                XElement mediaWeightElement;
                if (keyword == "unspecified")
                {
                    mediaWeightElement = new XElement("media-weight-metric", new XAttribute("specified", "false"));
                }
                else
                {
                    mediaWeightElement = new XElement("media-weight-metric", keyword);
                }
                // The weight is nested inside a media-col element. The readers find it there
                // because they search all descendants.
                XElement mediaCol = new XElement("media-col", mediaWeightElement);
                xObrefen.Root.Add(mediaCol);
            }

            // This is the same condition under which Initialize added unspecified to the sides
            // feature, so the keyword lookup can resolve "unspecified".
            if (!_xcapUtility.IsJobLevelFeatureRequired("sides") && _xcapUtility.IsJobLevelFeatureSupported("sides"))
            {
                VMOptionFeature sidesImagedOptionFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_SIDES_IMAGED)) as VMOptionFeature;
                string sidesImagedKeyword = _dataModel.ValueDictionary.GetEntry(sidesImagedOptionFeature.CurrentValue).CoreId;
                
                XElement sidesElement;
                if (sidesImagedKeyword == "unspecified")
                {
                    sidesElement = new XElement("sides", new XAttribute("specified", "false"));
                }
                else
                {
                    sidesElement = new XElement("sides", sidesImagedKeyword);
                }

                xObrefen.Root.Add(sidesElement);
            }

            WriteAnnotationToApi(xObrefen.Root);

            using (StringWriter sw = new StringWriter())
            {
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                // The declaration is suppressed and a UTF-8 one is added by hand, because a writer
                // over a StringWriter would declare UTF-16.
                writerSettings.OmitXmlDeclaration = true;
                using (XmlWriter writer = XmlWriter.Create(sw, writerSettings))
                {
                    xObrefen.WriteTo(writer);
                }

                ticketXmlString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + sw.ToString()
;
                byte[] intermediate = System.Text.Encoding.UTF8.GetBytes(ticketXmlString);
                // The UTF-8 bytes are reinterpreted as Windows-1252 text. Example: "é" becomes the
                // bytes C3 A9, which turn into the two characters "Ã©". ASCII text passes through
                // unchanged.
                ticketXmlString = System.Text.Encoding.GetEncoding("Windows-1252").GetString(intermediate, 0, intermediate.Length);
                return ticketXmlString;
            }
        }

        /// <summary>
        /// Takes the domain-qualified name, collapses doubled backslashes, lowercases it and splits
        /// it on backslash. Example: "CORP\\Alice" becomes "corp\alice", which gives user "alice"
        /// and domain "corp". Any other number of parts writes the whole string as the user, with
        /// an empty domain.
        /// </summary>
        void WriteUserNameAndDomainToTicket(XDocument doc)
        {
            try
            {
                // The asynchronous call is waited on synchronously. Any failure, including a lack
                // of access, is swallowed, and no user elements are added.
                string sUser = UserInformation.GetDomainNameAsync().AsTask().Result;

                string[] arrParts;
                sUser = sUser.Replace(@"\\", @"\");
                sUser = sUser.ToLowerInvariant();
                

                arrParts = sUser.Split(@"\".ToCharArray());

                if (2 == arrParts.GetLength(0))
                {
                    doc.Root.Add(new XElement("user-name-api", arrParts[1],
                                          new XAttribute(XNamespace.Xml + "space", "preserve")));
                    doc.Root.Add(new XElement("user-domain-api", arrParts[0],
                                          new XAttribute(XNamespace.Xml + "space", "preserve")));
                }
                else
                {
                    doc.Root.Add(new XElement("user-name-api", sUser,
                                          new XAttribute(XNamespace.Xml + "space", "preserve")));
                    doc.Root.Add(new XElement("user-domain-api", "",
                                          new XAttribute(XNamespace.Xml + "space", "preserve")));
                }
            }
            catch (Exception)
            {
                // This indicates no access to the capability
            }
        }

        /// <summary>
        /// When the annotation utility has no entry, the method adds nothing, not even the
        /// separators.
        /// </summary>
        void WriteAnnotationToApi(XElement xParentElement)
        {
            XElement xElement = _annotationUtility.GetAnnotationPrintTicketEntry();
            if (xElement == null)
            {
                return;
            }
            xParentElement.Add(xElement);
            // Add the separator stuff
            DateTimeFormatInfo info = new DateTimeFormatInfo();
            // c# does not understand our custom characters.  Using the format specifier, we'll substitute them later.
            string timeString = (System.DateTime.Now).ToString("%:", info);
            string dateString = System.DateTime.Now.ToString("%/", info);
            xParentElement.Add(new XElement("time-separator-api", timeString));
            xParentElement.Add(new XElement("date-separator-api", dateString));
        }

        /// <summary>
        /// Writes the job-password element: empty with specified="false" for user-id hold, and the
        /// hex-encoded password otherwise. If building it throws, the element is left out.
        /// </summary>
        void WriteSecurePrintPasswordToApi(XElement xParentElement, bool fUnspecified)
        {
            try
            {
                string encryptedPasswordHex = GetEncryptedSecurePrintPasswordFromDataModel();
                XElement secJobPassElement;
                if (fUnspecified)
                {
                    secJobPassElement = new XElement("job-password", "",
                                          new XAttribute("specified", "false"));
                }
                else
                {
                    secJobPassElement = new XElement("job-password", encryptedPasswordHex);
                }
                xParentElement.Add(secJobPassElement);
            }
            catch (Exception e)
            {
                _ = e.Message;
            }
        }

        /// <summary>
        /// Stores the hex-encoded password under the range-specific property name, which
        /// GetSecurePrintPasswordFromUserPropertyBag reads back on the next Initialize with the
        /// same range. Failures in the write are ignored.
        /// </summary>
        void WriteSecurePrintPasswordToUserPropertyBag()
        {
            string encryptedPasswordHex = GetEncryptedSecurePrintPasswordFromDataModel();
            try
            {
                string propertyName = GetDefaultPasswordPropertyName();
                _printContext.UserProperties.SetString(propertyName, encryptedPasswordHex);
            }
            catch (Exception)
            {
                // Don't care if it fails
            }
        }

        /// <summary>
        /// Example: a range of (4, 10) gives "DefaultSecurePrintPasswordMin4Max10", so passwords
        /// saved under different device ranges do not mix.
        /// </summary>
        string GetDefaultPasswordPropertyName()
        {
            Tuple<int, int> minMaxLength = GetSecurePrintRangeFromXcap();
            string propertyName = String.Format("DefaultSecurePrintPasswordMin{0}Max{1}", minMaxLength.Item1, minMaxLength.Item2);
            return propertyName;
        }

        /// <summary>
        /// Writes one option feature as an element named by its core id. The text is the current
        /// value's core id, or the element carries specified="false" when that core id is
        /// "unspecified". Features missing from the data model, or not option features, add
        /// nothing.
        /// </summary>
        void AddOptionFeatureToApi(FeatureDictionaryEntry dictionaryEntry, XElement xParentElement)
        {
            IVoyagerFeature voyagerFeature = _dataModel.GetFeature(new FeatureIdentifierClr(dictionaryEntry.FeatureEnum));
            if (voyagerFeature == null)
            {
                return;
            }
            VMOptionFeature optionFeature = voyagerFeature as VMOptionFeature;
            ObrefenDebug.ToastAssert(optionFeature != null, "optionFeature is null in AddOptionFeatureToApi");
            if (optionFeature == null)
            {
                return;
            }

            var keyword = _dataModel.ValueDictionary.GetEntry(optionFeature.CurrentValue).CoreId;
            XElement featureElement;
            if (keyword == "unspecified")
            {
                featureElement = new XElement(dictionaryEntry.CoreId,
                                              new XAttribute("specified", "false"));
            }
            else
            {
                featureElement = new XElement(dictionaryEntry.CoreId, keyword);
            }
            xParentElement.Add(featureElement);
        }

        /// <summary>
        /// Only acts when a PIN printing feature exists, the job type is secure print and a
        /// job-password feature exists. It replaces the ticket's JobPasscodeString ParameterInit,
        /// under the PSKV11 prefix, with one holding the data-model password typed as a string.
        /// </summary>
        void UpdatePinPrintingPassword(XElement ticketRootXElement)
        {
            var pinPrintingFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_MS_PIN_PRINTING));
            if (pinPrintingFeature == null)
            {
                return;
            }
            var jobTypeFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_TYPE));
            if (jobTypeFeature == null)
            {
                return;
            }
            VMOptionFeature jobTypeV = jobTypeFeature as VMOptionFeature;
            if (jobTypeV.CurrentValue != ValueEnum.VAL_JOB_TYPE_SECURE_PRINT)
            {
                return;
            }
            VMStringFeature jobPasswordV = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_JOB_PASSWORD)) as VMStringFeature;
            if (jobPasswordV == null)
            {
                return;
            }
            // The password text goes into the ticket as it is held in the data model, without the
            // hex or encryption step used for the settings block.
            string pw = jobPasswordV.CurrentValue;

            var psfNamespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.PSF);
            ObrefenDebug.ToastAssert(psfNamespaces.Count == 1, "MUST HANDLE case where the PSF name spaces have more than one value!!!");
            XNamespace nsPsf = psfNamespaces[0];

            var pskv11Namespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.PSKV11);
            ObrefenDebug.ToastAssert(pskv11Namespaces.Count == 1, "MUST HANDLE case where the PSKV11 name spaces have more than one value!!!");
            string prefix = _printContext.GetNamespacePrefix(pskv11Namespaces[0]);
            ObrefenDebug.ToastAssert(prefix.Length > 0, "Failure to obtain PSKV11 prefix updating PIN printing");

            string sJobPasscodeString = prefix + ":JobPasscodeString";

            var parameterInits = ticketRootXElement.Descendants(nsPsf + "ParameterInit")
                                 .Where(paramInit => ((string)paramInit.Attribute("name")) == sJobPasscodeString)
                                 .Select(paramInit => paramInit.Element(nsPsf + "Value"));
            if (parameterInits.Count() != 0)
            {
                // Only the first matching ParameterInit (the parent of its Value) is removed
                // before the new one is appended.
                parameterInits.First().Parent.Remove();
            }

            XElement xmlFragPassword = new XElement(nsPsf + "Value", pw);
            var xsiNamespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.XSI);
            ObrefenDebug.ToastAssert(xsiNamespaces.Count == 1, "MUST HANDLE case where the XSI name spaces have more than one value!!!");
            XNamespace xsiNamespace = xsiNamespaces[0];

            var xsdNamespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.XSD);
            ObrefenDebug.ToastAssert(xsdNamespaces.Count == 1, "MUST HANDLE case where the XSD name spaces have more than one value!!!");
            // The type prefix is resolved from the print context, while UpdateApiContentsInTicket
            // writes a fixed "xsd:string".
            string prefix2 = _printContext.GetNamespacePrefix(xsdNamespaces[0]);
            ObrefenDebug.ToastAssert(prefix2.Length > 0, "Failure to obtain XSD prefix updating PIN printing");

            string typeString = prefix2 + ":string";

            XAttribute attrXSI = new XAttribute(xsiNamespace + "type", typeString);
            xmlFragPassword.Add(attrXSI);

            XElement psf = new XElement(nsPsf + "ParameterInit", xmlFragPassword);
            XAttribute attrName = new XAttribute("name", sJobPasscodeString);
            psf.Add(attrName);

            ticketRootXElement.Add(psf);
        }

        /// <summary>
        /// Writes the serialized settings into the private ParameterInit, updating it in place when
        /// one exists and appending a new one otherwise. It returns false and leaves the ticket
        /// untouched when the encoded Value element is larger than 10240 bytes.
        /// </summary>
        bool UpdateApiContentsInTicket(XElement ticketRootXElement)
        {
            string xmlFragString = GetApiContentsAsString();

            var psfNamespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.PSF);
            ObrefenDebug.ToastAssert(psfNamespaces.Count == 1, "MUST HANDLE case where the PSF name spaces have more than one value!!!");
            XNamespace nsPsf = psfNamespaces[0];

            // As element text the settings string is escaped, so the size measured below includes
            // that escaping.
            XElement xmlFragRoot = new XElement(nsPsf + "Value", xmlFragString);

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = System.Text.Encoding.UTF8;

            using (MemoryStream streamRaw = new MemoryStream())
            {
                xmlFragRoot.Save(streamRaw);
                ObrefenDebug.ToastAssert(streamRaw.Length <= 10240, "Obrefen-specific settings are too large to save (" + streamRaw.Length + " bytes required, but a maximum of " + 10240u + " bytes allowed). Some changes lost.");
                if (streamRaw.Length > 10240)
                {
                    return false;
                }
            }

            var parameterInits = ticketRootXElement.Descendants(nsPsf + "ParameterInit")
                                 .Where(paramInit => ((string)paramInit.Attribute("name")) == (_privatePrefix + ":JobObrefenPublicDocSettings"))
                                 .Select(paramInit => paramInit.Element(nsPsf + "Value"));

            if (parameterInits.Count() != 0)
            {
                // Only the first match is updated, the same element ReadObrefenApiSettings reads.
                parameterInits.First().Value = xmlFragString;
            }
            else
            {
                XElement xmlFrag = new XElement(nsPsf + "Value", xmlFragString);

                var xsiNamespaces = PrintTicketFeatureDescription.GetNamespace(PrintTicketNamespace.XSI);
                ObrefenDebug.ToastAssert(xsiNamespaces.Count == 1, "MUST HANDLE case where the XSI name spaces have more than one value!!!");
                XNamespace xsiNamespace = xsiNamespaces[0];

                XAttribute attrXSI = new XAttribute(xsiNamespace + "type", "xsd:string");
                xmlFrag.Add(attrXSI);

                XElement parameterInit = new XElement(nsPsf + "ParameterInit", xmlFrag);
                XAttribute attrName = new XAttribute("name", _privatePrefix + ":JobObrefenPublicDocSettings");
                parameterInit.Add(attrName);

                ticketRootXElement.Add(parameterInit);
            }
            return true;
        }

        /// <summary>
        /// Order matters here. The job-level options come first, then secure print, then sides,
        /// then the installable options, and media weight comes last, after the installable options
        /// are already in the data model. dataModel must be a VMDataModel, because a failed cast
        /// leaves null and the first lookup throws.
        /// </summary>
        public void Initialize(IDataModel dataModel)
        {
            _dataModel = dataModel as VMDataModel;

            _jobLevelFeatureSuperset.Add(("hold-for-authentication"));
            _jobLevelFeatureSuperset.Add(("job-type-api"));
            _jobLevelFeatureSuperset.Add(("booklet-finishing-api"));
            _jobLevelFeatureSuperset.Add(("unspecified-finishing-api"));
            _jobLevelFeatureSuperset.Add(("fold-api"));
            _jobLevelFeatureSuperset.Add(("hole-punch-api"));
            _jobLevelFeatureSuperset.Add(("two-hole-punch-api"));
            _jobLevelFeatureSuperset.Add(("three-hole-punch-api"));
            _jobLevelFeatureSuperset.Add(("four-hole-punch-api"));
            _jobLevelFeatureSuperset.Add(("coil-punch-api"));
            _jobLevelFeatureSuperset.Add(("four-staples-api"));
            _jobLevelFeatureSuperset.Add(("center-staple-api"));
            _jobLevelFeatureSuperset.Add(("booklet-api"));
            _jobLevelFeatureSuperset.Add(("outlines-api"));
            _jobLevelFeatureSuperset.Add(("print-quality-level"));
            _jobLevelFeatureSuperset.Add(("application-ui-mode-api"));

            foreach (string coreId in _jobLevelFeatureSuperset)
            {
                // Each listed core id must have a dictionary entry. Any entry whose syntax is not
                // OPTION aborts initialization with an exception.
                FeatureDictionaryEntry dictionaryEntry = _dataModel.FeatureDictionary.GetEntryByCoreId(coreId);
                if (dictionaryEntry.SyntaxEnum == FeatureDictionary.SyntaxEnum.OPTION)
                {
                    AddJobLevelOptionFeatureSupport(dictionaryEntry);
                }
                else
                {
                    throw new NotImplementedException("No support for features with syntax = " + dictionaryEntry.SyntaxEnum);
                }
            }

            AddSecurePrintSupportIfNeeded();

            // Optional sides gets an unspecified choice added to its existing feature. The ticket
            // value is then applied directly, including unspecified for specified="false", without
            // checking it against the allowed values.
            if (!_xcapUtility.IsJobLevelFeatureRequired("sides") && _xcapUtility.IsJobLevelFeatureSupported("sides"))
            {
                // Unspecified doesn't exist in CKM, so we have to add it here.
                VMOptionFeature sidesImagedOptionFeature = _dataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_SIDES_IMAGED)) as VMOptionFeature;
                List<ValueEnum> values = new List<ValueEnum>();
                values.Add(ValueEnum.VAL_UNSPECIFIED);
                sidesImagedOptionFeature.AddOptions(values, false);
                FeatureDictionaryEntry dictionaryEntry = _dataModel.FeatureDictionary.GetEntryByCoreId("sides");
                ValueEnum valueEnumApi;
                if (GetCurrentOptionValueFromObrefenApi(dictionaryEntry, out valueEnumApi))
                {
                    sidesImagedOptionFeature.CurrentValue = valueEnumApi;
                }
            }

            // Each installable option is added only if the device supports it and the print
            // context reports a known value for it. Otherwise it is skipped.
            AddInstallableOptionFeatureSupport("installable-fax-out-actual");
            AddInstallableOptionFeatureSupport("installable-hole-punch-unit-actual");
            AddInstallableOptionFeatureSupport("installable-input-paper-trays-actual");
            AddInstallableOptionFeatureSupport("installable-job-storage-actual");
            AddInstallableOptionFeatureSupport("installable-output-delivery-unit-actual");
            AddInstallableOptionFeatureSupport("installable-output-bin-side-actual");
            AddInstallableOptionFeatureSupport("installable-perfect-binder-actual");
            AddInstallableOptionFeatureSupport("installable-phaser-module-actual");
            AddInstallableOptionFeatureSupport("installable-print-engine-actual");
            AddInstallableOptionFeatureSupport("installable-product-family-actual");
            AddInstallableOptionFeatureSupport("installable-productivity-pack-actual");
            AddInstallableOptionFeatureSupport("installable-ram-disk-actual");
            AddInstallableOptionFeatureSupport("installable-secure-digital-card-actual");
            AddInstallableOptionFeatureSupport("installable-square-fold-trimmer-actual");
            AddInstallableOptionFeatureSupport("installable-tri-fold-actual");
            AddInstallableOptionFeatureSupport("installable-booklet-module-actual");
            AddInstallableOptionFeatureSupport("installable-coil-punch-unit-actual");
            AddInstallableOptionFeatureSupport("installable-duplex-unit-actual");
            AddInstallableOptionFeatureSupport("installable-enhanced-image-quality-actual");
            AddInstallableOptionFeatureSupport("installable-envelope-tray-actual");
            AddInstallableOptionFeatureSupport("installable-finisher-dfa-actual");
            AddInstallableOptionFeatureSupport("installable-hard-drive-actual");
            AddInstallableOptionFeatureSupport("installable-heavy-duty-media-kit-actual");
            AddInstallableOptionFeatureSupport("installable-high-capacity-feeder-actual");
            AddInstallableOptionFeatureSupport("installable-high-capacity-stacker-actual");
            AddInstallableOptionFeatureSupport("installable-inserter-unit-actual");
            AddInstallableOptionFeatureSupport("installable-mailbox-unit-actual");
            AddInstallableOptionFeatureSupport("installable-hold-for-authentication-actual");
            AddInstallableOptionFeatureSupport("installable-envelope-media-actual");

            AddMediaWeightIfNeeded();
        }

        /// <summary>
        /// Without a private prefix there is no ParameterInit name to write, so nothing happens.
        /// The new context replaces the stored one, so the property-bag write during serialization
        /// uses it. Any exception abandons the update without writing.
        /// </summary>
        public void OnOk(PrinterExtension.PrinterExtensionContext printContext)
        {
            if (_privatePrefix == null)
            {
                return;
            }
            _printContext = printContext;
            _ticket = _printContext.Ticket;
            try
            {
                XElement xRoot = null;
                
                using (Stream readStream = _ticket.GetReadStream())
                {
                    if (readStream == null)
                    {
                        // Returning inside the using block disposes the stream, and the ticket is
                        // left unchanged.
                        return;
                    }
                    xRoot = XElement.Load(readStream);
                }

                // The settings block is updated before the PIN password. Both edit the same
                // in-memory tree, which is then written back in a single save.
                UpdateApiContentsInTicket(xRoot);
                UpdatePinPrintingPassword(xRoot);
                using (Stream writeStream = _ticket.GetWriteStream())
                {
                    xRoot.Save(writeStream);
                }

                //DEBUG ONLY
                using (Stream readStream = _ticket.GetReadStream())
                {
                    xRoot = XElement.Load(readStream);
                    string foo = xRoot.ToString();
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
        }
    }
}
