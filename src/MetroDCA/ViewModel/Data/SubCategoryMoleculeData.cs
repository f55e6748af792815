/*
 * Parses the sub-category-molecule-data child of an element into one SubCategoryData per
 * sub-category element. For each, it reads the container id, label, image, show-header flag, type,
 * required features and extension id. Any exception stops parsing and raises a debug toast assert.
 * Sub-categories added before the failure stay in Categories, and the rest are lost.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data {
using System;
using System.Xml.Linq;
using System.Collections.Generic;

using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model;

/// <summary>
/// Gets all subcategory visuals
/// </summary>
public class SubCategoryMoleculeData {
    public SubCategoryMoleculeData(XElement xMoleculeElement) {
        this.InitializeFromXml(xMoleculeElement);
    }

    private void InitializeFromXml(XElement xMoleculeElement) {
        try {
            XElement xMain = xMoleculeElement.Element("sub-category-molecule-data");

            var xSubcategories = xMain.Elements("sub-category");
            foreach (var xSubcat in xSubcategories) {
                var subcategory = new SubCategoryData();

                // A missing container-id attribute throws a NullReferenceException here, which
                // ends the whole parse.
                subcategory.CategoryId = xSubcat.Attribute("container-id").Value;
                subcategory.Header = DataUtility.ReadLabelFromParentElement(xSubcat);
                subcategory.Image = DataUtility.ReadImageFromParent(xSubcat);

                var showHeader = xSubcat.Attribute("show-header");
                // An absent attribute means false. "True" or "true" parses to true, while any
                // value bool.Parse rejects throws and ends the parse.
                subcategory.ShowHeader = (showHeader != null && bool.Parse(showHeader.Value)) ? true : false;

                var type = xSubcat.Element("type").Value;
                // A value matching no case leaves Type at the enum's default; a missing type
                // element has already thrown on the line above.
                switch (type) {
                    case "paper-attribute":
                        subcategory.Type = SubCategoryType.PAPER_ATTRIBUTE;
                        break;
                    case "paper-tray":
                        subcategory.Type = SubCategoryType.PAPER_TRAY;
                        break;
                    case "loaded-stock":
                        subcategory.Type = SubCategoryType.LOADED_STOCK;
                        break;
                    case "basic-finishing":
                        subcategory.Type = SubCategoryType.BASIC_FINISHING;
                        break;
                    case "advanced-finishing":
                        subcategory.Type = SubCategoryType.ADVANCED_FINISHING;
                        break;
                    case "folding":
                        subcategory.Type = SubCategoryType.FOLDING;
                        break;
                    case "multiple-finishing":
                        subcategory.Type = SubCategoryType.MULTIPLE_FINISHING;
                        break;
                    case "booklet-creation":
                        subcategory.Type = SubCategoryType.BOOKLET_CREATION;
                        break;
                    case "pages-per-sheet":
                        subcategory.Type = SubCategoryType.PAGES_PER_SHEET;
                        break;
                    case "orientation":
                        subcategory.Type = SubCategoryType.ORIENTATION;
                        break;
                }

                List<FeatureIdentifierClr> needsToExistFeatures = new List<FeatureIdentifierClr>();
                var xFeatures = xSubcat.Elements("feature");
                foreach (var xFeature in xFeatures) {
                    // Each feature element's text becomes one required feature; with no feature
                    // elements the list stays empty.
                    needsToExistFeatures.Add(FeatureIdentifierClr.ConstructFromXmlFeatureElement(xFeature.Value));
                }
                subcategory.NeedsToExistFeatures = needsToExistFeatures;

                // This is read last, so a missing extension-id element throws after the
                // sub-category is filled but before it is added, and that sub-category is dropped.
                subcategory.ExtensionId  = xSubcat.Element("extension-id").Value;

                this.Categories.Add(subcategory);
            }
        } catch {
            ObrefenDebug.ToastAssert(false, "Error initializing SubCategoryMoleculeData");
        }

    }

    /// <summary>
    /// The field initializer runs before the constructor body calls InitializeFromXml, so the list
    /// exists even if parsing fails at once.
    /// </summary>
    public List<SubCategoryData> Categories = new List<SubCategoryData>();
}
}
