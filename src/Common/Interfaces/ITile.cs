namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// A tile of the view.
    /// </summary>
    public interface ITile
    {
        bool IsHidden { get; set; }
    }
}
