// The XAML compiler's generated half of VMComboTemplate (from VMComboTemplate.xaml), written by
// hand as the compiler would write it: a field for each x:Name element, and InitializeComponent,
// which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMComboTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        internal global::Windows.UI.Xaml.Controls.Grid ComboGrid;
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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMComboTemplate.xaml"));
            ComboGrid = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("ComboGrid");
            TemplateComboBox = (global::Obrefen.Printers.Extensions.MetroDCA.View.ExtendedComboBox)this.FindName("TemplateComboBox");
        }
    }
}
