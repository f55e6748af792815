using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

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
    /// <summary> view model handler for basic finishing </summary>
    class VMBasicFinishingHandler : BasicFinishingHandlerBase, IActionTaker, IStringRequestHandler
    {

        /// <summary>
        /// cosntructor
        /// </summary>
        public VMBasicFinishingHandler(IUIServices uiServices)
          : base(uiServices)
        {
            // since we don't manage booklet finishing, we don't need to listen for its change and trigger off of it
            _manageBookletFinishing = false;
        }

        /// <summary>
        /// Called when the source data has been integrated.
        /// </summary>
        /// <param name="sourceDataIntegrator">The object that provided the source data information.</param>
        /// <param name="featureManagerProvider">The source data feature manager provider.</param>
        /// <returns><c>True</c> if the view model has been updated with the source data, <c>False</c> otherwise.</returns>
        public override bool IntegrateSourceData(ISourceDataIntegrator sourceDataIntegrator, IFeatureManagerProvider featureManagerProvider)
        {
            // Unlike the advanced handler, registration happens before base integration. The
            // registrations therefore remain in place even when the base returns false.
            _uiServices.GetActionCenter().RegisterActionTaker(ActionRequest.PROCESS_FINISHING_SELECTION, this);
            _uiServices.GetStringRequestManager().RegisterStringRequestHandler(StringRequest.FINISHING, this);

            return base.IntegrateSourceData(sourceDataIntegrator, featureManagerProvider);
        }

        /// <summary>
        /// Gets a corresponding UI Enum value for the specified Fold value.
        /// </summary>
        protected override ValueEnum GetUiFoldingValue(ValueEnum eFoldValue)
        {
            // Only C_FOLD_PI and BI_FOLD_MULTI_PO have their own UI value. Every other fold value,
            // including the PO variants and the half-sheet folds, maps to VAL_UI_FINISHING_Z_FOLD.
            // For example, C_FOLD_PO gives Z_FOLD.
            if (eFoldValue == ValueEnum.VAL_FINISHING_C_FOLD_PI)
            {
                return ValueEnum.VAL_UI_FINISHING_C_FOLD;
            }
            if (eFoldValue == ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PO)
            {
                return ValueEnum.VAL_UI_FINISHING_BI_FOLD;
            }
            return ValueEnum.VAL_UI_FINISHING_Z_FOLD;
        }

        /// <summary>
        /// Gets the supported basic folding values given the underling "core" basic folding features.
        /// </summary>
        /// <value>list of UI Foldings added</value>
        protected override void AddSupportedBasicFoldingValues(List<ValueEnum> values)
        {
            // Each fold family is recognised by one representative capability, so a family appears
            // only when that exact value is supported. Entries follow the order of the capability
            // list.
            List<ValueEnum> capabilities = _foldFeatureManager.GetCapabilities();
            foreach (ValueEnum value in capabilities)
            {
                if (value == ValueEnum.VAL_FINISHING_C_FOLD_PI)
                {
                    values.Add(ValueEnum.VAL_UI_FINISHING_C_FOLD);
                }
                else if (value == ValueEnum.VAL_FINISHING_Z_FOLD_PI)
                {
                    values.Add(ValueEnum.VAL_UI_FINISHING_Z_FOLD);
                }
                else if (value == ValueEnum.VAL_FINISHING_BI_FOLD_MULTI_PO)
                {
                    values.Add(ValueEnum.VAL_UI_FINISHING_BI_FOLD);
                }
            }

            // The generic fold entry is appended last, after any family entries.
            values.Add(ValueEnum.VAL_UI_FINISHING_FOLD);    // always supported
        }

        /// <summary>
        /// Called when a core feature's current value has changed.
        /// </summary>
        protected override void CoreFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            // A sender that is not an option feature manager skips the fold check, but the UI
            // feature is still updated below.
            IOptionFeatureManager optionFeatureManager = sender as IOptionFeatureManager;
            if (optionFeatureManager != null)
            {
                FeatureEnum featureEnumType = optionFeatureManager.GetFeature().GetLeafFeatureEnum();

                // Only setting a real punch or staple value affects folding. Clearing punch or
                // staple to unspecified leaves the fold untouched.
                if (optionFeatureManager.GetCurrentValue() != ValueEnum.VAL_UNSPECIFIED)
                {
                    if (featureEnumType == FeatureEnum.FEAT_FINISHING_HOLE_PUNCH ||
                        featureEnumType == FeatureEnum.FEAT_FINISHING_STAPLE)
                    {
                        // When the orientation is flipped, re-evaluate the GUI selection based on current
                        // selection. Certain fold type doesn't support punch or staple, so need to turn off
                        // the fold type selection after orientation change in this scenario.
                        if (_foldFeatureManager != null)
                        {

                            ValueEnum foldValue = _foldFeatureManager.GetCurrentValue();
                            // No fold and the half-sheet LB/RB Z folds are kept alongside punch or
                            // staple. Every other fold value is cleared.
                            switch (foldValue)
                            {
                                case ValueEnum.VAL_UNSPECIFIED:
                                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB:
                                case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                                    break;

                                default:
                                    _foldFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                                    break;
                            }
                        }

                    }
                }
            }

            // This runs on every core change, including cleared values and unrecognised senders,
            // so the UI feature follows the core features.
            UpdateUiFeatureInDataModel();
        }


        /// <summary>
        /// Called when the UI feature's current value has changed.
        /// </summary>
        protected override void UIFeature_CurrentValueChanged(object sender, EventArgs e)
        {
            // The value is read before the base handler runs, so it can be compared with what the
            // core features map to afterwards.
            ValueEnum currentValue = _uiFeatureManager.GetCurrentValue();

            base.UIFeature_CurrentValueChanged(sender, e);

            // If the core features now map to a different UI value than the one selected, the UI
            // feature is rewritten to match the core state.
            if (GetUiFeatureValueFromCoreFeatures() != currentValue)
            {
                UpdateUiFeatureInDataModel();
            }

        }

        #region IStringRequestHandler

        /// <summary>
        /// Updates the display string for the request, with the specified string data, feature and value.
        /// </summary>
        /// <param name="stringRequestManager">The request manager.</param>
        /// <param name="stringData">The string data.</param>
        /// <param name="feature">The feature containing the value.</param>
        /// <param name="value">The value the string is for.</param>
        /// <param name="context">The context the display string is for.</param>
        /// <returns><c>True</c> if the source is updated, <c>False</c> otherwise.</returns>
        public bool UpdateDisplayString(StringRequestManager stringRequestManager, StringData stringData, FeatureIdentifierClr feature, ValueEnum value, DisplayContext context)
        {
            ObrefenDebug.ToastAssert(stringData.Request == StringRequest.FINISHING, "stringData.Request was not FINISHING");

            // the context-aware versions are based on the foldings strings
            if (stringData.Request == StringRequest.FINISHING)
            {
                // The labels follow the same rules as the advanced handler. Here, though, the
                // half-sheet LB/RB pair also checks support, and the TB/BB half-sheet values are
                // not matched, so they get their base string.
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

                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB: // intentional fall-thru
                    case ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB:
                        if (!_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_LB) ||
                            !_foldFeatureManager.IsValueSupported(ValueEnum.VAL_FINISHING_Z_FOLD_HALFSHEET_RB) ||
                            context == DisplayContext.SUMMARY)
                        {
                            stringData.SetDisplayString(stringRequestManager.LoadString("IDS_Z_FOLD_HALF", true));
                            return true;
                        }
                        break;
                }

                stringData.SetDisplayString(stringRequestManager.LoadString(stringData.BaseString, true));
                return true;
            }

            return false;
        }

        #endregion IStringRequestHandler

        /// <summary>
        /// Take an action.
        /// </summary>
        /// <returns><c>True</c> if the action is processed; <c>False</c> otherwise</returns>
        public bool TakeAction(ActionData actionData)
        {
            if (actionData.Request == ActionRequest.PROCESS_FINISHING_SELECTION)
            {
                // Update the finishing setting by different finishing type

                if (actionData.Param.ToString() == "FEAT_FINISHING_FOLD")
                {
                    // Fold selected - clear out staple, punch, and coil punch selections
                    if (null != _stapleFeatureManager)
                    {
                        // The null checks are needed because a printer may lack staple, punch or
                        // coil punch. A missing manager is skipped rather than cleared.
                        _stapleFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (null != _punchFeatureManager)
                    {
                        _punchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                    if (null != _coilPunchFeatureManager)
                    {
                        _coilPunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else if (actionData.Param.ToString() == "FEAT_FINISHING_Z_FOLD")
                {
                    // Z Fold selected - clear out coild punch selection
                    if (null != _coilPunchFeatureManager)
                    {
                        // Z fold clears only coil punch. Staple and punch selections are kept.
                        _coilPunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
                else if (actionData.Param.ToString() == "VAL_UI_FINISHING_NONE")
                {
                    // None selected - clear out coil punch selection
                    if (null != _coilPunchFeatureManager)
                    {
                        // Selecting none clears only coil punch here. Any parameter not matched
                        // above clears nothing.
                        _coilPunchFeatureManager.SetCurrentValue(ValueEnum.VAL_UNSPECIFIED);
                    }
                }
            }
            else
            {
                // An unexpected request only asserts, and the method still returns true.
                ObrefenDebug.ToastAssert(false, "Unexpected ActionRequest: " + actionData.Request);
            }

            return true;
        }
    }
}
