// The XAML compiler's generated half of VMStandardSummaryTemplate (from
// VMStandardSummaryTemplate.xaml), written by hand as the compiler would write it: a field for each
// x:Name element, and InitializeComponent, which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMStandardSummaryTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        private global::Windows.UI.Xaml.Controls.Grid StandardSummaryGrid;
        private global::Windows.UI.Xaml.VisualStateGroup CommonStates;
        private global::Windows.UI.Xaml.VisualState Normal;
        private global::Windows.UI.Xaml.VisualState Disabled;
        internal global::Windows.UI.Xaml.Controls.TextBlock Line1Text;
        internal global::Windows.UI.Xaml.Controls.TextBlock Line2Text;
        internal global::Windows.UI.Xaml.Controls.TextBlock Line3Text;
        internal global::Windows.UI.Xaml.Controls.TextBlock Line4Text;
        internal global::Windows.UI.Xaml.Controls.TextBlock Line5Text;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMStandardSummaryTemplate.xaml"));
            StandardSummaryGrid = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("StandardSummaryGrid");
            CommonStates = (global::Windows.UI.Xaml.VisualStateGroup)this.FindName("CommonStates");
            Normal = (global::Windows.UI.Xaml.VisualState)this.FindName("Normal");
            Disabled = (global::Windows.UI.Xaml.VisualState)this.FindName("Disabled");
            Line1Text = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("Line1Text");
            Line2Text = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("Line2Text");
            Line3Text = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("Line3Text");
            Line4Text = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("Line4Text");
            Line5Text = (global::Windows.UI.Xaml.Controls.TextBlock)this.FindName("Line5Text");
        }
    }
}
