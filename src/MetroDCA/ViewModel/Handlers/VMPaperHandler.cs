/*
 * Lets the paper view react to media. During source-data integration it registers itself for
 * unspecified-media-type image requests and for the select-loaded-stock action, then records
 * whether the media weight option is supported. That flag later decides which paper mimic file
 * name is returned. The stock action copies a loaded stock's size, type and optional colour into
 * the current values of the matching option features.
 */
using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers
{
    public class VMPaperHandler : Obrefen.Printers.Extensions.Common.Interfaces.IUIHandler, IDisposable, Obrefen.Printers.Extensions.Common.ViewModel.Interfaces.IImageRequestHandler, Obrefen.Printers.Extensions.Common.Interfaces.IActionTaker
    {
        protected Obrefen.Printers.Extensions.Common.Interfaces.IUIServices _uiServices;
        /// <summary>
        /// Only IntegrateSourceData sets this, so GetImageFilename returns the automatic image
        /// until that method has run.
        /// </summary>
        protected bool _isProductionMedia = false;

        public VMPaperHandler(Obrefen.Printers.Extensions.Common.Interfaces.IUIServices uiServices)
        {
            _uiServices = uiServices;
        }
        #region IUIHandler
        /// <summary>
        /// Registration happens on every call. The flag is only ever set to true here, never back
        /// to false, and the method returns true in every case.
        /// </summary>
        public virtual bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            ImageRequestManager imageRequestManager = _uiServices.GetImageRequestManager();
            imageRequestManager.RegisterImageRequestHandler(ImageRequest.UNSPECIFIED_MEDIA_TYPE, this);

            ActionCenter actionCenter = _uiServices.GetActionCenter();
            actionCenter.RegisterActionTaker(ActionRequest.SELECT_LOADED_STOCK, this);

            // Check if this is a Production Media
            FeatureIdentifierClr fIdClr = new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_WEIGHT_OPTION);
            IOptionFeatureManager optionFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(fIdClr);
            if ((optionFeatureManager != null) && (optionFeatureManager.IsSupported()))
            {
                _isProductionMedia = true;
            }

            return true;
        }

        #endregion

        #region IActionTaker
        /// <summary>
        /// Any other request is ignored but still returns true. For SELECT_LOADED_STOCK the
        /// parameter is taken with as, so it must be LoadedStockData. Size and type are always
        /// written, and colour only when present, cast to ValueEnum.
        /// </summary>
        public bool TakeAction(ActionData actionData)
        {
            if (actionData.Request == ActionRequest.SELECT_LOADED_STOCK)
            {
                LoadedStockData stockData = actionData.Param as LoadedStockData;

                FeatureIdentifierClr fIdClr = new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_SIZE_OPTION);
                IOptionFeatureManager optionFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(fIdClr);
                optionFeatureManager.SetCurrentValue(stockData.Size);

                FeatureIdentifierClr fIdClr2 = new FeatureIdentifierClr(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE);
                IOptionFeatureManager optionFeatureManager2 = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(fIdClr2);
                optionFeatureManager2.SetCurrentValue(stockData.Type);

                if (stockData.Color != null)
                {
                    FeatureIdentifierClr fIdClr3 = new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_COLOR);
                    IOptionFeatureManager optionFeatureManager3 = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(fIdClr3);
                    optionFeatureManager3.SetCurrentValue((ValueEnum)stockData.Color);
                }

            }
            return true;
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {

        }
        #endregion

        #region IImageRequestHandler

        public string GetImageFilename(ImageRequestManager imageRequestManager, ImageData imageData)
        {
            throw new NotSupportedException();
        }

        public string GetImageFilename(ImageRequestManager imageRequestManager, ImageData imageData, ValueEnum value)
        {
            // The value argument plays no part in the result, which depends only on the
            // production-media flag.
            Obrefen.Printers.Extensions.Common.Utility.ObrefenDebug.ToastAssert(imageData.Request == ImageRequest.UNSPECIFIED_MEDIA_TYPE, "VMPaperHandler::GetImageFileName - imageData.Request was not UNSPECIFIED_MEDIA_TYPE");

            if (_isProductionMedia)
            {
                return "Paper_Mimic_Lyr_PrnDef.png";
            }
            else
            {
                return "Paper_Mimic_Lyr_Automatic.png";
            }
        }

      #endregion

    }
}
