// The XAML compiler's generated half of VMSubCategoryTemplate (from VMSubCategoryTemplate.xaml),
// written by hand as the compiler would write it: a field for each x:Name element, and
// InitializeComponent, which loads the XAML and fills the fields.
namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    partial class VMSubCategoryTemplate : global::Windows.UI.Xaml.Controls.UserControl
    {
        internal global::Windows.UI.Xaml.Controls.Grid SubCategoryMainGrid;
        private global::Windows.UI.Xaml.VisualStateGroup CommonStates;
        private global::Windows.UI.Xaml.VisualState Normal;
        private global::Windows.UI.Xaml.VisualState Disabled;
        internal global::Windows.UI.Xaml.Controls.Grid HeaderGrid;
        internal global::Windows.UI.Xaml.Controls.Button HeaderButton;
        internal global::Windows.UI.Xaml.Controls.StackPanel ExtensionPanel;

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
            global::Windows.UI.Xaml.Application.LoadComponent(this, new global::System.Uri("ms-appx:///MetroDCA/View/Templates/VMSubCategoryTemplate.xaml"));
            SubCategoryMainGrid = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("SubCategoryMainGrid");
            CommonStates = (global::Windows.UI.Xaml.VisualStateGroup)this.FindName("CommonStates");
            Normal = (global::Windows.UI.Xaml.VisualState)this.FindName("Normal");
            Disabled = (global::Windows.UI.Xaml.VisualState)this.FindName("Disabled");
            HeaderGrid = (global::Windows.UI.Xaml.Controls.Grid)this.FindName("HeaderGrid");
            HeaderButton = (global::Windows.UI.Xaml.Controls.Button)this.FindName("HeaderButton");
            ExtensionPanel = (global::Windows.UI.Xaml.Controls.StackPanel)this.FindName("ExtensionPanel");
        }
    }
}
