using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The drop-down tile's view (SIMPLE style): label, picture of the chosen value and the list
    /// (DataContext: VMComboBoxTile).
    /// </summary>
    internal sealed partial class VMComboTemplate : UserControl
    {
        public VMComboTemplate()
        {
            this.InitializeComponent();
        }
    }
}
