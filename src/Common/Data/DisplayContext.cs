namespace Obrefen.Printers.Extensions.Common.Data
{
    /// <summary>
    /// Where a display string is shown.
    /// </summary>
    public enum DisplayContext
    {
        UNSPECIFIED,
        SUMMARY
    }
}
