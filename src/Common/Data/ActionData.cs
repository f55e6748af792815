/*
 * Holds one UI action read from an XML element: which request it makes, where its parameter goes,
 * and flags for visibility, execution before UI initialization and context-keyed routing in
 * ActionCenter. The constructor sets defaults, and InitializeFromXml then overwrites only the
 * attributes that are present. It resolves the id before the param because SetParameter chooses
 * its target field from Request.
 */
using System;
using System.Xml.Linq;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class ActionData
    {
        public ActionData()
        {
            this.Request = ActionRequest.NONE;
            this.CanExecuteBeforeUiInitialization = false;
            this.MakeActionVisibleToUser = true;
            this.AdjustRequestWithSpecialPagesContext = false;
        }
        /// <summary>
        /// An absent attribute keeps its current value, so a bare element yields a visible NONE
        /// action. For id="action-dialog" param="Print", Request becomes OPEN_DIALOG first and
        /// SetParameter then stores "Print" in Dialog; with no id, the same value lands in Param.
        /// </summary>
        public void InitializeFromXml(XElement actionElement)
        {
            XAttribute idAttribute = actionElement.Attribute("id");
            if (idAttribute != null)
            {
                this.Request = GetRequestFromString(idAttribute.Value);
            }

            XAttribute paramAttribute = actionElement.Attribute("param");
            if (paramAttribute != null)
            {
                this.SetParameter(paramAttribute.Value);
            }

            XAttribute hideAttribute = actionElement.Attribute("hide-action-in-ui");
            if (hideAttribute != null)
            {
                // Only the exact lowercase "true" hides the action; "True" or "1" leaves it
                // visible.
                this.MakeActionVisibleToUser = hideAttribute.Value != "true";
            }

            XAttribute adjustRequestWithSpecialPackgesContext = actionElement.Attribute("adjust-request-with-special-pages-context");
            if (adjustRequestWithSpecialPackgesContext != null)
            {
                this.AdjustRequestWithSpecialPagesContext = adjustRequestWithSpecialPackgesContext.Value == "true";
            }
        }

        /// <summary>
        /// Matching is case-sensitive, and any unknown or empty id maps to NONE instead of
        /// throwing.
        /// </summary>
        private static ActionRequest GetRequestFromString(string id)
        {
            switch (id)
            {
                case "action-dialog":
                    return ActionRequest.OPEN_DIALOG;

                case "action-conditional-dialog":
                    return ActionRequest.OPEN_CONDITIONAL_DIALOG;

                case "action-extend-presentation":
                    return ActionRequest.EXTEND_PRESENTATION;

                case "action-extend-presentation-conditional":
                    return ActionRequest.EXTEND_PRESENTATION_CONDITIONAL;

                case "action-calculate-dialog":
                    return ActionRequest.CALCULATE_AND_OPEN_DIALOG;

                case "action-tab-selected-printing-opt":
                    return ActionRequest.NOTIFY_TAB_CHANGE_PRINTING_OPT;

                case "action-tab-selected-doc-opt":
                    return ActionRequest.NOTIFY_TAB_CHANGE_DOC_OPT;

                case "action-tab-selected-img-opt":
                    return ActionRequest.NOTIFY_TAB_CHANGE_IMG_OPT;

                case "action-prep-for-finishing-selection":
                    return ActionRequest.PREP_FOR_FINISHING_SELECTION;

                case "action-process-finishing-selection":
                    return ActionRequest.PROCESS_FINISHING_SELECTION;

                case "action-prep-for-multi-finishing-selection":
                    return ActionRequest.PREP_FOR_MULTI_FINISHING_SELECTION;

                case "action-refresh-stock-library":
                    return ActionRequest.REFRESH_STOCK_LIBRARY;
               
                case "action-process-color-correction-selection":
                    return ActionRequest.PROCESS_COLOR_CORRECTION_SELECTION;

                case "action-change-mode":
                    return ActionRequest.CHANGE_MODE;

                default:
                    return ActionRequest.NONE;
            }
        }

        /// <summary>
        /// Dialog requests fill Dialog, presentation extensions fill ContainerId, and all other
        /// requests, NONE included, put the string into Param. Fields filled by an earlier call are
        /// not cleared.
        /// </summary>
        private void SetParameter(string sParam)
        {
            switch (this.Request)
            {
                case ActionRequest.OPEN_DIALOG:
                case ActionRequest.OPEN_CONDITIONAL_DIALOG:
                case ActionRequest.CALCULATE_AND_OPEN_DIALOG:
                    this.Dialog = sParam;
                    break;
                case ActionRequest.EXTEND_PRESENTATION:
                case ActionRequest.EXTEND_PRESENTATION_CONDITIONAL:
                    this.ContainerId = sParam;
                    break;
                default:
                    this.Param = sParam;
                    break;
            }
        }

        public ActionRequest Request { get; set; }

        public string Dialog { get; set; }

        public string ContainerId { get; set; }

        public Object Param { get; set; }

        public string Context { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Not read from XML, so it stays false unless assigned; ActionCenter.TakeAction drops the
        /// action while this is false and the UI is not initialized.
        /// </summary>
        public bool CanExecuteBeforeUiInitialization { get; set; }

        #region LOFI_SUPPORT

        public bool MakeActionVisibleToUser { get; set; }

        /// <summary>
        /// When true, ActionCenter.TakeAction appends its current non-job context to the request
        /// name, so it finds only a taker registered while that same context was active.
        /// </summary>
        public bool AdjustRequestWithSpecialPagesContext { get; set; }
        #endregion // LOFI_SUPPORT
    }
}
