// The XAML compiler's generated half of VMSpinTemplate (from VMSpinTemplate.xaml), written by hand
// as the compiler would write it: a field for each x:Name element, and InitializeComponent, which
// loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMSpinTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        internal global::Windows.UI.Xaml.Controls.TextBox TemplateSpin;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMSpinTemplate.xaml"));
            TemplateSpin = (global::Windows.UI.Xaml.Controls.TextBox)this.FindName("TemplateSpin");
        }
    }
}
