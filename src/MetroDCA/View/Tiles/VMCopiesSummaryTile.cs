/*
 * Shows the copy count and the collation setting together as one summary line, with the tile's
 * second text line hidden. Both the CurrentValue change handler and the base class's per-line text
 * update build that text through GenerateDisplayStringForSummary. That method reads the copies and
 * collation bindings fresh on each call.
 */
using System.Collections.Generic;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Application;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.Common.Molecules.PresentationModel;
using Obrefen.Printers.Extensions.MetroDCA.View.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Windows.UI.Xaml.Controls;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.MetroDCA.View.Tiles;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// special copies tile / ui builder only for text and count
    /// </summary>
    class VMCopiesSummaryTile : VMStandardSummaryTile
    {
        #region Constructor

        public VMCopiesSummaryTile(SummaryMoleculeData data,
                                                    Dictionary<FeatureEnum, DataBindingBase> dataBindings,
                                                    IViewModelServices viewModelServices,
                                                    VMPresentationProvider presentationProvider)
            : base(data, dataBindings, viewModelServices, presentationProvider)
        {
        }
        #endregion

        #region Construction of UI
        public override void BuildUI()
        {
            base.BuildUI();

            // only show one line for this special summary
            _standardSummaryMoleculeControl.Line2Text.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Update Control
        protected override void Feature_PropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                Line1.DisplayString = GenerateDisplayStringForSummary();
                return;
            }

            base.Feature_PropertyChanged(sender, e);
        }

        protected override void UpdateSummaryLineItemText(SummaryLineItem summaryLineItem)
        {
            // The line item's own data is ignored, so any line passed in gets the combined copies
            // and collation string.
            summaryLineItem.DisplayString = GenerateDisplayStringForSummary();
            return;
        }

        /// <summary>
        /// Helper to summarize two different features in same string.
        /// </summary>
        /// <returns></returns>
        private string GenerateDisplayStringForSummary()
        {
            string line1 = null;
            StringData line2 = new StringData();

            // The copies value is an integer binding, turned into decimal text such as "3".
            line1 = ((GetBindingForFeature(FeatureEnum.FEAT_COPIES) as IntegerFeatureDataBinding).CurrentValue).ToString();

            OptionFeatureDataBinding collationBind = GetBindingForFeature(FeatureEnum.FEAT_COLLATION) as OptionFeatureDataBinding;
            // Collated and uncollated each choose a string id; any other collation value leaves
            // BaseString as the new StringData had it.
            if (collationBind.CurrentValue == ValueEnum.VAL_COLLATED)
            {
                line2.BaseString = "IDS_COLLATED";
            }
            else if (collationBind.CurrentValue == ValueEnum.VAL_UNCOLLATED)
            {
                line2.BaseString = "IDS_UNCOLLATED";

            }
            // The id is resolved through the string request manager before DisplayString is read
            // below.
            _viewModelServices.GetStringRequestManager().UpdateDisplayString(line2);

            if (line1 != null)
            {
                // For example, 3 copies with collation set to collated gives "3, " followed by the
                // resolved IDS_COLLATED text.
                return (line1 + ", " + line2.DisplayString);
            }
            else
            {
                return (line2.DisplayString);
            }
        }
        #endregion
    }
}
