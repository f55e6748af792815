using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// A summary tile's frame: the button that holds the summary's contents and opens or closes
    /// its drop-down extension (DataContext: the VMSummaryTileBase).
    /// </summary>
    public sealed partial class VMSummaryTemplate : UserControl
    {
        public VMSummaryTemplate()
        {
            this.InitializeComponent();
        }
    }
}
