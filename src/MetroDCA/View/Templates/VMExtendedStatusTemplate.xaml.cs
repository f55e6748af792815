using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The status tile's view: status messages, toner levels and loaded trays (DataContext:
    /// VMExtendedStatusTile).
    /// </summary>
    internal sealed partial class VMExtendedStatusTemplate : UserControl
    {
        public VMExtendedStatusTemplate()
        {
            this.InitializeComponent();
        }
    }
}
