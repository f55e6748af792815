namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// The container of the layouts with more than one column.
    /// </summary>
    public class VMMultiColumnContainer : TileContainerBase
    {
        public VMMultiColumnContainer(int columnCount)
            : base(columnCount)
        {
        }
    }
}
