/*
 * Shows either the page layout line or the booklet finishing line of the layout summary tile,
 * chosen by whether page layout has a value other than VAL_UNSPECIFIED. It also picks the summary
 * image from whichever of the two applies. BuildUI feeds a synthetic CurrentValue change through
 * OnFeaturePropertyChanged, so the initial visibility and image use the same path as later
 * updates.
 */
using System;
using System.Collections.Generic;
using ObbeNo.DataModelIdsClr;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Molecules;


namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    class VMLayoutSummaryTile : VMStandardSummaryTile
    {
        public VMLayoutSummaryTile(SummaryMoleculeData data, Dictionary<FeatureEnum, DataBindingBase> dataBindings, IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
       : base(data, dataBindings, viewModelServices, presentationProvider)
        {
        }

        public override void BuildUI()
        {
            //update the UI components
            base.BuildUI();

            // Runs after the base builds the UI, so the lines exist when visibility is set. Either
            // feature id would take the same branch.
            OnFeaturePropertyChanged(FeatureEnum.FEAT_UI_BOOKLET_FINISHING, "CurrentValue");
        }

        protected override void OnFeaturePropertyChanged(FeatureEnum eFeature, String property)
        {
            if (property == "CurrentValue")
            {
                // Only page layout or booklet changes recompute visibility, while a CurrentValue
                // change of any feature refreshes the image. Changes to other properties are
                // ignored.
                if (eFeature == FeatureEnum.FEAT_PAGE_LAYOUT || eFeature == FeatureEnum.FEAT_UI_BOOKLET_FINISHING)
                {
                    DataBindingBase selectedBinding = GetBindingForFeature(FeatureEnum.FEAT_PAGE_LAYOUT);
                    if (selectedBinding != null)
                    {
                        OptionFeatureDataBinding optionBinding = selectedBinding as OptionFeatureDataBinding;
                        ValueEnum currentPageLayoutValue = optionBinding.CurrentValue;
                        // For example, a layout of VAL_UNSPECIFIED shows the booklet line and
                        // hides the layout line; any other value does the reverse.
                        bool isLayoutSelected = (currentPageLayoutValue != ValueEnum.VAL_UNSPECIFIED) ? true : false;
                        SetSummaryLineVisibility(FeatureEnum.FEAT_UI_BOOKLET_FINISHING, !isLayoutSelected);
                        SetSummaryLineVisibility(FeatureEnum.FEAT_PAGE_LAYOUT, isLayoutSelected);
                    }
                }
                UpdateSummaryImageBasedOnCurrentValues();
            }
        }

        /// <summary>
        /// Update the summary image. This method is called at binder creation & when any of the features binders related to the set is updated
        /// </summary>
        protected override void UpdateSummaryImageBasedOnCurrentValues()
        {
            // Without a page layout binding, the method returns without setting any image, even
            // when a booklet binding exists.
            DataBindingBase selectedBinding = GetBindingForFeature(FeatureEnum.FEAT_PAGE_LAYOUT);
            if (selectedBinding == null)
            {
                return;
            }
            OptionFeatureDataBinding optionBinding = selectedBinding as OptionFeatureDataBinding;
            ValueEnum currentLayoutValue = optionBinding.CurrentValue;

            ImageData resultImage = null;
            // A set layout value uses its own option image. Otherwise the booklet value's image is
            // used, and resultImage stays null when the booklet binding is missing.
            if (currentLayoutValue != ValueEnum.VAL_UNSPECIFIED)
            {
                resultImage = VMSummaryTileBase.FindOptionImage(currentLayoutValue, this._data.Options);
            }
            else
            {
                selectedBinding = GetBindingForFeature(FeatureEnum.FEAT_UI_BOOKLET_FINISHING);
                if (selectedBinding != null)
                {
                    optionBinding = selectedBinding as OptionFeatureDataBinding;
                    resultImage = VMSummaryTileBase.FindOptionImage(optionBinding.CurrentValue, this._data.Options);
                }
            }

            this.SetSummaryImage(resultImage);
        }
    }
}
