// The XAML compiler's generated half of VMListBoxTemplate (from VMListBoxTemplate.xaml), written by
// hand as the compiler would write it: a field for each x:Name element, and InitializeComponent,
// which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMListBoxTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        internal global::Windows.UI.Xaml.Controls.Grid ListBoxGrid;
        internal global::Obrefen.Printers.Extensions.MetroDCA.View.ExtendedListBox TemplateListBox;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMListBoxTemplate.xaml"));
            ListBoxGrid = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("ListBoxGrid");
            TemplateListBox = (global::Obrefen.Printers.Extensions.MetroDCA.View.ExtendedListBox)this.FindName("TemplateListBox");
        }
    }
}
