/*
 * Parses an observer molecule element into a presentation kind, a list of observed features and a
 * set of display flags, most of them for fax recipient screens. The constructor stores the
 * vertical spacing string first and then reads the XML once, in a fixed order: flag defaults,
 * presentation, observed features, the state-id and job-context-only attributes on the outer
 * element, and finally the params attributes. Because each later step runs only if the earlier
 * ones did not throw, a failure midway leaves the remaining properties at their defaults. The
 * properties have public setters, so callers can still change any value after parsing.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class ObserverMoleculeData
    {
        /// <summary>
        /// Each member is chosen by a matching lowercase, hyphenated presentation string in
        /// InitializeFromXml; PAGE_LAYOUT_IMAGE is first and is therefore also the enum's default
        /// value.
        /// </summary>
        public enum PresentationType
        {
            PAGE_LAYOUT_IMAGE,
            COLOR_IMAGE,
            PRODUCT_MIMIC_IMAGE,
            COLOR_BY_WORDS,
            EARTH_SMART,
            ANNOTATION_SUMMERY,
            ANNOTATION_STORE_SUMMERY,
            ANNOTATION_STORE_SUMMERY_FOR_SAVE,
            ANNOTATION_DRAWING,
            ANNOTATION_CONTROL_BUTTONS,
            MULTI_FINISHING_IMAGE,
            Z_FOLD_HALFSHEET_FINISHING_IMAGE,
            COVERS_IMAGE,
            SPECIAL_PAGES_IMAGE,
            COLOR_PICKER_BUTTONS,
            FAX_RECIPIENTS_SUMMARY,
            SAVED_SETTINGS_IMAGE_SELECTION,
            LDAP_PHONEBOOK_CONTAINER
        };

        /// <summary>
        /// verticalSpacing is assigned before parsing starts, so it is kept even when the XML
        /// cannot be read.
        /// </summary>
        public ObserverMoleculeData(XElement xMoleculeElement, string verticalSpacing)
        {
            this.VerticalSpacing = verticalSpacing;
            InitializeFromXml(xMoleculeElement);
        }

        private void InitializeFromXml(XElement xMoleculeElement)
        {            
            // The outer catch swallows everything, so a failure stops parsing where it happens.
            // Later properties then keep their defaults, which are set first.
            // these are fax specific
            this.HideBranding = false;
            // The add-recipient, save-as-group, save, edit and delete buttons default to shown,
            // while hiding branding, multi-selection and required recipients default to off.
            this.ShowFaxAddRecipientButtons = true;
            this.ShowFaxAddRecipientFromPhonebookButton = false;     // by default ldap search buttons are not shown. only for phonebook screen.
            this.ShowFaxRecipientSearchField = false;                // by default ldap search buttons are not shown. only for phonebook screen.
            this.ShowFaxSaveAsGroupButton = true;
            this.ShowFaxRecipientSaveButton = true;
            this.ShowFaxRecipientEditButton = true;
            this.ShowFaxRecipientDeleteButton = true;
            this.MultiSelectionListBox = false;
            this.RequireRecipients = false;
            try
            {
                // Element returns null when observer-molecule-data is absent, and nothing throws
                // until a member of it is first used.
                XElement xMoleculeDataElement = xMoleculeElement.Element("observer-molecule-data");

                try
                {
                    // A missing data or presentation element throws here and the inner catch picks
                    // PAGE_LAYOUT_IMAGE; an unmatched string matches no case and leaves
                    // Presentation at its default, which is also PAGE_LAYOUT_IMAGE.
                    string strPresentation = xMoleculeDataElement.Element("presentation").Value;
                    // Matching is exact and case-sensitive, so "Color-Image" is not recognised.
                    switch (strPresentation)
                    {
                        case "page-layout-image":
                            this.Presentation = PresentationType.PAGE_LAYOUT_IMAGE;
                            break;
                        case "covers-image":
                            this.Presentation = PresentationType.COVERS_IMAGE;
                            break;
                        case "special-pages-image":
                            this.Presentation = PresentationType.SPECIAL_PAGES_IMAGE;
                            break;
                        case "color-image":
                            this.Presentation = PresentationType.COLOR_IMAGE;
                            break;
                        case "product-mimic-image":
                            this.Presentation = PresentationType.PRODUCT_MIMIC_IMAGE;
                            break;
                        case "color-by-words":
                            this.Presentation = PresentationType.COLOR_BY_WORDS;
                            break;
                        case "earth-smart":
                            this.Presentation = PresentationType.EARTH_SMART;
                            break;
                        case "annotation-summery":
                            this.Presentation = PresentationType.ANNOTATION_SUMMERY;
                            break;
                        case "annotation-store-summery":
                            this.Presentation = PresentationType.ANNOTATION_STORE_SUMMERY;
                            break;
                        case "annotation-store-summery-for-save":
                            this.Presentation = PresentationType.ANNOTATION_STORE_SUMMERY_FOR_SAVE;
                            break;
                        case "annotation-drawing":
                            this.Presentation = PresentationType.ANNOTATION_DRAWING;
                            break;
                        case "annotation-control-buttons":
                            this.Presentation = PresentationType.ANNOTATION_CONTROL_BUTTONS;
                            break;
                        case "color-picker-buttons":
                            this.Presentation = PresentationType.COLOR_PICKER_BUTTONS;
                            break;
                        case "multi-finishing-image":
                            this.Presentation = PresentationType.MULTI_FINISHING_IMAGE;
                            break;
                        case "z-fold-halfsheet-finishing-image":
                            this.Presentation = PresentationType.Z_FOLD_HALFSHEET_FINISHING_IMAGE;
                            break;
                        case "fax-recipients-summary":
                            this.Presentation = PresentationType.FAX_RECIPIENTS_SUMMARY;
                            break;
                        case "saved-settings-image-selection":
                            this.Presentation = PresentationType.SAVED_SETTINGS_IMAGE_SELECTION;
                            break;
                        case "ldap-phonebook-container":
                            this.Presentation = PresentationType.LDAP_PHONEBOOK_CONTAINER;
                            break;
                    }
                }
                catch
                {
                    this.Presentation = PresentationType.PAGE_LAYOUT_IMAGE;
                }

                List<ObservedFeatureData> observedFeatures = new List<ObservedFeatureData>();
                // Features refers to this same list, so each Add below is visible through the
                // property at once.
                this.Features = observedFeatures;

                // A missing observer-molecule-data passes the catch above and then throws here,
                // leaving Features empty. Descendants finds observed-feature at any depth. Each one
                // needs id and required attributes; a missing one aborts the rest of the parsing.
                IEnumerable<XElement> features = xMoleculeDataElement.Descendants("observed-feature");
                foreach (XElement xFeature in features)
                {
                    ObservedFeatureData newFeature = new ObservedFeatureData();

                    // Add comes last, so a feature whose attributes fail is not added even though
                    // its identifier was already parsed.
                    newFeature.Feature = FeatureIdentifierClr.ConstructFromXmlFeatureElement(xFeature.Value);
                    newFeature.Id = xFeature.Attribute("id").Value;
                    // required must be exactly "true"; any other text, including "True", gives
                    // false.
                    newFeature.IsRequired = xFeature.Attribute("required").Value == "true";                    
                    observedFeatures.Add(newFeature);
                }

                // state-id and job-context-only are read from the outer molecule element, not from
                // observer-molecule-data, and only once the feature loop has finished.
                XAttribute stateID = xMoleculeElement.Attribute("state-id");
                if (stateID != null)
                {
                    // Without the attribute StateId stays null.
                    this.StateId = stateID.Value;
                }
                XAttribute jobContextOnly = xMoleculeElement.Attribute("job-context-only");
                if (jobContextOnly != null)
                {
                    this.IsJobContextOnly = jobContextOnly.Value == "true";
                }
                else
                {
                    // If parsing fails before this point, IsJobContextOnly keeps bool's default,
                    // which is also false.
                    this.IsJobContextOnly = false;
                }
                // params is optional; without it every fax flag keeps the default set at the top
                // of this method.
                XElement xParamsDataElement = xMoleculeDataElement.Element("params");
                if (xParamsDataElement != null)
                {
                    // Only hide-branding is hyphenated; the other params attributes are camelCase,
                    // and every name must match exactly.
                    XAttribute hideBranding = xParamsDataElement.Attribute("hide-branding");
                    if (hideBranding != null)
                    {
                        this.HideBranding = hideBranding.Value == "true";
                    }
                    XAttribute showFaxAddRecipientButtons = xParamsDataElement.Attribute("showFaxAddRecipientButtons");
                    if (showFaxAddRecipientButtons != null)
                    {
                        // Each flag changes only when its attribute is present, and any text other
                        // than "true" turns a flag off, so showFaxAddRecipientButtons="yes" hides
                        // buttons that are shown by default.
                        this.ShowFaxAddRecipientButtons = showFaxAddRecipientButtons.Value == "true";
                    }
                    XAttribute showFaxAddRecipientFromPhonebookButton = xParamsDataElement.Attribute("showFaxAddRecipientFromPhonebookButton");
                    if (showFaxAddRecipientFromPhonebookButton != null)
                    {
                        this.ShowFaxAddRecipientFromPhonebookButton = showFaxAddRecipientFromPhonebookButton.Value == "true";
                    }
                    XAttribute showFaxRecipientSearchField = xParamsDataElement.Attribute("showFaxRecipientSearchField");
                    if (showFaxRecipientSearchField != null)
                    {
                        this.ShowFaxRecipientSearchField = showFaxRecipientSearchField.Value == "true";
                    }
                    XAttribute showFaxSaveAsGroupButton = xParamsDataElement.Attribute("showFaxSaveAsGroupButton");
                    if (showFaxSaveAsGroupButton != null)
                    {
                        this.ShowFaxSaveAsGroupButton = showFaxSaveAsGroupButton.Value == "true";
                    }
                    XAttribute showFaxRecipientSaveButton = xParamsDataElement.Attribute("showFaxRecipientSaveButton");
                    if (showFaxRecipientSaveButton != null)
                    {
                        this.ShowFaxRecipientSaveButton = showFaxRecipientSaveButton.Value == "true";
                    }
                    XAttribute showFaxRecipientEditButton = xParamsDataElement.Attribute("showFaxRecipientEditButton");
                    if (showFaxRecipientEditButton != null)
                    {
                        this.ShowFaxRecipientEditButton = showFaxRecipientEditButton.Value == "true";
                    }
                    XAttribute showFaxRecipientDeleteButton = xParamsDataElement.Attribute("showFaxRecipientDeleteButton");
                    if (showFaxRecipientDeleteButton != null)
                    {
                        this.ShowFaxRecipientDeleteButton = showFaxRecipientDeleteButton.Value == "true";
                    }
                    XAttribute multiSelectionListBox = xParamsDataElement.Attribute("multiSelectionListBox");
                    if (multiSelectionListBox != null)
                    {
                        this.MultiSelectionListBox = multiSelectionListBox.Value == "true";
                    }
                    XAttribute requireRecipients = xParamsDataElement.Attribute("requireRecipients");
                    if (requireRecipients != null)
                    {
                        this.RequireRecipients = requireRecipients.Value == "true";
                    }
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Holds the observed features read before any parsing failure.
        /// </summary>
        public List<ObservedFeatureData> Features { get; set; }
        public PresentationType Presentation { get; set; }
        /// <summary>
        /// Kept as the raw string passed to the constructor and not parsed here, unlike
        /// ColumnData.setVerticalSpacing, which converts its text to a number.
        /// </summary>
        public string VerticalSpacing { get; set; }
        public string StateId { get; set; }
        /// <summary>
        /// True only when the outer element's job-context-only attribute is exactly "true".
        /// </summary>
        public bool IsJobContextOnly { get; set; }
        public bool HideBranding { get; set; }
        public bool ShowFaxAddRecipientButtons { get; set; }
        public bool ShowFaxAddRecipientFromPhonebookButton { get; set; }
        public bool ShowFaxRecipientSearchField { get; set; }
        public bool ShowFaxSaveAsGroupButton { get; set; }
        public bool ShowFaxRecipientSaveButton { get; set; }
        public bool ShowFaxRecipientEditButton { get; set; }
        public bool ShowFaxRecipientDeleteButton { get; set; }
        public bool MultiSelectionListBox { get; set; }
        public bool RequireRecipients { get; set; }
    }
}
