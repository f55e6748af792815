using System;
using System.Collections.Generic;
using Obrefen.Printers.Extensions.Common.Constants;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utils;
using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Windows.ApplicationModel.Resources;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    /// <summary>
    /// Turns StringData requests into UI text. Product overrides are checked first, then the
    /// request kind, and finally any handler registered for that request.
    /// </summary>
    public class StringRequestManager
    {
        private IUIServices _uiServices;
        private IFeatureManagerProvider _featureManagerProvider;
        private Dictionary<StringRequest, IStringRequestHandler> _stringRequestHandlers = new Dictionary<StringRequest, IStringRequestHandler>();
        private Dictionary<StringRequest, List<IStringRequestListener>> _stringRequestListeners = new Dictionary<StringRequest, List<IStringRequestListener>>();
        /// <summary>
        /// Stays null if creating the loader failed. LoadString then returns null for every id.
        /// </summary>
        private ResourceLoader _textResourceLoader;

        public StringRequestManager(IUIServices uiServices, IFeatureManagerProvider featureManagerProvider)
        {
            this._uiServices = uiServices;
            this._featureManagerProvider = featureManagerProvider;
            // A failure here is swallowed so the manager can still be built. String lookups then
            // yield null.
            try
            {
                _textResourceLoader = new ResourceLoader("TextResources");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates a display string.  Generally, we call this after retrieving data from the data model, but before updating the GUI.  This function allows us to 
        /// add additional processing steps of the display string that may be required to convert the data from its raw data model string to a string suitable for the UI.
        /// </summary>
        /// <param name="stringData">The string data object containing the request to make and the string to be updated.</param>
        public bool UpdateDisplayString(StringData stringData)
        {
            // A null StringData or BaseString returns false without touching the display string.
            if (stringData == null || stringData.BaseString == null)
            {
                return false;
            }

            switch (stringData.Request)
            {
                case StringRequest.BASE_STRING:
                        return UpdateDisplayStringFromBaseString(stringData);

                // CPSS requests leave the display string as it is and report success.
                case StringRequest.CPSS:
                case StringRequest.NO_PRODUCT_OVERRIDE_CPSS:
                    return true;

                case StringRequest.NO_PRODUCT_OVERRIDE:
                case StringRequest.NONE:
                        return UpdateDisplayStringWithNoStringRequest(stringData);
                        

                // If no registered handler succeeds, the display string is cleared to "" and false
                // is returned.
                default:
                    // Let the string request handlers fill in any of the other cases or do any custom work.
                    if (StringHandlerUpdateDisplayString(stringData))
                    {
                        return true;
                    }
                    // We couldn't update the display string for the given string request
                    stringData.SetDisplayString("");
                    return false;
            }
        }

        /// <summary>
        /// Only this overload handles PRODUCT_OVERRIDE, and here the override is keyed by the leaf
        /// feature alone. Other requests, including FROM_DATA_MODEL, go to the one-argument
        /// overload and so never reach the data model lookup.
        /// </summary>
        public bool UpdateDisplayString(StringData stringData, FeatureIdentifierClr feature)
        {
            if (stringData == null || stringData.BaseString == null)
            {
                return false;
            }

            switch (stringData.Request)
            {
                case StringRequest.PRODUCT_OVERRIDE:
                    // check to see if there is a product override that takes precedence over the baseString.
                    string stringOverride = _uiServices.GetStringOverrideUtility().GetStringOverride(feature.GetLeafFeatureEnum());
                    // The override wins only when its resource exists and is non-empty.
                    if (stringOverride != null)
                    {
                        string overrideString = LoadString(stringOverride, false);
                        if (overrideString != null && overrideString.Length > 0)
                        {
                            // There's a product override defined for this string and the string 
                            // itself exists in the text resources.
                            stringData.SetDisplayString(overrideString);
                            return true;
                        }
                    }
                    // didn't find a matching entry. Use baseString
                    stringData.SetDisplayString(LoadString(stringData.BaseString, true));
                    return true;

                default:
                    return UpdateDisplayString(stringData);
            }
        }

        /// <summary>
        /// Updates a display string.  Generally, we call this after retrieving data from the data model, but before updating the GUI.  This function allows us to 
        /// add additional processing steps of the display string that may be required to convert the data from its raw data model string to a string suitable for the UI.
        /// </summary>
        /// <param name="stringData">The string data object containing the request to make and the string to be updated.</param>
        public bool UpdateDisplayString(StringData stringData, FeatureIdentifierClr feature, ValueEnum value, 
            DisplayContext context = DisplayContext.UNSPECIFIED)
        {
            // Check to see if there's a product-specific override for this string.
            string stringOverride = _uiServices.GetStringOverrideUtility().GetStringOverride(feature.GetLeafFeatureEnum(), value);
            // Keyed by leaf feature and value, and checked before the request switch. It is
            // skipped for NO_PRODUCT_OVERRIDE, NO_PRODUCT_OVERRIDE_CPSS and UNSPECIFIED. An
            // override id with no resource text falls through to normal handling.
            if (stringOverride != null)
            {
                if (stringData.Request != StringRequest.NO_PRODUCT_OVERRIDE && stringData.Request != StringRequest.NO_PRODUCT_OVERRIDE_CPSS &&
                    stringData.Request != StringRequest.UNSPECIFIED)
                {
                    // there is a string override defined for this string and the caller didn't ask to prevent it.
                    string overrideString = LoadString(stringOverride, false);
                    if (overrideString != null && overrideString.Length > 0)
                    {
                        // There's a product override defined for this string and the string itself exists in the text resources.
                        stringData.SetDisplayString(overrideString);
                        return true;
                    }
                }
            }

            switch (stringData.Request)
            {
                case StringRequest.BASE_STRING:
                        return UpdateDisplayStringFromBaseString(stringData);

                case StringRequest.CPSS:
                case StringRequest.NO_PRODUCT_OVERRIDE_CPSS:
                    return true;

                case StringRequest.NO_PRODUCT_OVERRIDE:
                case StringRequest.NONE:
                    return UpdateDisplayStringWithNoStringRequest(stringData);

                // Only this overload can resolve FROM_DATA_MODEL, because it needs the feature and
                // value.
                case StringRequest.FROM_DATA_MODEL:
                    return UpdateDisplayStringFromDataModel(stringData, feature, value);

                default:
                    // Let the string request handlers fill in any of the other cases or do any custom work.
                    if (StringHandlerUpdateDisplayString(stringData, feature, value, context))
                    {
                        return true;
                    }
                    // We couldn't update the display string for the given string request
                    stringData.SetDisplayString("");
                    return false;
            }
        }

        /// <summary>
        /// Returns null when the id is missing or the resource loader could not be created.
        /// </summary>
        public string LoadString(string resourceId, bool assertOnFailure = true)
        {
            string result = null;
            try
            {
                result = _textResourceLoader.GetString(resourceId);
            }
            catch
            {
            }
            return result;
        }

        public void RegisterStringRequestHandler(StringRequest request, IStringRequestHandler handler)
        {
            // Dictionary.Add throws ArgumentException if a handler is already registered for the
            // request, so there is at most one handler per request.
            _stringRequestHandlers.Add(request, handler);
        }

        #region Listeners

        /// <summary>
        /// Several listeners per request are allowed, including duplicates. They are notified in
        /// registration order.
        /// </summary>
        public void RegisterStringRequestListener(StringRequest request, IStringRequestListener listener)
        {
            List<IStringRequestListener> listeners = null;
            if (!(_stringRequestListeners.TryGetValue(request, out listeners)))
            {
                listeners = new List<IStringRequestListener>();
                _stringRequestListeners.Add(request, listeners);
            }
            listeners.Add(listener);
        }

        public void NotifyListeners(StringRequest request, string displayString)
        {
            List<IStringRequestListener> listeners = null;
            // A request with no listeners is ignored.
            if (_stringRequestListeners.TryGetValue(request, out listeners))
            {
                foreach (IStringRequestListener listener in listeners)
                {
                    listener.ProcessStringRequestValueChanged(request, displayString);
                }
            }
        }

        #endregion

        private bool UpdateDisplayStringFromBaseString(StringData stringData)
        {
            stringData.SetDisplayString(stringData.BaseString);
            return true;
        }

        private bool UpdateDisplayStringWithNoStringRequest(StringData stringData)
        {
            stringData.SetDisplayString(LoadString(stringData.BaseString, true));
            return true;
        }

        private bool UpdateDisplayStringFromDataModel(StringData stringData, FeatureIdentifierClr feature, ValueEnum value)
        {
            // With no feature manager for the feature, the display string is cleared and false is
            // returned.
            IOptionFeatureManager featureManager = _featureManagerProvider.GetOptionFeatureManager(feature);
            if (featureManager == null)
            {
                stringData.SetDisplayString("");
                return false;
            }

            string displayString = featureManager.GetDisplayStringForValue(value);
            // A null or empty data model string returns false and leaves the display string
            // unchanged.
            if (displayString != null && displayString.Length > 0)
            {
                stringData.SetDisplayString(displayString);
                return true;
            }
            return false;
        }

        private bool StringHandlerUpdateDisplayString(StringData stringData)
        {
            IStringRequestHandler stringRequestHandler;

            // see if a request handler exists for this request
            if (_stringRequestHandlers.TryGetValue( stringData.Request, out stringRequestHandler) &&
                stringRequestHandler.UpdateDisplayString(this, stringData) )
            {
                 return true;
            }
            return false;
        }

        private bool StringHandlerUpdateDisplayString(StringData stringData, FeatureIdentifierClr feature, ValueEnum value, DisplayContext context)
        {
            IStringRequestHandler stringRequestHandler;

            // see if a request handler exists for this request
            if (_stringRequestHandlers.TryGetValue(stringData.Request, out stringRequestHandler) &&
                stringRequestHandler.UpdateDisplayString(this, stringData, feature, value, context))
            {
                return true;
            }
            return false;
        }
    }
}
