using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Obrefen.Printers.Extensions.MetroDCA.View.Tiles;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The loaded-stock tile's view: the list of paper loaded in the printer (DataContext:
    /// VMLoadedStockTile).
    /// </summary>
    internal sealed partial class VMLoadedStockTemplate : UserControl
    {
        public VMLoadedStockTemplate()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A tap on a paper's item; the tile acts on it when it is the one already selected.
        /// </summary>
        private void ItemGrid_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            ((VMLoadedStockTile)DataContext).ListBoxSelectionChangedToSelectedItem(sender, e);
        }
    }
}
