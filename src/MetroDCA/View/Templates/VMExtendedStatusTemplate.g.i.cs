// The XAML compiler's generated half of VMExtendedStatusTemplate (from
// VMExtendedStatusTemplate.xaml), written by hand as the compiler would write it: a field for each
// x:Name element, and InitializeComponent, which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMExtendedStatusTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMExtendedStatusTemplate.xaml"));
        }
    }
}
