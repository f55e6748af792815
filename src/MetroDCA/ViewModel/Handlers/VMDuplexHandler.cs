using System;
using System.Linq;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers
{
    /// <summary>
    /// The handler for duplex printing.
    /// </summary>
    public class VMDuplexHandler : IUIHandler, IDisposable, IImageRequestHandler
    {
        #region Fields
        /// <summary>The object used to call back into the UI layer when necessary.</summary>
        protected IUIServices _uiServices;
        /// <summary>
        /// The orientation feature manager object.
        /// </summary>
        protected IOptionFeatureManager _orientationFeatureManager;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// The class constructor that takes in a UI services object.
        /// </summary>
        /// <param name="uiServices">The UI services object</param>
        public VMDuplexHandler(IUIServices uiServices)
        {
            // Nothing else is looked up here. The orientation manager is fetched in
            // IntegrateSourceData.
            _uiServices = uiServices;
        }
        #endregion Constructor

        #region Event handling
        /// <summary>
        /// Called when the orientation value has changed so the 2-sided image can be updated.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OrientationValueChanged(object sender, EventArgs e)
        {
            // notify listeners that the underlying image has changed
            _uiServices.GetImageRequestManager().NotifyListeners(ImageRequest.TWO_SIDED_WITH_ORIENTATION);
        }
        #endregion Event handling

        #region IUIHandler Members
        /// <summary>
        /// Called when the source data has been integrated.
        /// </summary>
        /// <param name="sourceDataIntegrator">The object that provided the source data information.</param>
        /// <param name="featureManagerProvider">The source data feature manager provider.</param>
        /// <returns><c>true</c> if the UI handler has been updated with the source data, <c>false</c> otherwise.</returns>
        public virtual bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            // get the orientation feature manager so that we can be notified of changes
            FeatureIdentifierClr featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_MS_ORIENTATION);
            // The 2-sided image choice depends on this orientation manager.
            _orientationFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);
            ObrefenDebug.ToastAssert(null != _orientationFeatureManager && _orientationFeatureManager.IsSupported(), "_orientationFeatureManager is null or not supported");
            // The assert only reports. An unsupported orientation means no subscription, so the
            // 2-sided image does not refresh when orientation changes.
            if (null != _orientationFeatureManager && _orientationFeatureManager.IsSupported())
            {
                _orientationFeatureManager.CurrentValueChanged += OrientationValueChanged;
            }

            // register to handle image requests for two-sided printing
            _uiServices.GetImageRequestManager().RegisterImageRequestHandler(ImageRequest.TWO_SIDED_WITH_ORIENTATION, this);
            // Integration always reports success, even when orientation is missing or unsupported.
            return true;
        }
        #endregion IUIHandler Members

        #region IDisposable members

        /// <summary>
        /// Disposes of resources used.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion IDisposable members

        #region IImageRequestHandler members

        /// <summary>
        /// Gets the image(file) path for the request with the specified image data.
        /// </summary>
        /// <param name="imageRequestManager">The request manager.</param>
        /// <param name="imageData">The image data.</param>
        /// <param name="value">Value for which the correct image is needed.</param>
        /// <returns>The image filename or <c>null</c> if no image file can be found from the image data.</returns>
        public string GetImageFilename(ImageRequestManager imageRequestManager, ImageData imageData, ValueEnum value)
        {
            ObrefenDebug.ToastAssert(imageData.Request == ImageRequest.TWO_SIDED_WITH_ORIENTATION, "VMDuplexHandler::GetImageFileName - imageData.Request was not TWO_SIDED_WITH_ORIENTATION");
            // Any orientation other than landscape selects the portrait images.
            bool isLandscape = (null != _orientationFeatureManager && _orientationFeatureManager.GetCurrentValue() == ValueEnum.VAL_MS_ORIENTATION_LANDSCAPE);
            // The file name combines orientation and sides value. For example, landscape with
            // long-edge flip gives "2SidedPrinting_Landscape_2Sided_LongEdge.png".
            switch (value)
            {
                case ValueEnum.VAL_SIDES_ONE_SIDED:
                    return isLandscape ? "2SidedPrinting_Landscape_1Sided.png" : "2SidedPrinting_Portrait_1Sided.png";

                case ValueEnum.VAL_SIDES_TWO_SIDED_FLIP_LONG_EDGE:
                    return isLandscape ? "2SidedPrinting_Landscape_2Sided_LongEdge.png" : "2SidedPrinting_Portrait_2Sided_LongEdge.png";

                case ValueEnum.VAL_SIDES_TWO_SIDED_FLIP_SHORT_EDGE:
                    return isLandscape ? "2SidedPrinting_Landscape_2Sided_ShortEdge.png" : "2SidedPrinting_Portrait_2Sided_ShortEdge.png";
            }
            // Any other sides value asserts and returns null, which the method's contract defines
            // as no image found.
            ObrefenDebug.ToastAssert(false, "Unexpected value associsated with ImageRequest.TWO_SIDED_WITH_ORIENTATION: " + value.ToString());
            return null;
        }

        #endregion IImageRequestHandler members
    }
}
