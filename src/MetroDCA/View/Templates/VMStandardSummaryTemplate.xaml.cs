using Windows.UI.Xaml.Controls;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// The standard summary's contents: picture, label and up to five value lines (DataContext:
    /// VMStandardSummaryTile).
    /// </summary>
    public sealed partial class VMStandardSummaryTemplate : UserControl
    {
        public VMStandardSummaryTemplate()
        {
            this.InitializeComponent();
        }
    }
}
