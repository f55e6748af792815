using System.Linq;

using System.Collections.Generic;
using System.Xml.Linq;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Obrefen.Printers.Extensions.Common.Utility;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel
{
    /// <summary>
    /// Manages extensions to the standard UI.
    /// Extensions either replace containers or extend them (add content).
    /// </summary>
    public class ExtensionManager : IActionTaker
    {
        IVMUIServices _uiServices = null;

        Dictionary<string, IVMExtensionListener> _extensionListeners = new Dictionary<string, IVMExtensionListener>();


        /// <summary>
        /// Contructor
        /// </summary>
        public ExtensionManager(IUIServices uiServices)
        {
            // uiServices must implement IVMUIServices. Otherwise the cast gives null and the next
            // line throws.
            _uiServices = uiServices as IVMUIServices;
            // Both the plain and the conditional request are routed to this object through the
            // action center.
            _uiServices.GetActionCenter().RegisterActionTaker(ActionRequest.EXTEND_PRESENTATION, this);
            _uiServices.GetActionCenter().RegisterActionTaker(ActionRequest.EXTEND_PRESENTATION_CONDITIONAL, this);
        }

        /// <summary>
        /// Only one listener per container: the first one stays, and later ones are logged and
        /// ignored.
        /// </summary>
        public void AddExtensionListener(string containerId, IVMExtensionListener listener)
        {
            if (_extensionListeners.ContainsKey(containerId))
            {
                Logger.CreateInstance().LogMessage("ExtensionManager.AddExtensionListener - tried to add more than one listener for " + containerId);
                return;
            }

            _extensionListeners.Add(containerId, listener);
        }

        public bool IsExtensionNeeded(string containerId)
        {
            IVMExtensionListener listener = null;

            // False when no listener is registered for the container; no listener is asked in that
            // case.
            return (_extensionListeners.TryGetValue(containerId, out listener) && listener.IsExtensionNeeded(containerId));
        }

        private bool ExtendPresentation(string ContainerId)
        {
            // Load the data for the selected container, then construct it and activate it
            MoleculeContainerData containerData = _uiServices.GetUIBuilder().GetDataForContainer(ContainerId);

            // Returning false lets the action center ask the next taker. The container is built
            // only when data exists for it.
            if (containerData == null)
            {
                // move to next taker
                Logger.CreateInstance().LogMessage("ExtensionManager.TakeAction failed for: " + ContainerId);
                return false;
            }

            // Get the container that the user requested
            MoleculeContainer mc = _uiServices.GetUIBuilder().BuildUI(ContainerId);

            // activate the container
            mc.Activate();

            return true;
        }

        /// <summary>
        /// Called when someone requested an action the basic presentation cannot process.
        /// Returning TRUE from this method tells the caller that ExtensionManager
        /// handled the action. Returning false tells the caller
        /// to continue asking other IActionTakers.
        /// 
        /// actionData contains the action type and any other data this action needs
        /// in order to process itself.
        /// </summary>
        public bool TakeAction(ActionData actionData)
        {
            if (actionData.Request == ActionRequest.EXTEND_PRESENTATION)
            {
                return ExtendPresentation(actionData.ContainerId);
            }
            else if (actionData.Request == ActionRequest.EXTEND_PRESENTATION_CONDITIONAL)
            {
                // The conditional request extends only when the registered listener says it is
                // needed; returning false passes the request on.
                IVMExtensionListener listener = null;
                if (_extensionListeners.TryGetValue(actionData.ContainerId, out listener))
                {
                    if (!listener.IsExtensionNeeded(actionData.ContainerId))
                    {
                        return false;
                    }
                    // The request on actionData is rewritten, so the caller sees an unconditional
                    // extend request after this returns.
                    actionData.Request = ActionRequest.EXTEND_PRESENTATION;
                    return ExtendPresentation(actionData.ContainerId);
                }
                else
                {
                    // With no listener the request counts as handled, so no other taker gets it.
                    ObrefenDebug.ToastAssert(false, "No objects registered as an ExtensionListener on this container: " + actionData.ContainerId);
                    return true;
                }
            }

            // Unknown requests also return true, which stops the search for other takers.
            ObrefenDebug.ToastAssert(false, "Unknown ActionData.Request: " + actionData.Request.ToString());

            return true;
        }
    }
}
