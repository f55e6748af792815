using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.Common.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// The view of a molecule container: one StackPanel per column, side by side, into which the
    /// presentation builder puts each column's tiles. Neither the container nor its columns set a
    /// DataContext, so the tiles inherit the one of whatever holds the container.
    /// </summary>
    public abstract class TileContainerBase : UserControl, IContainerPresentation
    {
        private readonly List<Panel> _columns = new List<Panel>();

        protected TileContainerBase(int columnCount)
        {
            StackPanel row = new StackPanel();
            row.Orientation = Orientation.Horizontal;
            for (int i = 0; i < columnCount; i++)
            {
                StackPanel column = new StackPanel();
                _columns.Add(column);
                row.Children.Add(column);
            }
            Content = row;
        }

        /// <summary>
        /// The column panels, in column order.
        /// </summary>
        public List<Panel> GetColumnContainers()
        {
            return _columns;
        }
    }
}
