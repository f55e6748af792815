// The XAML compiler's generated half of VMStatusSummaryTemplate (from
// VMStatusSummaryTemplate.xaml), written by hand as the compiler would write it: a field for each
// x:Name element, and InitializeComponent, which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMStatusSummaryTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        private global::Windows.UI.Xaml.Controls.TextBlock StatusMessageText;
        private global::Windows.UI.Xaml.Controls.StackPanel TonerPanel;
        private global::Windows.UI.Xaml.Controls.Image CyanTonerImage;
        private global::Windows.UI.Xaml.Controls.Image MagentaTonerImage;
        private global::Windows.UI.Xaml.Controls.Image YellowTonerImage;
        private global::Windows.UI.Xaml.Controls.StackPanel TrayPanel;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMStatusSummaryTemplate.xaml"));
            StatusMessageText = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("StatusMessageText");
            TonerPanel = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("TonerPanel");
            CyanTonerImage = (global::Windows.UI.Xaml.Controls.Image)this.FindName("CyanTonerImage");
            MagentaTonerImage = (global::Windows.UI.Xaml.Controls.Image)this.FindName("MagentaTonerImage");
            YellowTonerImage = (global::Windows.UI.Xaml.Controls.Image)this.FindName("YellowTonerImage");
            TrayPanel = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("TrayPanel");
        }
    }
}
