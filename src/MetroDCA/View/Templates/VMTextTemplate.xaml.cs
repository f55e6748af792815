using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The text tile's view: its text in its style (DataContext: VMTextTile).
    /// </summary>
    internal sealed partial class VMTextTemplate : UserControl
    {
        public VMTextTemplate()
        {
            this.InitializeComponent();
        }
    }
}
