namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data
{
    /// <summary>
    /// Subcategory enums for which tiles are populated in the 
    /// different panels of the FullViewControl at the time of creation
    /// </summary>
    public enum SubCategoryType
    {
        /// <summary>
        /// Members are numbered from zero in declaration order; inserting one shifts every later
        /// value.
        /// </summary>
        PAPER_ATTRIBUTE,
        PAPER_TRAY,
        LOADED_STOCK,
        BASIC_FINISHING,
        FOLDING,
        MULTIPLE_FINISHING,
        BOOKLET_CREATION,
        PAGES_PER_SHEET,
        ORIENTATION,
        ADVANCED_FINISHING
    }
}
