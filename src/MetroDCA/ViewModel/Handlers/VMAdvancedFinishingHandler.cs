using System;
using System.Linq;

using ObbeNo.DataModelIdsClr;

using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.Common.ViewModel.Handlers;
using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Data;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Handlers
{
    /// <summary> view model handler for advanced finishing </summary>
    class VMAdvancedFinishingHandler : AdvancedFinishingHandlerBase, IImageRequestHandler, IActionTaker, IStringRequestHandler
    {
        /// <summary> The manager controlling the Orientation feature. </summary>
        protected IOptionFeatureManager _orientationFeatureManager;

        /// <summary> The manager controlling the Multi order feature (when multiple finishings are allowed). </summary>
        protected VMMultipleFinishingHandler _multiFinishingHandler;

        /// <summary>
        /// constructor
        /// </summary>
        public VMAdvancedFinishingHandler(IUIServices uiServices)
          : base(uiServices)
        {
        }

        /// <summary>
        /// Gets a corresponding UI Enum value for the specified Fold value.
        /// </summary>
        protected override ValueEnum GetUiFoldingValue(ValueEnum eFoldValue)
        {
            // in advanced, there is only the single Fold; so always returns VAL_UI_FINISHING_FOLD
            return ValueEnum.VAL_UI_FINISHING_FOLD;
        }

        /// <summary>
        /// Called when the source data has been integrated.
        /// </summary>
        /// <param name="sourceDataIntegrator">The object that provided the source data information.</param>
        /// <param name="featureManagerProvider">The source data feature manager provider.</param>
        /// <returns><c>true</c> if the view model has been updated with the source data, <c>false</c> otherwise.</returns>
        public override bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            // Base integration must succeed first. On failure the method returns before any
            // registration, so this handler then receives no image, action or string requests.
            if (!base.IntegrateSourceData(sourceDataIntegrator, featureManagerProvider))
            {
                return false;
            }

            // These registrations happen only after base integration has succeeded, so the handler
            // is never asked for images or actions before its feature managers exist.
            _uiServices.GetImageRequestManager().RegisterImageRequestHandler(ImageRequest.FINISHING_WITH_ORIENTATION, this);
            _uiServices.GetActionCenter().RegisterActionTaker(ActionRequest.PROCESS_FINISHING_SELECTION, this);

            FeatureIdentifierClr featureIdentifier = new FeatureIdentifierClr(FeatureEnum.FEAT_MS_ORIENTATION);
            // The same orientation manager drives the image path choice in GetImageFilename.
            _orientationFeatureManager = _uiServices.GetFeatureManagerProvider().GetOptionFeatureManager(featureIdentifier);

            ObrefenDebug.ToastAssert(null != _orientationFeatureManager && _orientationFeatureManager.IsSupported(), "_orientationFeatureManager is null or not supported");
            // The assert only reports a missing or unsupported orientation feature. Integration
            // still continues, and orientation changes are simply not followed.
            if (null != _orientationFeatureManager && _orientationFeatureManager.IsSupported())
            {
                _orientationFeatureManager.CurrentValueChanged += OrientationValueChanged;
            }

            // The multiple-finishing handler is created only when the UI feature lists
            // VAL_UI_FINISHING_MULTIPLE. Otherwise _multiFinishingHandler stays null.
            if (_uiFeatureManager.GetCapabilities().Contains(ValueEnum.VAL_UI_FINISHING_MULTIPLE))
            {
                _multiFinishingHandler = new VMMultipleFinishingHandler(_uiServices);
                // The nested handler integrates against the same source data and provider this
                // handler was given.
                _multiFinishingHandler.IntegrateSourceData(sourceDataIntegrator, featureManagerProvider);
            }

            _uiServices.GetStringRequestManager().RegisterStringRequestHandler(StringRequest.FINISHING, this);
            return true;
        }

        /// <summary>
        /// Gets the unspecified value associated with the given feature.<br/>
        /// Needed since clearing all finishing features actually means setting them to "none" (which is different for booklet finishing).
        /// </summary>
        /// <param name="featureManager">the feature manager</param>
        /// <returns>the value</returns>
        protected override ValueEnum GetUnspecifiedValueForFeature(IOptionFeatureManager featureManager)
        {
            // This is a reference comparison, so only the exact booklet manager instance gets
            // VAL_FINISHING_BOOKLET_NONE. Every other manager is cleared to VAL_UNSPECIFIED.
            if (featureManager == _bookletFinishingFeatureManager)
            {
                return ValueEnum.VAL_FINISHING_BOOKLET_NONE;
            }
            return ValueEnum.VAL_UNSPECIFIED;
        }

        /// <summary>
        /// Take an action.
        /// </summary>
        /// <returns><c>true</c> if the action is processed; <c>false</c> otherwise</returns>
        public bool TakeAction(ActionData actionData)
        {
            // Requests other than PROCESS_FINISHING_SELECTION are ignored, but the method still
            // reports them as processed.
            if (actionData.Request == ActionRequest.PROCESS_FINISHING_SELECTION)
            {
                // The parameter's string form must match a feature name exactly. Each case keeps
                // the named feature and clears all other finishing features, so only one finishing
                // choice stays set. An unknown name only asserts and clears nothing.
                switch (actionData.Param.ToString())
                {
                    case "FEAT_FINISHING_1_STAPLE": ClearAllFinishingFeaturesExceptFor(_1StapleFeatureManager); break;
                    case "FEAT_FINISHING_2_STAPLES": ClearAllFinishingFeaturesExceptFor(_2StapleFeatureManager); break;
                    case "FEAT_FINISHING_4_STAPLES": ClearAllFinishingFeaturesExceptFor(_4StapleFeatureManager); break;
                    case "FEAT_FINISHING_CENTER_STAPLE": ClearAllFinishingFeaturesExceptFor(_centerStapleFeatureManager); break;
                    case "FEAT_FINISHING_FOLD": ClearAllFinishingFeaturesExceptFor(_foldFeatureManager); break;
                    case "FEAT_FINISHING_2_HOLE_PUNCH": ClearAllFinishingFeaturesExceptFor(_2PunchFeatureManager); break;
                    case "FEAT_FINISHING_3_HOLE_PUNCH": ClearAllFinishingFeaturesExceptFor(_3PunchFeatureManager); break;
                    case "FEAT_FINISHING_4_HOLE_PUNCH": ClearAllFinishingFeaturesExceptFor(_4PunchFeatureManager); break;
                    case "FEAT_FINISHING_COIL_PUNCH": ClearAllFinishingFeaturesExceptFor(_coilPunchFeatureManager); break;
                    default:
                        ObrefenDebug.ToastAssert(false, "Unexpected feature param on action PROCESS_FINISHING_SELECTION: " + actionData.Param);
                        break;
                }
            }

            return true;
        }

        #region IImageRequestHandler

        /// <summary>
        /// Gets the image(file) path for the request with the specified image data.
        /// </summary>
        /// <param name="imageRequestManager">The request manager.</param>
        /// <param name="imageData">The image data.</param>
        /// <param name="value">Value for which the correct image is needed.</param>
        /// <returns>The image filename or <c>null</c> if no image file can be found from the image data.</returns>
        public string GetImageFilename(ImageRequestManager imageRequestManager, ImageData imageData, ValueEnum value)
        {
            ObrefenDebug.ToastAssert(imageData.Request == ImageRequest.FINISHING_WITH_ORIENTATION, "imageData.Request was not FINISHING_WITH_ORIENTATION");

            // Only landscape swaps the image. Portrait and any other orientation return the source
            // path unchanged.
            if (null != _orientationFeatureManager && _orientationFeatureManager.GetCurrentValue() == ValueEnum.VAL_MS_ORIENTATION_LANDSCAPE)
            {
                // manipulate the path to be the "Landscape" version
                string imagePath = imageData.Source;
                // Replace is case-sensitive and swaps every occurrence. For example,
                // "Finishing_Portrait_Staple.png" becomes "Finishing_Landscape_Staple.png". A path
                // without "Portrait" comes back unchanged.
                return imagePath.Replace("Portrait", "Landscape");
            }

            return imageData.Source;
        }

        /// <summary>
        /// Called when the orientation value has changed so the finishing image can be updated.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OrientationValueChanged(object sender, EventArgs e)
        {
            // notify listeners that the underlying image has changed
            _uiServices.GetImageRequestManager().NotifyListeners(ImageRequest.FINISHING_WITH_ORIENTATION);
        }

        #endregion IImageRequestHandler

        #region IStringRequestHandler

        /// <summary>
        /// Updates the display string for the request, with the specified string data, feature and value.
        /// </summary>
        /// <param name="stringRequestManager">The request manager.</param>
        /// <param name="stringData">The string data.</param>
        /// <param name="feature">The feature containing the value.</param>
        /// <param name="value">The value the string is for.</param>
        /// <param name="context">The context the display string is for.</param>
        /// <returns><c>true</c> if the source is updated, <c>false</c> otherwise.</returns>
        public bool UpdateDisplayString(StringRequestManager stringRequestManager, StringData stringData, FeatureIdentifierClr feature, ValueEnum value, DisplayContext context)
        {
            ObrefenDebug.ToastAssert(stringData.Request == StringRequest.FINISHING, "stringData.Request was not FINISHING");

            // the context-aware versions are based on the Foldings strings
            if (stringData.Request == StringRequest.FINISHING)
            {
                // A PI/PO pair collapses to one generic label when either value of the pair is
                // unsupported, or always in summary context. For example, with only C_FOLD_PI
                // supported, both C values show IDS_C_TRI_FOLD. Otherwise execution breaks out and
                // the base string is used.
                switch (value)
                {
                    // *Pi versions are displayed if that folding's feature is only exposing that *Pi value
                    case ValueEnum.VAL_FINISHING_C_FOLD_PI: // intentional fall-thru
                    case ValueEnum.VAL_FINISHING_C_FOLD_PO:
                        if (!_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_C_FOLD_PI) ||
                            !_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_C_FOLD_PO) ||
                            context == DisplayContext.SUMMARY)
                        {
                            stringData.SetDisplayString(stringRequestManager.LoadString("IDS_C_TRI_FOLD", true));
                            return true;
                        }
                        break;

                    case ValueEnum.VAL_FINISHING_Z_FOLD_PI: // intentional fall-thru
                    case ValueEnum.VAL_FINISHING_Z_FOLD_PO:
                        if (!_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_Z_FOLD_PI) ||
                            !_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_Z_FOLD_PO) ||
                            context == DisplayContext.SUMMARY)
                        {
                            stringData.SetDisplayString(stringRequestManager.LoadString("IDS_Z_TRI_FOLD", true));
                            return true;
                        }
                        break;

                    case ValueEnum.VAL_FINISHING_BI_FOLD_PI: // intentional fall-thru
                    case ValueEnum.VAL_FINISHING_BI_FOLD_PO:
                        if (!_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_BI_FOLD_PI) ||
                            !_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_BI_FOLD_PO) ||
                            context == DisplayContext.SUMMARY)
                        {
                            stringData.SetDisplayString(stringRequestManager.LoadString("IDS_BI_FOLD", true));
                            return true;
                        }
                        break;

                    case ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PO: // intentional fall-thru
                    case ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PI:
                        if (!_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PI) ||
                            !_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PO) ||
                            context == DisplayContext.SUMMARY)
                        {
                            stringData.SetDisplayString(stringRequestManager.LoadString("IDS_BI_FOLD_MULTIPLE_SHEETS", true));
                            return true;
                        }
                        break;

                    // The four half-sheet Z folds share one label only in summary context. Support
                    // is not checked here, and outside summary the base string is used.
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB: // intentional fall-thru
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_TB:
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_BB:
                        if (context == DisplayContext.SUMMARY)
                        {
                            stringData.SetDisplayString(stringRequestManager.LoadString("IDS_Z_FOLD_HALF", true));
                            return true;
                        }
                        break;
                }

                // Every value not handled above, and any case that broke out of the switch, shows
                // its own base string.
                stringData.SetDisplayString(stringRequestManager.LoadString(stringData.BaseString, true));
                return true;
            }

            // Returning false tells the caller the display string was not updated.
            return false;
        }

        #endregion IStringRequestHandler

    }
}
