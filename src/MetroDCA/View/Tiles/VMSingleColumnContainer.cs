namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// The container of the single-column layouts: one column.
    /// </summary>
    public class VMSingleColumnContainer : TileContainerBase
    {
        public VMSingleColumnContainer()
            : base(1)
        {
        }
    }
}
