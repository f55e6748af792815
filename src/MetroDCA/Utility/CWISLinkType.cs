namespace Obrefen.Printers.Extensions.MetroDCA.Utility
{
    /// <summary>
    /// Different type of links that can be navigated in CWIS.
    /// </summary>
    public enum CWISLinkType
    {
        /// <summary>
        /// Values follow declaration order from zero, so reordering renumbers them.
        /// </summary>
        COLOR,
        CRU,
        PAPER,
        STATUS,
    }
}
