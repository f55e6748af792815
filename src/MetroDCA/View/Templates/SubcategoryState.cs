using System;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// Enum which provides the Subcategory state
    /// </summary>
    public enum SubCategoryState
    {
        /// <summary>
        /// NORMAL is zero, so an unassigned SubCategoryState reads as NORMAL.
        /// </summary>
        NORMAL,
        DISABLED,
        PRESSED,
        RELEASED,
    }
}
