using Microsoft.Samples.Printing.PrinterExtension;
using Microsoft.Samples.Printing.PrinterExtension.Types;
using System.IO;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using Windows.ApplicationModel.Resources;
using Windows.Globalization.Fonts;
using Windows.UI.Xaml;
using ObbeNo.DataModelIdsClr;
using ObbeNo.MetroDCAMiscClr;
using System.Globalization;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;

/*
 * The annotation support is built on the concept of storing print ticket fragments in the annotation 
 * store XML file. Those fragments are then read from the XML store, and interpreted as annotation options
 * that can be chosen from.
 * 
 * The DCA retrieves the user's annotationstore settings from the user property bag. 
 * It retrieves the DCA's default annotation store from the driver property bag - the DCA marked 
 * the DefaultAnnotationStore.xml file as resource=true in the .pmp file.
*/
namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    /// <summary>
    /// Turns the annotation store into choices of the annotation feature, leaving out any
    /// annotation with a picture element. Each choice is mapped to the print ticket fragment
    /// written for it.
    /// </summary>
    internal class AnnotationDataSource : IDataSource, IAnnotationUtility
    { 
        private PrinterExtensionContext _printContext;
        private XDocument _annotationStore;
        private VMOptionFeature _annotationFeature;
        /// <summary>
        /// Each value maps to its annotation-col-api fragment with the name removed.
        /// VAL_UNSPECIFIED maps to the specified="false" element.
        /// </summary>
        private Dictionary<ValueEnum, XElement> _printTicketMapping = new Dictionary<ValueEnum, XElement>();
        private XElement _initialAnnotationSelection;

        /// <summary>
        /// selectedAnnotation is a fragment from the incoming ticket and is matched structurally
        /// against the stored fragments. Null means no prior choice.
        /// </summary>
        public AnnotationDataSource(PrinterExtensionContext printContext, XElement selectedAnnotation)
        {
            _printContext = printContext;
            _initialAnnotationSelection = selectedAnnotation;
        }

        /// <summary>
        /// Every failure is swallowed. If no store loads, _annotationFeature stays null and the
        /// ticket entry falls back to the unspecified element.
        /// </summary>
        public void Initialize(IDataModel dataModel)
        {
            try
            {
                bool isDefaultAnnotationStore = true;
                // See if we've already created the annotation store in the user property bag
                IPrinterPropertyBag userBag = _printContext.UserProperties;
                if (userBag != null)
                {
                    try
                    {
                        using (Stream stream = userBag.GetReadStream("AnnotationStore"))
                        {
                            _annotationStore = XDocument.Load(stream);
                            // The flag clears only after a successful parse, so a user store that
                            // fails to load falls back to the localized defaults.
                            isDefaultAnnotationStore = false;
                        }
                    }
                    catch
                    {
                        // No user annotation store yet; fall back to the defaults below
                    }
                }
                if (_annotationStore == null)
                {
                    // We haven't created the user's annotation store yet, so read the defaults from the driver bag, which
                    // should be specified in the .pmp file as resource=true
                    IPrinterPropertyBag driverPropertyBag = _printContext.DriverProperties;
                    if (driverPropertyBag != null)
                    {
                        try
                        {
                            using (Stream stream = driverPropertyBag.GetReadStream("DefaultAnnotationStore.xml"))
                            {
                                _annotationStore = XDocument.Load(stream);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                if (_annotationStore != null)
                {
                    VMDataModel vmDataModel = dataModel as VMDataModel;
                    InitializeAnnotationsFromStore(vmDataModel, isDefaultAnnotationStore);
                    // The feature is only read back after InitializeAnnotationsFromStore has added
                    // it, so the two calls must keep this order.
                    _annotationFeature = vmDataModel.GetFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_ANNOTATION_NAME)) as VMOptionFeature;
                }
            }
            catch
            {
            }
        }

        private void InitializeAnnotationsFromStore(VMDataModel dataModel, bool isDefaultAnnotationStore)
        {
            // Only the default store is localized; a user store keeps its text as saved.
            if (isDefaultAnnotationStore)
            {
                // We want to process the default annotation store to replace string ids with localized strings
                // and the default font with an extended locale's font.
                ProcessDefaultAnnotationStore();
            }

            Dictionary<ValueEnum, VMOptionCapability> annotationMapping = new Dictionary<ValueEnum, VMOptionCapability>();

            // Loop through the annotations in the annotation store file
            foreach (XElement definition in _annotationStore.Root.Elements("AnnotationDefinition"))
            {
                try
                {
                    // Find the name of the annotation
                    string annotationName = definition.Element("annotation-col-api").Element("annotation-name-api").Value;

                    // Ignore annotations with picture type
                    bool noPictureTypes = true;
                    // A single picture-type element excludes the whole annotation. A missing
                    // type-api element throws, and the catch below skips that definition.
                    foreach (XElement element in definition.Element("annotation-col-api").Element("annotation-element-col-api").Elements("value"))
                    {
                        if (element.Element("type-api").Value == "type-picture")
                        {
                            noPictureTypes = false;
                            break;
                        }
                    }
                    if (noPictureTypes)
                    {
                        // Add the annotation name as a valid dynamic value
                        ValueEnum newValue = dataModel.ValueDictionary.AddDynamicValue(FeatureEnum.FEAT_ANNOTATION_NAME, annotationName, annotationName);

                        // Add it to the valid capability values for the annotation option
                        VMOptionCapability newCapability = new VMOptionCapability(newValue, annotationName);
                        // A name that produces a value already in the mapping makes Add throw, so
                        // the later duplicate definition is skipped.
                        annotationMapping.Add(newValue, newCapability);

                        // Save off a XML fragment that the print ticket reader will use when setting annotation options.
                        // The fragment is the annotation-col-api node without the annotation name
                        XElement value = definition.Element("annotation-col-api");
                        // This removes the name from the element inside _annotationStore itself.
                        // Without the name, the fragment can deep-equal the selection passed in at
                        // construction.
                        value.Element("annotation-name-api").Remove();
                        _printTicketMapping.Add(newValue, definition.Element("annotation-col-api"));
                    }
                }
                catch 
                {
                    //Skip this particular annotation definition and move to next one
                }
            }

            // Create a special unspecified entry that we will use if the user does not select any annotations.
            // This allows us to do the right thing with the print ticket.
            VMOptionCapability unspecifiedAnnotationCapability = new VMOptionCapability(ValueEnum.VAL_UNSPECIFIED);
            annotationMapping.Add(ValueEnum.VAL_UNSPECIFIED, unspecifiedAnnotationCapability);
            _printTicketMapping.Add(ValueEnum.VAL_UNSPECIFIED, CreateUnspecifiedAnnotationElement());

            // Add the annotation feature that represents the choices from all of the annotations
            VMOptionFeature annotationFeature = new VMOptionFeature(annotationMapping);

            // The default annotation choice is unspecified, which indicates no annotation (the user doesn't have to choose one)
            annotationFeature.CurrentValue = ValueEnum.VAL_UNSPECIFIED;

            // If we had an initial selection of the annotation, honor that.
            if (_initialAnnotationSelection != null)
            {
                foreach (KeyValuePair<ValueEnum, XElement> pair in _printTicketMapping)
                {
                    // The first structural match wins; with no match the choice stays unspecified.
                    if (XNode.DeepEquals(pair.Value, _initialAnnotationSelection))
                    {
                        annotationFeature.CurrentValue = pair.Key;
                        break;
                    }
                }
            }
            dataModel.AddFeature(new FeatureIdentifierClr(FeatureEnum.FEAT_ANNOTATION_NAME), annotationFeature);
        }

        private XElement CreateUnspecifiedAnnotationElement()
        {
            return new XElement("annotation-col-api", new XAttribute("specified", "false"));
        }

        private void ProcessDefaultAnnotationStore()
        {
            // Replace the string resources with localized versions using the ResourceLoader class
            String annotationString = _annotationStore.ToString();
            // Ids are replaced as plain text across the serialized XML. A localized string
            // containing markup characters makes the reparse at the end throw, and Initialize then
            // leaves the feature unset.
            annotationString = ReplaceStringIdWithLocalizedString(annotationString, "IDS_COPY");
            annotationString = ReplaceStringIdWithLocalizedString(annotationString, "IDS_DRAFT");
            annotationString = ReplaceStringIdWithLocalizedString(annotationString, "IDS_CONFIDENTIAL");

            // Grab the current UI culture and their corresponding font family
            CultureInfo currentCulture = CultureInfo.CurrentUICulture;
            LanguageFontGroup fontGroup = new LanguageFontGroup(currentCulture.Name);

            // If the font family of the UI culture is different than the one in the default annotation store,
            // replace it
            if (fontGroup.UITextFont.FontFamily != "Segoe UI")
            {
                // Every occurrence of the default font name in the store text is swapped.
                annotationString = annotationString.Replace("Segoe UI", fontGroup.UITextFont.FontFamily);
            }
            _annotationStore = XDocument.Parse(annotationString);
        }

        private string ReplaceStringIdWithLocalizedString(string baseString, string stringId)
        {
            ResourceLoader loader = new ResourceLoader("TextResources");
            string replacementString = loader.GetString(stringId);
            // A missing or empty resource leaves the id text itself in the store.
            if (replacementString != null && replacementString != "")
            {
                return baseString.Replace(stringId, replacementString);
            }
            else
            {
                return baseString;
            }
        }

        /// <summary>
        /// Nothing is written back, so the user property bag is only ever read.
        /// </summary>
        public void OnOk(PrinterExtensionContext printContext)
        {
            // This gets called when the user hits the OK button on the settings pane
            // We don't need to do anything because we don't support updating annotation stores.
        }

        public void Dispose()
        {

        }

        //------------------------------------------------------------------
        // IAnnotationUtility interface implementation
        //------------------------------------------------------------------
        public XElement GetAnnotationPrintTicketEntry()
        {
            if (_annotationFeature == null)
            {
                // If we don't have an annotation feature return the
                // "No Annotations" entry. This happens when no
                // annotation store could be read or the data model
                // has no annotation feature.
                return CreateUnspecifiedAnnotationElement();
            }

            // Grab the print ticket fragment for the currently selected choice
            XElement result;
            // If the current value has no fragment, TryGetValue leaves result null and callers
            // receive null.
            _printTicketMapping.TryGetValue(_annotationFeature.CurrentValue, out result);
            return result;
        }
 
    }
}
