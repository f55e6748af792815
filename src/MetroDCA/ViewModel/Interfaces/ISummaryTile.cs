using System.Linq;
using Obrefen.Printers.Extensions.Common.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces
{
    /// <summary>
    /// Summary Tile Interface contains only particular 
    /// informations about a Summary Tile and inherits only 
    /// the basic properties from the generic ITile
    /// </summary>
    public interface ISummaryTile : ITile
    {
        /// <summary>
        /// Gets or sets whether the summary tile is enabled
        /// </summary>
        bool IsEnabled
        {
            // Settable through the interface, so callers can enable or disable a summary tile
            // without knowing its concrete type.
            get;
            set;
        }
    }
}
