// The XAML compiler's generated half of VMBoxedComboTemplate (from VMBoxedComboTemplate.xaml),
// written by hand as the compiler would write it: a field for each x:Name element, and
// InitializeComponent, which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMBoxedComboTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        internal global::Windows.UI.Xaml.Controls.Grid BoxedComboGrid;
        internal global::Obrefen.Printers.Extensions.MetroDCA.View.ExtendedComboBox TemplateComboBox;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMBoxedComboTemplate.xaml"));
            BoxedComboGrid = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("BoxedComboGrid");
            TemplateComboBox = (global::Obrefen.Printers.Extensions.MetroDCA.View.ExtendedComboBox)this.FindName("TemplateComboBox");
        }
    }
}
