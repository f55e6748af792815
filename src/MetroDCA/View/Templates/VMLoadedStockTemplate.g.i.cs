// The XAML compiler's generated half of VMLoadedStockTemplate (from VMLoadedStockTemplate.xaml),
// written by hand as the compiler would write it: a field for each x:Name element, and
// InitializeComponent, which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMLoadedStockTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        internal global::Windows.UI.Xaml.Controls.ListBox TemplateListBox;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMLoadedStockTemplate.xaml"));
            TemplateListBox = (global::Windows.UI.Xaml.Controls.ListBox)this.FindName("TemplateListBox");
        }
    }
}
