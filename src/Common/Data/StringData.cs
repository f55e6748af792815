/*
 * Holds a base string, a StringRequest kind and a runtime-change flag, plus a display string that
 * is filled in later through SetDisplayString. Constructors accept the request either as an enum
 * or as its markup name, which GetStringRequestEnum converts. Readers use DisplayString, which
 * logs when the display text has not been set yet, or DebugDisplayString, which does not log. Both
 * return an empty string in that case.
 */
namespace Obrefen.Printers.Extensions.Common.Data
{
    /// <summary>
    /// This class is used for storing string data used for localization.  It includes things like status module names, feature names, feature options etec.  The string data can
    /// also have a request associated with it (for dynamically created strings) and a flag to indicate whether or not the string can change at runtime and thus needs
    /// to be monitored (i.e. whether it needs to be sent to the print experience to be replacedr by localized text)
    /// </summary>
    public class StringData
    {
        /// <summary>
        /// Null means not yet set, and both display getters treat null as empty text.
        /// </summary>
        private string _displayString;

        /// <summary>
        /// Leaves BaseString null. Request NONE and CanChangeAtRuntime false are the same defaults
        /// the one-argument constructor uses.
        /// </summary>
        public StringData()
        {
            Request = StringRequest.NONE;
            CanChangeAtRuntime = false;
        }

        public StringData(string baseString)
        {
            BaseString = baseString;
            Request = StringRequest.NONE;
            CanChangeAtRuntime = false;
        }

        public StringData(string baseString, StringRequest request, bool canChangeAtRuntime = false)
        {
            BaseString = baseString;
            Request = request;
            CanChangeAtRuntime = canChangeAtRuntime;
        }
        /// <summary>
        /// The request name is mapped through GetStringRequestEnum, so a null, empty or unknown
        /// name becomes NONE.
        /// </summary>
        public StringData(string baseString, string request, bool canChangeAtRuntime = false)
        {
            BaseString = baseString;
            Request = GetStringRequestEnum(request);
            CanChangeAtRuntime = canChangeAtRuntime;
        }

        // copy constructor
        public StringData(StringData other)
        {
            this.BaseString = other.BaseString;
            this.Request = other.Request;
            this.CanChangeAtRuntime = other.CanChangeAtRuntime;
            // Copies through the DisplayString getter. If the source's display string is unset,
            // this logs once and the copy receives "" rather than null. The copy then counts as
            // set and never logs on access.
            this._displayString = other.DisplayString;
        }

        // ------------------------
        // public properties
        // ------------------------
        public string BaseString
        {
            get;
            set;
        }
        public StringRequest Request
        {
            get;
            set;
        }

        public bool CanChangeAtRuntime
        {
            get;
            set;
        }
        public string DisplayString
        {
            get 
            {
                // Logs on every access while the value is unset, not only the first, then returns
                // an empty string below.
                if (_displayString == null)
                {
                    Obrefen.Printers.Extensions.MetroDCA.Utility.Logger.CreateInstance().LogMessage("Display string NOT set prior to access - BaseString = " + this.BaseString);
                }

                if (_displayString == null)
                {
                    return "";
                }
                else
                {
                    return _displayString;
                }
            }
        }

        /// <summary>
        /// Returns the same text as DisplayString but never writes to the log.
        /// </summary>
        public string DebugDisplayString
        {
            get
            {
                if (_displayString == null)
                {
                    return "";
                }
                else
                {
                    return _displayString;
                }
            }
        }

        /// <summary>
        /// Accepts null, which returns the object to the unset state so that DisplayString logs
        /// again.
        /// </summary>
        public void SetDisplayString(string displayString)
        {
            _displayString = displayString;
        }

        // ------------------------
        // static methods
        // ------------------------
        public static StringRequest GetStringRequestEnum(string request)
        {
            // A switch on a null string would match no case and reach default anyway; this check
            // returns the same NONE earlier.
            if (request == null)
            {
                return StringRequest.NONE;
            }
            switch (request)
            {
                // Matching is exact and case-sensitive: "", "STRING_REQUEST_NONE" and any unlisted
                // text, such as "string_request_cpss", all return NONE.
                case "":
                case "STRING_REQUEST_NONE":
                default:
                    return StringRequest.NONE;

                // Each listed name is its enum member prefixed with STRING_REQUEST_, e.g.
                // "STRING_REQUEST_FINISHING" gives FINISHING. A StringRequest member without a
                // case here cannot be produced from markup, because its name falls to default and
                // yields NONE.
                case "STRING_REQUEST_CPSS":
                    return StringRequest.CPSS;

                case "STRING_REQUEST_FROM_DATA_MODEL":
                    return StringRequest.FROM_DATA_MODEL;

                case "STRING_REQUEST_BASE_STRING":
                    return StringRequest.BASE_STRING;
                    
                case "STRING_REQUEST_PRODUCT_OVERRIDE":
                    return StringRequest.PRODUCT_OVERRIDE;

                case "STRING_REQUEST_NO_PRODUCT_OVERRIDE":
                    return StringRequest.NO_PRODUCT_OVERRIDE;

                case "STRING_REQUEST_NO_PRODUCT_OVERRIDE_CPSS":
                    return StringRequest.NO_PRODUCT_OVERRIDE_CPSS;

                case "STRING_REQUEST_BOOKLET_FOLD":
                    return StringRequest.BOOKLET_FOLD;

                case "STRING_REQUEST_CUSTOM_MEDIA_SIZE":
                    return StringRequest.CUSTOM_MEDIA_SIZE;

                case "STRING_REQUEST_CUSTOM_MEDIA_WEIGHT":
                    return StringRequest.CUSTOM_MEDIA_WEIGHT;

                case "STRING_REQUEST_DEFAULT_CODE_HEADER":
                    return StringRequest.DEFAULT_CODE_HEADER;

                case "STRING_REQUEST_COVER_SETTINGS":
                    return StringRequest.COVER_SETTINGS;

                case "STRING_REQUEST_FINISHING":
                    return StringRequest.FINISHING;

                case "STRING_REQUEST_UNSPECIFIED":
                    return StringRequest.UNSPECIFIED;

                case "STRING_REQUEST_UNITS_RANGE_IN_PARENS":
                    return StringRequest.UNITS_RANGE_IN_PARENS;

                case "STRING_REQUEST_SECURE_SAMPLE_ALERT":
                    return StringRequest.SECURE_SAMPLE_ALERT;

                case "STRING_REQUEST_NUMBER_OF_PADS_ALERT":
                    return StringRequest.NUMBER_OF_PADS_ALERT;

                case "STRING_REQUEST_PAD_COPIES_FORMAT":
                    return StringRequest.PAD_COPIES_FORMAT;

                case "STRING_REQUEST_ADD_PREVIEW_AS_TO_PAPER_SIZE":
                    return StringRequest.ADD_PREVIEW_AS_TO_PAPER_SIZE;

                case "STRING_REQUEST_SECURE_PRINT_PASSCODE_RANGE":
                    return StringRequest.SECURE_PRINT_PASSCODE_RANGE;

                case "STRING_REQUEST_SAVED_JOB_PASSCODE_RANGE":
                    return StringRequest.SAVED_JOB_PASSCODE_RANGE;

                case "STRING_REQUEST_JOB_OR_PAGE_SETTINGS":
                    return StringRequest.JOB_OR_PAGE_SETTINGS;

                case "STRING_REQUEST_OUTPUT_DESTINATION":
                    return StringRequest.OUTPUT_DESTINATION;

                case "STRING_REQUEST_PERSONAL_PRINT":
                    return StringRequest.PERSONAL_PRINT;

                case "STRING_REQUEST_FAX_CONFIRMATION_SHEET_SENT_TO_PRINTER":
                    return StringRequest.FAX_CONFIRMATION_SHEET_SENT_TO_PRINTER;
            }
        }
    }
}
