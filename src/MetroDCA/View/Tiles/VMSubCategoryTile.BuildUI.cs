using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    public partial class VMSubCategoryTile
    {
        /// <summary>
        /// Adds one group template per category to the panel, in the data's order. Each template's
        /// DataContext is its category, its header opens or closes it, and its extension is built
        /// when it is loaded.
        /// </summary>
        public virtual void BuildUI()
        {
            foreach (SubCategoryData category in _data.Categories)
            {
                _viewModelServices.GetStringRequestManager().UpdateDisplayString(category.Header);
                category.SubCategoryTile = this;

                VMSubCategoryTemplate template = new VMSubCategoryTemplate();
                template.DataContext = category;
                _templates.Add(category.CategoryId, template);
                template.Loaded += template_Loaded;
                template.HeaderButton.Command = new RelayCommand(OnSubCategoryClicked);
                template.HeaderButton.CommandParameter = category.CategoryId;

                _panel.Children.Add(template);
            }
        }
    }
}
