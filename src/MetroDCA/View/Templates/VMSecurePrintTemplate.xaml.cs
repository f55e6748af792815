using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The secure-print tile's view: the on/off box, the passcode box and the reason the passcode
    /// is not valid (DataContext: VMSecurePrintTile).
    /// </summary>
    internal sealed partial class VMSecurePrintTemplate : UserControl
    {
        public VMSecurePrintTemplate()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the reason (the tile's CapabilitiesString) while the passcode is not valid.
        /// </summary>
        public bool IsValid
        {
            set { CapabilitiesText.Visibility = value ? Visibility.Collapsed : Visibility.Visible; }
        }
    }
}
