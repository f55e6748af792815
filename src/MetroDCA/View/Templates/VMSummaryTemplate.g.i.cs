// The XAML compiler's generated half of VMSummaryTemplate (from VMSummaryTemplate.xaml), written by
// hand as the compiler would write it: a field for each x:Name element, and InitializeComponent,
// which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMSummaryTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        private global::Windows.UI.Xaml.VisualStateGroup SummaryStates;
        private global::Windows.UI.Xaml.VisualState Normal;
        private global::Windows.UI.Xaml.VisualState Disabled;
        private global::Windows.UI.Xaml.VisualState Released;
        private global::Windows.UI.Xaml.VisualState PressedOrRolloverWithoutExtension;
        private global::Windows.UI.Xaml.VisualState RolloverWithExtension;
        internal global::Windows.UI.Xaml.Controls.Button TemplateButton;
        internal global::Windows.UI.Xaml.Controls.Grid TemplateGrid;
        internal global::Windows.UI.Xaml.Controls.StackPanel TemplateButtonContentsPanel;
        internal global::Windows.UI.Xaml.Controls.Image DropDownArrow;
        internal global::Windows.UI.Xaml.Controls.StackPanel TemplateStackPanel2;
        internal global::Windows.UI.Xaml.Controls.StackPanel TemplateStackPanel4;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMSummaryTemplate.xaml"));
            SummaryStates = (global::Windows.UI.Xaml.VisualStateGroup)this.FindName("SummaryStates");
            Normal = (global::Windows.UI.Xaml.VisualState)this.FindName("Normal");
            Disabled = (global::Windows.UI.Xaml.VisualState)this.FindName("Disabled");
            Released = (global::Windows.UI.Xaml.VisualState)this.FindName("Released");
            PressedOrRolloverWithoutExtension = (global::Windows.UI.Xaml.VisualState)this.FindName("PressedOrRolloverWithoutExtension");
            RolloverWithExtension = (global::Windows.UI.Xaml.VisualState)this.FindName("RolloverWithExtension");
            TemplateButton = (global::Windows.UI.Xaml.Controls.Button)this.FindName("TemplateButton");
            TemplateGrid = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("TemplateGrid");
            TemplateButtonContentsPanel = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("TemplateButtonContentsPanel");
            DropDownArrow = (global::Windows.UI.Xaml.Controls.Image)this.FindName("DropDownArrow");
            TemplateStackPanel2 = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("TemplateStackPanel2");
            TemplateStackPanel4 = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("TemplateStackPanel4");
        }
    }
}
