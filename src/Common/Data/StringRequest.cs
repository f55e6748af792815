/*
 * Names the kinds of display-string request. No member has an explicit value, so NONE is 0 and is
 * the default of any unset StringRequest field, and each later member's number depends on its
 * position.
 */
namespace Obrefen.Printers.Extensions.Common.Data
{
    /// <summary>
    /// How the display string of a StringData is made.
    /// </summary>
    public enum StringRequest
    {
        NONE,
        ADD_PREVIEW_AS_TO_PAPER_SIZE,
        BASE_STRING,
        BOOKLET_FOLD,
        COVER_SETTINGS,
        CPSS,
        CUSTOM_MEDIA_SIZE,
        CUSTOM_MEDIA_WEIGHT,
        DEFAULT_CODE_HEADER,
        FAX_CONFIRMATION_SHEET_SENT_TO_PRINTER,
        FINISHING,
        FROM_DATA_MODEL,
        JOB_OR_PAGE_SETTINGS,
        NO_PRODUCT_OVERRIDE,
        NO_PRODUCT_OVERRIDE_CPSS,
        NUMBER_OF_PADS_ALERT,
        OUTPUT_DESTINATION,
        PAD_COPIES_FORMAT,
        PERSONAL_PRINT,
        PRODUCT_OVERRIDE,
        SAVED_JOB_PASSCODE_RANGE,
        SECURE_PRINT_PASSCODE_RANGE,
        SECURE_SAMPLE_ALERT,
        UNITS_RANGE_IN_PARENS,
        /// <summary>
        /// UNSPECIFIED is a separate member from NONE, numbered 24.
        /// </summary>
        UNSPECIFIED
    }
}
