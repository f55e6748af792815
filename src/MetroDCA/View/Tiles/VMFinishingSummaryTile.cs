/*
 * Controls which finishing summary lines are visible and which image the finishing summary tile
 * shows, both driven by the basic finishing value. When the basic finishing line is created, the
 * tile subscribes to that binding, so each change runs the base handling and then recomputes line
 * visibility. Initialization also sets visibility once, after the base setup. For a single
 * finishing, the image is the fold option's image or, failing that, the basic option's image. For
 * multiple finishing, a composite picture is chosen from the staple, hole punch and fold values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
    class VMFinishingSummaryTile : VMStandardSummaryTile
    {
        public VMFinishingSummaryTile(SummaryMoleculeData data, Dictionary<FeatureEnum, DataBindingBase> dataBindings, IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
       : base(data, dataBindings, viewModelServices, presentationProvider)
        {
        }

        protected override void InitializeSummary()
        {
            // Line visibility is applied only after the base initialization has run.
            base.InitializeSummary();
            this.UpdateSummaryLines();
        }

        /// <summary>
        /// This method is used to create summary items.
        /// </summary>
        /// <param name="index">Index can be used for adding the new created line to the collection</param>
        /// <param name="data">It contains feature information</param>
        /// <returns>Returns true if the summary items has been created</returns>
        protected override bool CreateSummaryLineItem(int index, SummaryItemData data)
        {
            // Only the basic finishing line adds this extra subscription, so later changes to it
            // update line visibility. Every feature, this one included, is then created by the
            // base.
            if (data.Feature.GetLeafFeatureEnum() == FeatureEnum.FEAT_UI_BASIC_FINISHING)
            {
                DataBindingBase selectedBinding = GetBindingForFeature(FeatureEnum.FEAT_UI_BASIC_FINISHING);
                if (selectedBinding != null)
                {
                    selectedBinding.PropertyChanged += this.Feature_PropertyChanged;
                }
            }
            return base.CreateSummaryLineItem(index, data);
        }

        protected override void Feature_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Base handling runs first, then visibility is recomputed from the current basic
            // finishing value.
            base.Feature_PropertyChanged(sender, e);
            UpdateSummaryLines();
        }

        /// <summary>
        /// Update the summary image. This method is called at binder creation & when any of the features binders related to the set is updated
        /// </summary>
        protected override void UpdateSummaryImageBasedOnCurrentValues()
        {
            DataBindingBase selectedBinding = this.GetBindingForFeature(FeatureEnum.FEAT_UI_BASIC_FINISHING);

            if (selectedBinding == null)
            {
                return;
            }

            OptionFeatureDataBinding optionBinding = selectedBinding as OptionFeatureDataBinding;
            ValueEnum currentBasicFinValue = optionBinding.CurrentValue;

            ImageData resultImage = null;
            // Single-finishing path: a set fold value with a matching option image wins. Otherwise
            // the basic finishing value's image is used. FindOptionImage searches _data.Options,
            // and its result may still be null when handed to SetSummaryImage.
            if (currentBasicFinValue != ValueEnum.VAL_UI_FINISHING_MULTIPLE)
            {
                selectedBinding = GetBindingForFeature(FeatureEnum.FEAT_FINISHING_FOLD);
                if (selectedBinding != null)
                {
                    optionBinding = selectedBinding as OptionFeatureDataBinding;
                    ValueEnum currentFoldValue = optionBinding.CurrentValue;
                    if (currentFoldValue != ValueEnum.VAL_UNSPECIFIED)
                        resultImage = VMSummaryTileBase.FindOptionImage(currentFoldValue, this._data.Options);
                }

                if (resultImage == null)
                {
                    resultImage = VMSummaryTileBase.FindOptionImage(currentBasicFinValue, this._data.Options);
                }
            }
            else
            {

                // Each sub-feature defaults to VAL_UNSPECIFIED when its binding is missing, so a
                // missing feature counts as not selected.
                ValueEnum currentStapleValue = ValueEnum.VAL_UNSPECIFIED;
                selectedBinding = GetBindingForFeature(FeatureEnum.FEAT_FINISHING_STAPLE);
                if (selectedBinding != null)
                {
                    optionBinding = selectedBinding as OptionFeatureDataBinding;
                    currentStapleValue = optionBinding.CurrentValue;
                }

                ValueEnum currentHolePunchValue = ValueEnum.VAL_UNSPECIFIED;
                selectedBinding = GetBindingForFeature(FeatureEnum.FEAT_FINISHING_HOLE_PUNCH);
                if (selectedBinding != null)
                {
                    optionBinding = selectedBinding as OptionFeatureDataBinding;
                    currentHolePunchValue = optionBinding.CurrentValue;
                }
                ValueEnum currentFoldValue = ValueEnum.VAL_UNSPECIFIED;
                selectedBinding = GetBindingForFeature(FeatureEnum.FEAT_FINISHING_FOLD);
                if (selectedBinding != null)
                {
                    optionBinding = selectedBinding as OptionFeatureDataBinding;
                    currentFoldValue = optionBinding.CurrentValue;
                }

                resultImage = new ImageData();
                resultImage.Source = null;
                // Only combinations of at least two features have a composite: staple+punch+fold,
                // staple+punch, staple+fold and punch+fold. For example, staple alone or nothing
                // set leaves Source null, and the check below falls back to the basic finishing
                // image.
                if (currentStapleValue != ValueEnum.VAL_UNSPECIFIED)
                {
                    if (currentHolePunchValue != ValueEnum.VAL_UNSPECIFIED)
                    {
                        if (currentFoldValue != ValueEnum.VAL_UNSPECIFIED)
                        {
                            resultImage.Source = "Finishing_MultiFin_StHpFld.png";
                        }
                        else
                        {
                            resultImage.Source = "Finishing_MultiFin_StHp.png";
                        }
                    }
                    else if (currentFoldValue != ValueEnum.VAL_UNSPECIFIED)
                    {
                        resultImage.Source = "Finishing_MultiFin_StFld.png";
                    }
                }
                else if (currentHolePunchValue != ValueEnum.VAL_UNSPECIFIED && currentFoldValue != ValueEnum.VAL_UNSPECIFIED )
                {
                    resultImage.Source = "Finishing_MultiFin_HpFld.png";
                }
                // With no composite picture, the picture of the basic finishing option is shown.
                if (resultImage.Source == null)
                {
                    // Show default image
                    resultImage = VMSummaryTileBase.FindOptionImage(currentBasicFinValue, this._data.Options);
                }
            }
            this.SetSummaryImage(resultImage);
        }

        private void UpdateSummaryLines()
        {
            DataBindingBase selectedBinding = this.GetBindingForFeature(FeatureEnum.FEAT_UI_BASIC_FINISHING);
            if (selectedBinding == null)
            {
                return;
            }
            OptionFeatureDataBinding optionBinding = selectedBinding as OptionFeatureDataBinding;

            // Coil punch shows only the coil punch line, and multiple finishing shows only the
            // basic finishing line. Any other value shows the staple, hole punch and fold lines
            // and hides the basic and coil punch lines.
            bool isCoilPunchFinishing = (optionBinding.CurrentValue == ValueEnum.VAL_UI_FINISHING_COIL_PUNCH);
            bool isMultiFinishing = (optionBinding.CurrentValue == ValueEnum.VAL_UI_FINISHING_MULTIPLE);

            SetSummaryLineVisibility(FeatureEnum.FEAT_UI_BASIC_FINISHING, isMultiFinishing);
            SetSummaryLineVisibility(FeatureEnum.FEAT_FINISHING_STAPLE, !isCoilPunchFinishing && !isMultiFinishing);
            SetSummaryLineVisibility(FeatureEnum.FEAT_FINISHING_HOLE_PUNCH, !isCoilPunchFinishing && !isMultiFinishing);
            SetSummaryLineVisibility(FeatureEnum.FEAT_FINISHING_FOLD, !isCoilPunchFinishing && !isMultiFinishing);
            SetSummaryLineVisibility(FeatureEnum.FEAT_FINISHING_COIL_PUNCH, isCoilPunchFinishing && !isMultiFinishing);
        }
    }
}
