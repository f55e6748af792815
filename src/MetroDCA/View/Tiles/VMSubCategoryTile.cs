/*
 * Drives a subcategory tile that holds a set of expandable subcategory templates, keyed by
 * category id, inside a summary tile. When a template loads, its extension pane is built once from
 * the presentation provider and its child tiles are collected from the visual tree. Summary
 * property-change handlers are then wired to those tiles, and the subcategory's enabled or
 * disabled state is decided from the children. Clicking a header works as an accordion: any open
 * template is collapsed, and the clicked one is measured, expanded and shown, unless it was the
 * open one, in which case it just closes. Each open or close recomputes a height and passes it to
 * the parent summary tile through ResizeSummaryParent, using storyboards with or without animation
 * according to the system setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml;
using Windows.UI.ViewManagement;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using System.Collections.ObjectModel;
using Windows.UI.Xaml.Automation.Peers;
using Obrefen.Printers.Extensions.Common.Utility;
using ObbeNo.DataModelIdsClr;
using Windows.UI.Xaml.Media;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// This class represents the presentation tile of the subcategorydata's view
    /// </summary>
    /// <Target>MFD/LFD</Target>
    public partial class VMSubCategoryTile : VMTileBase, ISubCategoryTile
    {
        /// <summary>
        /// Both the Loaded Stock subclass and the click handling look up templates by the
        /// CategoryId string in `_templates`; `_openCategory` is the single expanded template, or
        /// null when all are collapsed.
        /// </summary>
        protected SubCategoryMoleculeData _data;
        protected VMPresentationProvider _presentationProvider;
        protected VMSubCategoryTemplate _openCategory;
        protected Dictionary<string, VMSubCategoryTemplate> _templates = new Dictionary<string, VMSubCategoryTemplate>();
        /// <summary>
        /// The template from the most recent header click, and the summary tile whose StackPanel
        /// hosts it; ResizeSubCategory relies on both having been set by a click first.
        /// </summary>
        private VMSubCategoryTemplate selectedTemplate;
        private VMSummaryTileBase selectedTemplateParent;
        /// <summary>
        /// summaryHeight stays 0 until the first click, which caches the collapsed height of the
        /// summary's extension panel parent for reuse on every later click.
        /// </summary>
        private double summaryHeight, resizeHeight;
        private bool noAnimations;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="data">SubCategory's data</param>
        /// <param name="viewModelServices">viewModelServices of the application</param>
        /// <param name="presentationProvider">presentationProvider of the application</param>
        /// <Target>MFD/LFD</Target>
        public VMSubCategoryTile(SubCategoryMoleculeData data, IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
            : base(viewModelServices)
        {
            _data = data;
            _presentationProvider = presentationProvider;

            // Read once, so a change to the system animation setting takes effect only for tiles
            // built afterwards.
            UISettings settings = new UISettings();
            this.noAnimations = !settings.AnimationsEnabled;
        }

        /// <summary>
        /// Sets the state of the subcategory
        /// </summary>
        /// <param name="data">subcategory data</param>
        public void SetSubCategoryState(SubCategoryData data)
        {
            // A dictionary holds at most one entry per key, so this query yields zero or one
            // match, and template stays null when the id is unknown.
            VMSubCategoryTemplate template = null;
            var list = _templates.Where(entry => entry.Key == data.CategoryId).ToList();
            if (list != null && list.Count != 0)
            {
                template = list[0].Value;
            }

            bool result = true;

            // isDefault stays true only when every child is null or the list is empty; result
            // becomes false as soon as any non-null child is enabled.
            bool isDefault = true;

            int defaultCount = 0;

            foreach (VMTileBase child in data.allChildTiles)
            {
                if (child != null)
                {
                    isDefault = false;
                    bool isControlEnabled = child.IsEnabled;

                    // Option tiles report their usable state through IsControlEnabled instead of
                    // the general IsEnabled flag.
                    if (child is VMOptionTileBase)
                    {
                        VMOptionTileBase option = child as VMOptionTileBase;
                        isControlEnabled = option.IsControlEnabled;
                    }

                    if (isControlEnabled)
                    {
                        result = false; // If any child is enabled, we do not need to disable this subcategory
                        // For multiple finishing, the bind edge option does not count, so an
                        // enabled bind edge plus one other enabled option gives defaultCount 1.
                        if (data.Type == SubCategoryType.MULTIPLE_FINISHING)
                        {
                            VMOptionTileBase option = child as VMOptionTileBase;
                            if (option.Feature != FeatureEnum.FEAT_UI_MULTI_FINISHING_BIND_EDGE)
                            {
                                defaultCount++;
                            }
                        }
                        else
                        {
                            defaultCount++;
                        }
                    }
                }
            }

            // A subcategory with no usable children is not disabled by the first branch, although
            // the branches below can still disable it.
            if (isDefault)
            {
                result = false;
            }

            // The branches are tried in order. With no enabled child, the subcategory is disabled.
            // Multiple finishing needs at least two counted options: for example 1 < 2 disables
            // it, and that includes the empty case with a count of 0. Loaded Stock is left
            // unchanged here, because the Loaded Stock tile controls its visibility. Any other
            // type is disabled when DoAllChildrenHaveForcedValues holds; otherwise it is set to
            // Normal.
            if (result) // Check to disable subcategory List
            {
                this.DisableSubCategory(template);
            }
            else if (data.Type == SubCategoryType.MULTIPLE_FINISHING && defaultCount < 2)
            {
                this.DisableSubCategory(template);
            }
            else if (data.Type == SubCategoryType.LOADED_STOCK)
            {
                // Temporary fix hide Loaded Stock if BiDi is not available.
            }
            else if (this.DoAllChildrenHaveForcedValues(data))
            {
                this.DisableSubCategory(template);
            }
            else
            {
                // The visual state, the stored state, the header button and the data flag are all
                // set together, so the template and its data agree on being enabled.
                VisualStateManager.GoToState(template, "Normal", false);
                template.currentState = SubCategoryState.NORMAL;
                template.HeaderButton.IsEnabled = true;
                data.IsEnabled = true;
            }
        }

        /// <summary>
        /// Disabling also turns off the header button, so OnSubCategoryClicked can no longer be
        /// triggered for this template from the UI.
        /// </summary>
        protected void DisableSubCategory(VMSubCategoryTemplate template)
        {
            VisualStateManager.GoToState(template, "Disabled", false);
            template.currentState = SubCategoryState.DISABLED;
            template.SubCategoryData.IsEnabled = false;
            template.HeaderButton.IsEnabled = false;
        }

        /// <summary>
        /// Function to check if all child of a subcategory have their default value forced
        /// </summary>
        protected bool DoAllChildrenHaveForcedValues(SubCategoryData data)
        {
            // It returns false at the first enabled option or the first null entry, and true
            // otherwise, so an empty child list counts as all forced.
            foreach (VMOptionTileBase child in data.allChildTiles)
            {
                if (child != null)
                {
                    if (child.IsControlEnabled)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// To resize the summary parent when the category header/extension is clicked
        /// </summary>
        /// <param name="resizeHeight">resizeHeight</param>
        /// <param name="resizeType">resizeType SUBCATEGORY/OPTION</param>
        public void ResizeSummaryParent(double resizeHeight, ResizeType resizeType)
        {
            // Does nothing until a click has located the parent summary tile.
            if (selectedTemplateParent != null)
                selectedTemplateParent.ResizeSummary(resizeHeight, resizeType);
        }

        /// <summary>
        /// Called when the open subcategory's content changes size. The new height is stored on the
        /// data, the extension's resize storyboard runs only if there are children, and the summary
        /// is resized to its current panel height plus newExtensionHeight, for example 300 + 40 =
        /// 340.
        /// </summary>
        public void ResizeSubCategory(double resizeSubCategoryHeight, double newExtensionHeight, ResizeType resizeType, int numChildren)
        {
            var subCategoryData = this.selectedTemplate.DataContext;
            (subCategoryData as SubCategoryData).ResizeHeight = resizeSubCategoryHeight;

            Windows.UI.Xaml.Media.Animation.Storyboard resizeExtension = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this.selectedTemplate.ExtensionPanel).Resources["resizeExtension"];
            Windows.UI.Xaml.Media.Animation.Storyboard resizeExtensionNoAnimation = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this.selectedTemplate.ExtensionPanel).Resources["resizeExtensionNoAnimation"];
            if (numChildren > 0)
            {
                if (noAnimations)
                {
                    resizeExtensionNoAnimation.Begin();
                }
                else
                {
                    resizeExtension.Begin();
                }
            }
            // The parent summary tile is found through the DataContext of the StackPanel that
            // directly contains the template.
            this.selectedTemplateParent = ((FrameworkElement)(((FrameworkElement)this.selectedTemplate).Parent as StackPanel)).DataContext as VMSummaryTileBase;
            this.resizeHeight = ((FrameworkElement)this.selectedTemplateParent._extensionPanelParent).ActualHeight + newExtensionHeight;

            this.ResizeSummaryParent(resizeHeight, resizeType);
        }

        /// <summary>
        /// Returns list of all child tiles of a subcategory recursively
        /// </summary>
        /// <param name="parent">subcategory where childs shoud be searched</param>
        protected List<T> AllChildren<T>(FrameworkElement parent, Func<DependencyObject, bool> whereFunction = null) where T : class
        {
            // A null parent yields null rather than an empty list, unlike a parent with no
            // children.
            if (parent == null) return null;

            List<T> resultList = new List<T>();
            // A depth-first walk: each matching element is added before its own descendants. A
            // child that fails whereFunction is skipped along with its entire subtree.
            for (int i = 0, count = VisualTreeHelper.GetChildrenCount(parent); i < count; ++i)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (whereFunction == null || whereFunction(child) == true)
                {
                    if (child is T)
                    {
                        resultList.Add((child as T));
                    }
                    if (child is FrameworkElement)
                    {
                        resultList.AddRange(this.AllChildren<T>((child as FrameworkElement), whereFunction));
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Function to retrieve all not null child tiles
        /// </summary>
        protected List<VMTileBase> GetAllChildTiles(List<UserControl> subcategoryChildren)
        {
            List<VMTileBase> allChildTiles = new List<VMTileBase>();
            VMTileBase child = null;
            // Single-column containers are skipped as tiles, but AllChildren has already walked
            // into them, so the controls inside them are still collected; controls whose
            // DataContext is not a VMTileBase are dropped.
            foreach (UserControl child1 in subcategoryChildren)
            {
                child = null;
                if (!(child1 is VMSingleColumnContainer))
                {
                    child = (child1.DataContext as VMTileBase);
                }
                if (child != null)
                {
                    allChildTiles.Add(child);
                }
            }
            return allChildTiles;
        }


        /// <summary>
        /// Loaded can fire more than once. The empty-panel check means the pane is added and
        /// handlers are attached only the first time; if ExtendPresentation returns null, the panel
        /// stays empty and the setup runs again on the next Loaded.
        /// </summary>
        protected void template_Loaded(object sender, RoutedEventArgs e)
        {
            var template = sender as VMSubCategoryTemplate;
            StackPanel panel = template.ExtensionPanel;
            if (panel.Children.Count == 0)
            {
                var pane = _presentationProvider.ExtendPresentation(_viewModelServices.GetActionCenter(), template.SubCategoryData.ExtensionId);
                if (pane != null)
                {
                    panel.Children.Add(pane);
                }

                // Children are collected only after the pane has been added, since they live
                // inside that pane's visual tree.
                List<UserControl> children = AllChildren<UserControl>(panel, null);

                template.SubCategoryData.allChildTiles = GetAllChildTiles(children);

                //Property changed event handler for options
                foreach (VMTileBase child in template.SubCategoryData.allChildTiles)
                {
                    // Both each supported option item and the option tile itself report changes to
                    // the summary, so the summary can react to either.
                    if (child is VMOptionTileBase)
                    {
                        foreach (OptionItem options in (child as VMOptionTileBase).SupportedOptions)
                        {
                            options.PropertyChanged += template.SubCategoryData.Summary.tile_PropertyChanged;
                        }
                        child.PropertyChanged += template.SubCategoryData.Summary.tile_PropertyChanged;
                    }
                }

                //Property changed for combobox and listbox
                foreach (VMTileBase child in template.SubCategoryData.allChildTiles)
                {
                    // Combo box and list box tiles get a reference to their parent data, and the
                    // extension is marked hidden so the initial state is collapsed.
                    if (child is VMComboBoxTile)
                    {
                        (child as VMComboBoxTile).ParentSubCategoryData = template.SubCategoryData;
                        (child as VMComboBoxTile).ParentSubCategoryData.IsExtensionVisible = false;
                    }
                    if (child is VMListBoxTile)
                    {
                        (child as VMListBoxTile).ParentSubCategoryData = template.SubCategoryData;
                        (child as VMListBoxTile).ParentSubCategoryData.IsExtensionVisible = false;
                    }
                }
                // State is decided only after allChildTiles has been filled, since
                // SetSubCategoryState reads the children's enabled flags; the summary state is
                // refreshed afterwards.
                SetSubCategoryState(template.SubCategoryData);
                template.SubCategoryData.Summary.SetSummaryState();
            }
        }

        /// <summary>
        /// Handle on clicking of a category header(open/close)
        /// </summary>
        protected void OnSubCategoryClicked(object param)
        {
            // If the id is unknown, TryGetValue sets selectedTemplate to null and the click has no
            // effect.
            string CategoryId = param.ToString();
            if (_templates.TryGetValue(CategoryId, out selectedTemplate))
            {
                if (this._openCategory != null)
                {
                    Windows.UI.Xaml.Media.Animation.Storyboard hideExtension = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this._openCategory.ExtensionPanel).Resources["hideExtension"];
                    Windows.UI.Xaml.Media.Animation.Storyboard showCategory = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this._openCategory.HeaderGrid).Resources["showCategory"];
                    Windows.UI.Xaml.Media.Animation.Storyboard hideExtensionNoAnimation = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this._openCategory.ExtensionPanel).Resources["hideExtensionNoAnimation"];
                    Windows.UI.Xaml.Media.Animation.Storyboard showCategoryNoAnimation = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this._openCategory.HeaderGrid).Resources["showCategoryNoAnimation"];

                    // When ShowHeader is false, the header grid is hidden while a template is
                    // open, so collapsing it must also replay the show-category storyboard.
                    if (noAnimations)
                    {
                        hideExtensionNoAnimation.Begin();
                        if (!_openCategory.SubCategoryData.ShowHeader)
                        {
                            showCategoryNoAnimation.Begin();
                        }
                        var subCategoryData1 = this._openCategory.DataContext;
                        (subCategoryData1 as SubCategoryData).IsExtensionVisible = false;
                    }
                    else
                    {
                        hideExtension.Begin();
                        if (!_openCategory.SubCategoryData.ShowHeader)
                        {
                            showCategory.Begin();
                        }
                        var subCategoryData1 = this._openCategory.DataContext;
                        (subCategoryData1 as SubCategoryData).IsExtensionVisible = false;
                    }

                    // Clicking the open template again only closes it. The summary returns to the
                    // cached summaryHeight, and nothing is reopened.
                    if (object.ReferenceEquals(this._openCategory, selectedTemplate))
                    {
                        this._openCategory = null;
                        this.selectedTemplateParent = ((FrameworkElement)(((FrameworkElement)this.selectedTemplate).Parent as StackPanel)).DataContext as VMSummaryTileBase;
                        if (this.summaryHeight == 0)
                            this.summaryHeight = ((FrameworkElement)this.selectedTemplateParent._extensionPanelParent).ActualHeight;
                        this.ResizeSummaryParent(this.summaryHeight, ResizeType.SUBCATEGORY);
                        return;
                    }
                }
                // The extension panel is measured with unbounded size and arranged at its desired
                // size, so its ActualHeight reflects the full content before it is shown.
                selectedTemplate.ExtensionPanel.Measure(new Windows.Foundation.Size(double.PositiveInfinity, double.PositiveInfinity));
                selectedTemplate.ExtensionPanel.Arrange(new Windows.Foundation.Rect(new Windows.Foundation.Point(0, 0), selectedTemplate.ExtensionPanel.DesiredSize));

                var subCategoryData = this.selectedTemplate.DataContext;
                (subCategoryData as SubCategoryData).ExtensionHeight = this.selectedTemplate.ExtensionPanel.ActualHeight;
                resizeHeight = (subCategoryData as SubCategoryData).ExtensionHeight;
                (subCategoryData as SubCategoryData).HeaderHeight = this.selectedTemplate.HeaderButton.ActualHeight;
                Windows.UI.Xaml.Media.Animation.Storyboard showExtension = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this.selectedTemplate.ExtensionPanel).Resources["showExtension"];
                Windows.UI.Xaml.Media.Animation.Storyboard hideCategory = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this.selectedTemplate.HeaderGrid).Resources["hideCategory"];

                Windows.UI.Xaml.Media.Animation.Storyboard showExtensionNoAnimation = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this.selectedTemplate.ExtensionPanel).Resources["showExtensionNoAnimation"];
                Windows.UI.Xaml.Media.Animation.Storyboard hideCategoryNoAnimation = (Windows.UI.Xaml.Media.Animation.Storyboard)((FrameworkElement)this.selectedTemplate.HeaderGrid).Resources["hideCategoryNoAnimation"];

                this.selectedTemplateParent = ((FrameworkElement)(((FrameworkElement)this.selectedTemplate).Parent as StackPanel)).DataContext as VMSummaryTileBase;
                if (this.summaryHeight == 0)
                    this.summaryHeight = ((FrameworkElement)this.selectedTemplateParent._extensionPanelParent).ActualHeight;
                // Target height = collapsed summary height − hidden header height + extension
                // height. For example, 400 − 48 + 200 = 552 when the header hides, and 400 + 200 =
                // 600 when ShowHeader is true.
                this.resizeHeight = (this.summaryHeight - (selectedTemplate.SubCategoryData.ShowHeader ? 0 : ((FrameworkElement)this.selectedTemplate.HeaderGrid).ActualHeight)) + resizeHeight;

                // The parent is resized before the show storyboards start, so the summary already
                // has room for the expanding extension.
                this.ResizeSummaryParent(this.resizeHeight, ResizeType.SUBCATEGORY);
                if (noAnimations)
                {
                    showExtensionNoAnimation.Begin();
                    if (!selectedTemplate.SubCategoryData.ShowHeader)
                    {
                        hideCategoryNoAnimation.Begin();
                    }
                    var subCategoryData1 = this.selectedTemplate.DataContext;
                    (subCategoryData1 as SubCategoryData).IsExtensionVisible = true;
                }
                else
                {
                    showExtension.Begin();
                    if (!selectedTemplate.SubCategoryData.ShowHeader)
                    {
                        hideCategory.Begin();
                    }
                    var subCategoryData1 = this.selectedTemplate.DataContext;
                    (subCategoryData1 as SubCategoryData).IsExtensionVisible = true;
                }
                // Recorded last, so the next click knows which template to collapse.
                this._openCategory = selectedTemplate;
            }
        }

        /// <summary>
        /// Function to show the presentation of the subcategory tile
        /// </summary>
        /// <param id="panel">panel of Collection type</param>
        /// <Target>MFD/LFD</Target>
        public override void BuildPresentation(Panel panel)
        {
            // The panel is stored before BuildUI runs, and BuildUI is overridable, as in the
            // Loaded Stock tile.
            _panel = panel;
            this.BuildUI();
        }

        /// <summary>
        /// Used to open the subcategory from the category/option.
        /// </summary>
        /// <param name="categoryId">category id</param>
        internal void OpenSubCategory(string categoryId)
        {
            // Goes through the same click path, so calling this for a subcategory that is already
            // open closes it instead.
            this.OnSubCategoryClicked(categoryId);
        }

    }
}
