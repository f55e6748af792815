namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// This enum defines the resize type
    /// </summary>
    public enum ResizeType
    {
        /// <summary>
        /// SUBCATEGORY is zero, so it is the default ResizeType.
        /// </summary>
        SUBCATEGORY,
        LISTBOXITEM,
    }
}
