using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Obrefen.Printers.Extensions.MetroDCA.View.Tiles;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The list tile's view: label and the list of options, each with a header and a panel for
    /// its extension (DataContext: VMListBoxTile).
    /// </summary>
    public sealed partial class VMListBoxTemplate : UserControl
    {
        public VMListBoxTemplate()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A tap on an option's item; the tile acts on it when it is the one already selected.
        /// </summary>
        private void ItemGrid_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            ((VMListBoxTile)DataContext).ListBoxSelectionChangedToSelectedItem(sender, e);
        }
    }
}
