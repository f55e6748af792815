namespace Obrefen.Printers.Extensions.Common.Data
{
    /// <summary>
    /// What an action asks for; the ActionCenter routes it by this name to its taker.
    /// </summary>
    public enum ActionRequest
    {
        NONE,
        CALCULATE_AND_OPEN_DIALOG,
        CHANGE_MODE,
        EXTEND_PRESENTATION,
        EXTEND_PRESENTATION_CONDITIONAL,
        NOTIFY_TAB_CHANGE_DOC_OPT,
        NOTIFY_TAB_CHANGE_IMG_OPT,
        NOTIFY_TAB_CHANGE_PRINTING_OPT,
        OPEN_CONDITIONAL_DIALOG,
        OPEN_DIALOG,
        PREP_FOR_FINISHING_SELECTION,
        PREP_FOR_MULTI_FINISHING_SELECTION,
        PROCESS_COLOR_CORRECTION_SELECTION,
        PROCESS_FINISHING_SELECTION,
        REFRESH_STOCK_LIBRARY,
        SELECT_LOADED_STOCK
    }
}
