// The XAML compiler's generated half of PrintPreferencesPage (from PrintPreferencesPage.xaml),
// written by hand as the compiler would write it: a field for each x:Name element, and
// InitializeComponent, which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    partial class PrintPreferencesPage : global::Obrefen.Printers.Extensions.MetroDCA.View.PrintPreferencesPageBase
    {
        private global::Windows.UI.Xaml.Controls.ScrollViewer MainWindowScrollViewer;

        private bool _contentLoaded;

        /// <summary>
        /// InitializeComponent()
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/PrintPreferencesPage.xaml"));
            MainWindowScrollViewer = (global::Windows.UI.Xaml.Controls.ScrollViewer)this.FindName("MainWindowScrollViewer");
        }
    }
}
