namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// A tile that shows the options of an option feature.
    /// </summary>
    public interface IOptionTile : ITile
    {
        bool IsEnabled { get; set; }

        bool IsValid();
    }
}
