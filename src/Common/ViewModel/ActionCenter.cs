using System;
using System.Collections.Generic;
using System.Linq;

using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Data;
namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    /// <summary>
    /// This class routes an action, described like a JSON event, to it's proper target.
    /// </summary>
    public class ActionCenter : IActionHandler
    {
        // Dependencies
        IUIServices _uiServices;

        // Action name to action handler
        Dictionary<string, IActionTaker> _actionTakers = new Dictionary<string, IActionTaker>();

        // Context to support multiple different action-based functionalities based on page in staple tray selection or digital divider selection.
        private string _actionContext = "";

        public ActionCenter(IUIServices uiServices)
        {
            _uiServices = uiServices;
        }

        /// <summary>
        /// With no context, the key is the request text alone, and Add throws ArgumentException if
        /// that request is registered twice. Inside a context, the key is the request text followed
        /// by the context: request "OPEN_DIALOG" with context "Tray" gives "OPEN_DIALOGTray". Such
        /// an entry is replaced rather than duplicated.
        /// </summary>
        public void RegisterActionTaker(ActionRequest request, IActionTaker actionTaker)
        {
            if (_actionContext.Length == 0)
            {
                _actionTakers.Add(request.ToString(), actionTaker);
            }
            else
            {
                string sContextAction = request.ToString() + _actionContext;
                // Remove the earlier instance of a context action, in case one is already present.
                // This will ensure that if a user presses the multi-select button repeatedly from within divider highlighting,
                // the duplicate action will not exist in _actionTakers.
                _actionTakers.Remove(sContextAction);

                // Now add the context action.
                _actionTakers.Add(sContextAction, actionTaker);
            }
        }
        /// <summary>
        /// Affects only later registrations and actions flagged
        /// AdjustRequestWithSpecialPagesContext. Existing entries keep their keys.
        /// </summary>
        public void EnterNonJobContext(string context)
        {
            _actionContext = context;
        }
        public void ExitNonJobContext()
        {
            // Context-keyed entries stay registered after leaving the context.
            _actionContext = "";
        }

        // Takes an action from any source
        public bool TakeAction(ActionData action)
        {
            // Until the UI is initialized, only actions flagged CanExecuteBeforeUiInitialization
            // get through. Others are logged and dropped.
            if (!_uiServices.UiInitialized)
            {
                if (!action.CanExecuteBeforeUiInitialization)
                {
                    MetroDCA.Utility.Logger logger = MetroDCA.Utility.Logger.CreateInstance();
                    logger.LogMessage("TakeAction throwing action on floor: " + action.Request + " " + action.ContainerId);
                    return false;
                }
                else
                {
                    MetroDCA.Utility.Logger logger = MetroDCA.Utility.Logger.CreateInstance();
                    logger.LogMessage("TakeAction allowing action prior to UI initialization complete: " + action.Request + " " + action.ContainerId);
                }

            }

            IActionTaker taker;
            // The context suffix is added only when the action asks for it. An unflagged action
            // always uses the plain key, even inside a context.
            string sActionKey = action.AdjustRequestWithSpecialPagesContext ? action.Request.ToString() + _actionContext : action.Request.ToString();
            if (_actionTakers.TryGetValue(sActionKey, out taker))
            {
                return taker.TakeAction(action);
            }

            MetroDCA.Utility.Logger logger2 = MetroDCA.Utility.Logger.CreateInstance();
            logger2.LogMessage("TakeAction found no handler for request: " + action.Request + " " + action.ContainerId);

            // The caller cannot tell a dropped action, an unhandled one, or a handler returning
            // false apart.
            return false;
        }
    }
}
