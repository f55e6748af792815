/*
 * Lists summary kinds; members take implicit values from zero in declaration order, so inserting
 * or reordering members changes their numbers.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data
{
    /// <summary>
    /// Sets the SummaryType
    /// </summary>
    public enum SummaryType
    {
        JOB_TYPE,
        PAPER,
        LOADED_STOCK,
        DUPLEX,
        BASIC_FINISHING,
        LAYOUT,
        BLACK_AND_WHITE,
        ORIENTATION,
        COPIES_COLLATION,
        JOB_ID,
        PRINT_QUALITY,
        ADVANCED_FINISHING,
        STATUS,
        ANNOTATION
    }
}
