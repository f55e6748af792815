// The XAML compiler's half of PrintPreferencesPage, written by hand here as it would generate it
// from PrintPreferencesPage.xaml.

namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    partial class PrintPreferencesPage : global::Obrefen.Printers.Extensions.MetroDCA.View.PrintPreferencesPageBase
    {
        private global::Windows.UI.Xaml.Controls.ScrollViewer MainWindowScrollViewer;
        private bool _contentLoaded;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;

            _contentLoaded = true;
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/PrintPreferencesPage.xaml"));

            MainWindowScrollViewer = (global::Windows.UI.Xaml.Controls.ScrollViewer)this.FindName("MainWindowScrollViewer");
        }
    }
}
