using Obrefen.Printers.Extensions.MetroDCA.View.Tiles;

namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    /// <summary>
    /// The printing-preferences page the print dialog shows: it holds the main window's
    /// container.
    /// </summary>
    public sealed partial class PrintPreferencesPage : PrintPreferencesPageBase
    {
        public PrintPreferencesPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the main window's container on the page.
        /// </summary>
        internal void SetMainWindowContainer(TileContainerBase container)
        {
            MainWindowScrollViewer.Content = container;
        }
    }
}
