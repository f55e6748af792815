using Obrefen.Printers.Extensions.Common.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces
{
    /// <summary>
    /// The tile of a sub-category molecule: a list of category headers that open into their
    /// extensions.
    /// </summary>
    public interface ISubCategoryTile : ITile
    {
    }
}
