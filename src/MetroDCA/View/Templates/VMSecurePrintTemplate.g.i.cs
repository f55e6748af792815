// The XAML compiler's generated half of VMSecurePrintTemplate (from VMSecurePrintTemplate.xaml),
// written by hand as the compiler would write it: a field for each x:Name element, and
// InitializeComponent, which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMSecurePrintTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        private global::Windows.UI.Xaml.Controls.TextBlock CapabilitiesText;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMSecurePrintTemplate.xaml"));
            CapabilitiesText = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("CapabilitiesText");
        }
    }
}
