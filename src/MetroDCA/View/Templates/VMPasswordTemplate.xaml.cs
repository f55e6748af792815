using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The passcode tile's view: label, passcode box and the reason the passcode is not valid
    /// (DataContext: VMPasswordTile).
    /// </summary>
    internal sealed partial class VMPasswordTemplate : UserControl
    {
        public VMPasswordTemplate()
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

        /// <summary>
        /// Puts this passcode back in the box (the tile's last accepted one, after it refused what
        /// was typed).
        /// </summary>
        public void SetPassword(string password)
        {
            PasscodeBox.Password = password;
        }
    }
}
