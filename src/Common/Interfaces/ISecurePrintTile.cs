namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// The secure-print tile: an on/off option and its passcode.
    /// </summary>
    public interface ISecurePrintTile : ITile
    {
        bool GetIsValid();

        void Activate();
    }
}
