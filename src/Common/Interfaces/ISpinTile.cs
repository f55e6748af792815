namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// A tile that shows an integer feature.
    /// </summary>
    public interface ISpinTile : ITile
    {
        bool IsEnabled { get; set; }

        bool IsSynced { get; set; }
    }
}
