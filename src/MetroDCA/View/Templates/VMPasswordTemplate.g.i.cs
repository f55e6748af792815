// The XAML compiler's generated half of VMPasswordTemplate (from VMPasswordTemplate.xaml), written
// by hand as the compiler would write it: a field for each x:Name element, and InitializeComponent,
// which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMPasswordTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        private global::Windows.UI.Xaml.Controls.PasswordBox PasscodeBox;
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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMPasswordTemplate.xaml"));
            PasscodeBox = (global::Windows.UI.Xaml.Controls.PasswordBox)this.FindName("PasscodeBox");
            CapabilitiesText = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("CapabilitiesText");
        }
    }
}
