using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The drop-down tile's view (BOXED style): label, picture and list in a box (DataContext:
    /// VMComboBoxTile).
    /// </summary>
    internal sealed partial class VMBoxedComboTemplate : UserControl
    {
        public VMBoxedComboTemplate()
        {
            this.InitializeComponent();
        }
    }
}
