using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The status summary's contents: status picture and message, toner levels and loaded trays
    /// (DataContext: VMStatusSummaryTile).
    /// </summary>
    public sealed partial class VMStatusSummaryTemplate : UserControl
    {
        public VMStatusSummaryTemplate()
        {
            this.InitializeComponent();
        }

        public UIElement GetTonerPanel()
        {
            return TonerPanel;
        }

        /// <summary>
        /// The panel the tile fills with a picture for each loaded tray.
        /// </summary>
        public Panel GetTrayPanel()
        {
            return TrayPanel;
        }

        public UIElement GetCyanImage()
        {
            return CyanTonerImage;
        }

        public UIElement GetMagentaImage()
        {
            return MagentaTonerImage;
        }

        public UIElement GetYellowImage()
        {
            return YellowTonerImage;
        }

        /// <summary>
        /// Hides the message that status is being retrieved or is not available.
        /// </summary>
        public void HideStatusMessage()
        {
            StatusMessageText.Visibility = Visibility.Collapsed;
        }
    }
}
