/*
 * Drives a paper summary tile whose visible lines and image depend on whether the input tray is
 * set to automatic. When the current value of the tray, effective media type or media color
 * changes, the tile shows either the tray line alone (an explicit tray) or the media type and
 * color lines (automatic). The summary image follows the same split. An explicit tray uses the
 * tray option's image with no overlay. Automatic uses the media color image, or a stock white
 * paper image when there is no color binding, overlaid with the media type image.
 */
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
	class VMPaperSummaryTile : VMStandardSummaryTile
    {
		public VMPaperSummaryTile(SummaryMoleculeData data, Dictionary<FeatureEnum, DataBindingBase> dataBindings, IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
			: base(data, dataBindings, viewModelServices, presentationProvider)
        {
        }

        public override void BuildUI()
        {
            base.BuildUI();

            // Runs one pass of the visibility logic after the base build, so the summary lines
            // match the current tray before any change event arrives.
            OnFeaturePropertyChanged(FeatureEnum.FEAT_INPUT_TRAY, "CurrentValue");
        }

        protected override void OnFeaturePropertyChanged(FeatureEnum eFeature, string property)
        {
            // Only CurrentValue changes matter here; other property names and other features fall
            // through with no effect.
            if (property == "CurrentValue")
            {
                switch (eFeature)
                {
                    case FeatureEnum.FEAT_INPUT_TRAY:       // Tray
                    case FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE:        // this and color updates happen if the tray changes, but we need the value to be correct
                    case FeatureEnum.FEAT_MEDIA_COLOR:
                        {
                            var trayBinding = GetBindingForFeature(FeatureEnum.FEAT_INPUT_TRAY);

                            if(trayBinding != null)
                            {
                                var o = trayBinding as OptionFeatureDataBinding;

                                ValueEnum val = o.CurrentValue;
                                // hide the extra items and show the tray if the tray is selected, otherwise hide the tray
                                bool trayAuto = (val == ValueEnum.VAL_TRAY_SOURCE_AUTOMATIC);

                                // Assume that Automatic will always be an option for Tray Choice
                                SetSummaryLineVisibility(FeatureEnum.FEAT_INPUT_TRAY, !trayAuto);
                                // Example: a tray of VAL_TRAY_SOURCE_AUTOMATIC gives trayAuto
                                // true, so the tray line is hidden and the media type and color
                                // lines are shown. Any other tray value gives the reverse.
                                SetSummaryLineVisibility(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE, trayAuto);
                                SetSummaryLineVisibility(FeatureEnum.FEAT_MEDIA_COLOR, trayAuto);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the image in one of two ways. An explicit tray yields a single image. Automatic,
        /// or a missing tray binding, yields a color base image plus a media type overlay.
        /// </summary>
        protected override void UpdateSummaryImageBasedOnCurrentValues()
        {

            SummaryItemData data;
            SummaryItemWithOptionsData optionsData;
            OptionFeatureDataBinding optionsBinding;
            
            var trayBinding = GetBindingForFeature(FeatureEnum.FEAT_INPUT_TRAY);

            if(trayBinding != null)
            {
                optionsBinding = trayBinding as OptionFeatureDataBinding;

                ValueEnum val = optionsBinding.CurrentValue;
                // For a specific tray, the image is the tray option that matches the current
                // value. The overlay is cleared so an earlier media type overlay does not stay on
                // top, and the early return skips the color and type steps.
                if (val != ValueEnum.VAL_TRAY_SOURCE_AUTOMATIC)
                {
                    data = _data.SummaryData.GetSummaryItemDataForFeature(FeatureEnum.FEAT_INPUT_TRAY);
                    optionsData = data as SummaryItemWithOptionsData;

                    ImageData imageData = FindOptionImage(val, optionsData.Options);
                    SetSummaryImage(imageData);

                    SetSummaryImageOverlay(null);
                    return;
                }

            }

            // We are here if it is auto
            data = _data.SummaryData.GetSummaryItemDataForFeature(FeatureEnum.FEAT_MEDIA_COLOR);
            optionsData = data as SummaryItemWithOptionsData;

            // With no color binding the base image falls back to the stock white paper file below.
            var colorBinding = GetBindingForFeature(FeatureEnum.FEAT_MEDIA_COLOR);

            if(colorBinding != null)
            {
                optionsBinding = colorBinding as OptionFeatureDataBinding;
                ValueEnum val = optionsBinding.CurrentValue;

                ImageData imageData = FindOptionImage(val, optionsData.Options);
                SetSummaryImage(imageData);
            }
            else
            {
                ImageData stock = new ImageData();
                stock.Source = @"Paper_OtherColor_White.png";
                SetSummaryImage(stock);
            }


            // the media type goes in the overlay
            data = _data.SummaryData.GetSummaryItemDataForFeature(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE);
            optionsData = data as SummaryItemWithOptionsData;

            var typeBinding = GetBindingForFeature(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE);

            // With no media type binding the overlay is left unchanged.
            if(typeBinding != null)
            {
                optionsBinding = typeBinding as OptionFeatureDataBinding;
                ValueEnum val = optionsBinding.CurrentValue;

                ImageData imageData = FindOptionImage(val, optionsData.Options);

                // An unspecified media type picks its overlay file from what the binding supports,
                // checked in this order: USE_READY, then DEVICE_DEFAULT, then whether a media
                // weight option binding exists. Example: a binding that supports DEVICE_DEFAULT
                // but not USE_READY gets the Automatic file. One with neither, but with a weight
                // option binding, gets PrnDef.
                if (val == ValueEnum.VAL_UNSPECIFIED)
                {
					if (optionsBinding.IsValueSupported(ValueEnum.VAL_MEDIA_COLOR_USE_READY))
					{
						imageData.Source = @"Paper_Mimic_Lyr_PrnDef.png";
					}
					else if (optionsBinding.IsValueSupported(ValueEnum.VAL_MEDIA_COLOR_DEVICE_DEFAULT))
					{
						imageData.Source = @"Paper_Mimic_Lyr_Automatic.png";
					}
					else if (GetBindingForFeature(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION) != null)
					{
						imageData.Source = @"Paper_Mimic_Lyr_PrnDef.png";

					}
					else
					{
						imageData.Source = @"Paper_Mimic_Lyr_Automatic.png";
					}
                }
                SetSummaryImageOverlay(imageData);
            }
        }
    }
}
