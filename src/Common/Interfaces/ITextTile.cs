namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// A tile that shows a text.
    /// </summary>
    public interface ITextTile : ITile
    {
        bool IsEnabled { get; set; }
    }
}
