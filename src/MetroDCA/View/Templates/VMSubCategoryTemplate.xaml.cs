using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Templates
{
    /// <summary>
    /// A group of a sub-category tile: its header button and, below, its extension panel with
    /// the group's tiles (DataContext: the group's SubCategoryData).
    /// </summary>
    public sealed partial class VMSubCategoryTemplate : UserControl
    {
        /// <summary>
        /// The group's state as the sub-category tile last set it.
        /// </summary>
        public SubCategoryState currentState;

        public VMSubCategoryTemplate()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The group shown, which is the DataContext.
        /// </summary>
        public SubCategoryData SubCategoryData
        {
            get { return DataContext as SubCategoryData; }
        }
    }
}
