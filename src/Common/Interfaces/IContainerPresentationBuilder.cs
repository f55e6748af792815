using System.Collections.Generic;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// Places the tiles of each column's providers into a container presentation.
    /// </summary>
    public interface IContainerPresentationBuilder
    {
        void BuildPresentation(IContainerPresentation containerPresentation, List<List<ITileProvider>> columns);
    }
}
