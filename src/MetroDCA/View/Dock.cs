using System.Windows;

namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    /// <summary>
    /// Dock values for the tiles
    /// </summary>
    public enum Dock
    {
        /// <summary>
        /// Left is zero, so an unset Dock field defaults to Left.
        /// </summary>
        Left,
        Top,
        Right,
        Bottom,
    }
}
