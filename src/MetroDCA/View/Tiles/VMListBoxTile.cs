/*
 * Builds a list-box tile for one option feature and keeps the list, the bound feature value and
 * each item's extension panel in step. BuildUI creates the VMListBoxTemplate, hooks selection and
 * layout events, adds it to the panel and selects the item matching the bound value. When the user
 * picks an item, listBox_SelectionChanged writes its value to the data binding, hides the
 * extension panels of the items that lost selection, and shows the new item's panel while resizing
 * the enclosing sub-category or summary tile. Every layout pass fills empty "ExtensionStackPanel"
 * elements with extension tiles and, once ParentSubCategoryData is set, ties the list's enabled
 * state to that parent's IsExtensionVisible flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Windows.UI.Xaml.Media.Animation;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Windows.UI.Input;
using Windows.UI.Xaml.Input;
using Obrefen.Printers.Extensions.Common.Action;
using Obrefen.Printers.Extensions.Common.Utility;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    internal class VMListBoxTile : VMOptionTileBase
    {
        /// <summary>
        /// Set only in BuildUI from the molecule label's display string; stays null when the label
        /// has no base string.
        /// </summary>
        private string _label;
        /// <summary>
        /// Height of the summary tile's extension panel parent, captured on the first expansion
        /// inside a summary tile; zero means not yet captured.
        /// </summary>
        private double _summaryHeight;
        private VMPresentationProvider _presentationProvider;
        private SubCategoryData _parentSubCategoryData;

        public VMListBoxTile(OptionMoleculeData data, OptionFeatureDataBinding dataBinding, global::Obrefen.Printers.Extensions.Common.Interfaces.IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
            : base(data, dataBinding, viewModelServices)
        {
            this._presentationProvider = presentationProvider;
        }

        #region Properties

        public string Label
        {
            get
            {
                return this._label;
            }
        }

        public double SummaryHeight
        {
            get
            {
                return this._summaryHeight;
            }
            set
            {
                // The setter raises no change notification, so bindings on SummaryHeight are not
                // refreshed.
                if (this._summaryHeight != value)
                {
                    this._summaryHeight = value;
                }
            }
        }

        public SubCategoryData ParentSubCategoryData
        {
            get
            {
                return this._parentSubCategoryData;
            }
            // Setting this does not subscribe to the parent's changes; the next LayoutUpdated pass
            // attaches that handler once and applies the enabled state.
            set
            {
                this._parentSubCategoryData = value;
                OnPropertyChanged("ParentSubCategoryData");
            }
        }
        #endregion

        #region Class Methods

        public override void BuildUI()
        {
            if (this._moleculeData.Label.BaseString != null)
            {
                this._viewModelServices.GetStringRequestManager().UpdateDisplayString(this._moleculeData.Label);
                this._label = this._moleculeData.Label.DisplayString;
            }

            // The template binds to this tile, so its bindings read Label and the other members
            // here.
            listMoleculeControl = new VMListBoxTemplate();
            listMoleculeControl.DataContext = this;

            // Hook events
            _listBox = listMoleculeControl.TemplateListBox;
            _listBox.SelectionChanged += new SelectionChangedEventHandler(listBox_SelectionChanged);
            _listBox.LayoutUpdated += _listBox_LayoutUpdated;

            // _panel must already be assigned before BuildUI runs.
            _panel.Children.Add(listMoleculeControl);

            // Runs after SelectionChanged is hooked; UpdateControlSelectedItem sets
            // _currentSelectedItem first, so the handler sees the same item and does not write the
            // value back.
            UpdateControlSelectedItem();
            // Does nothing while ParentSubCategoryData is null; the layout handler repeats it once
            // the parent is known.
            SetListBoxIsEnabled();
        }

        private VMListBoxTemplate listMoleculeControl = null;
        private ListBox _listBox = null;

        /// <summary>
        /// A ListBox raises no SelectionChanged when the already selected item is clicked again, so
        /// this pointer handler lets that item rerun its action and extension display; sender is
        /// either the item's Grid, whose DataContext is the OptionItem, or the OptionItem itself.
        /// </summary>
        public void ListBoxSelectionChangedToSelectedItem(object sender, PointerRoutedEventArgs e)
        {
            OptionItem selection;
            Grid grid = sender as Grid;
            if (grid != null)
            {
                selection = grid.DataContext as OptionItem;
            }
            else
            {
                selection = sender as OptionItem;
            }

            // Items that are not selected are ignored.
            if (selection.IsSelected)
            {
                ProcessListBoxItemSelection(selection);
            }

        }

        #region ListBox
        /// <summary>
        /// LayoutUpdated fires on every layout pass, so this flag keeps the parent's
        /// PropertyChanged handler from being attached more than once.
        /// </summary>
        bool ParentSubCategoryDataPropertyChangedHandlerAdded = false;
        private void ParentSubCategoryData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsExtensionVisible")
            {
                SetListBoxIsEnabled();
            }
        }

        private void SetListBoxIsEnabled()
        {
            // A null parent leaves IsEnabled unchanged; a hidden extension always disables the
            // list, otherwise it follows IsControlEnabled.
            if (ParentSubCategoryData != null)
            {
                if (ParentSubCategoryData.IsExtensionVisible)
                {
                    listMoleculeControl.TemplateListBox.IsEnabled = IsControlEnabled;
                }
                else
                {
                    listMoleculeControl.TemplateListBox.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Item containers exist only after layout, so extension tiles are created here rather than
        /// in BuildUI.
        /// </summary>
        private void _listBox_LayoutUpdated(object sender, object e)
        {
            //Initialize all extensions, if they are needed
            if (this._listBox.Items.Count != 0)
            {
                foreach (var op in this._listBox.Items)
                {
                    OptionItem itm = op as OptionItem;
                    if (itm.Data.Action != null)
                    {
                        // EXTEND_PRESENTATION items always get an extension;
                        // EXTEND_PRESENTATION_CONDITIONAL items only when the extension manager
                        // reports their container as needed.
                        if (itm.Data.Action.Request == ActionRequest.EXTEND_PRESENTATION ||
                            (itm.Data.Action.Request == ActionRequest.EXTEND_PRESENTATION_CONDITIONAL &&
                                this._viewModelServices.GetExtensionManager().IsExtensionNeeded(itm.Data.Action.ContainerId)))
                        {
                            // ContainerFromItem gives null for items without a generated
                            // container; those are retried on later layout passes.
                            ListBoxItem lbi = (ListBoxItem)_listBox.ItemContainerGenerator.ContainerFromItem(itm);
                            if (lbi != null)
                            {
                                StackPanel sp = (StackPanel)FindVisualChildByName(lbi, "ExtensionStackPanel");
                                // Adding only to an empty panel means each container receives its
                                // extension tile once, even though this runs on every pass.
                                if (sp != null && sp.Children.Count == 0)
                                {
                                    TileContainerBase tcb = this._presentationProvider.ExtendPresentation(this._viewModelServices.GetActionCenter(), itm.Data.Action.ContainerId);
                                    if (tcb != null)
                                    {
                                        sp.Children.Add(tcb);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (ParentSubCategoryData != null && ParentSubCategoryDataPropertyChangedHandlerAdded == false)
            {
                ParentSubCategoryData.PropertyChanged += new PropertyChangedEventHandler(ParentSubCategoryData_PropertyChanged);
                SetListBoxIsEnabled();
                ParentSubCategoryDataPropertyChangedHandlerAdded = true;
            }
        }

        protected override void UpdateControlSelectedItem()
        {
            if(_listBox != null)
            {
                try
                {
                    // Assigned before SelectedItem so the resulting SelectionChanged finds
                    // selection equal to _currentSelectedItem and skips writing to the binding.
                    this._currentSelectedItem = GetCurrentValueAsItemInCollection();

                    if(_listBox.SelectedItem != _currentSelectedItem)
                    {
                        _listBox.SelectedItem = _currentSelectedItem;
                    }
                }
                catch { }
            }
        }

        protected override void OnValueStatesChanged()
        {
            UpdateValueStates();
            ControlTemplate ct = _listBox.Template;
            // Clearing and restoring the same template makes the list box apply it again, so the
            // items are redrawn with the updated value states.
            _listBox.Template = null;
            _listBox.Template = ct;
        }
        #endregion
        #region ListBox Selection Events
        /// <summary>
        /// Example: with A selected the user picks B; A.IsSelected becomes false, B becomes
        /// current, B's value is written to the binding, A's open extension is hidden, B's action
        /// and extension are processed, and B.IsSelected becomes true.
        /// </summary>
        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if(lb != null)
            {
                OptionItem selection = (OptionItem)lb.SelectedItem;
                if(selection != null && selection != this._currentSelectedItem)
                {
                    if(this._currentSelectedItem != null)
                    {
                        this._currentSelectedItem.IsSelected = false;
                    }

                    this._currentSelectedItem = selection;

                    // The feature is marked as user-changed only for the duration of the write, so
                    // listeners reacting to the new value can tell it came from the user.
                    this._viewModelServices.SetFeatureChangedByUser(this._dataBinding.FeatureEnum);
                    this._dataBinding.SetCurrentValue(selection.Data.ValueEnum);
                    this._viewModelServices.ClearFeatureChangedByUser(this._dataBinding.FeatureEnum);

                    this.HandleSelectionLoss(e.RemovedItems);
                    this.ProcessListBoxItemSelection(selection);

                    selection.IsSelected = true;
                }
            }
        }

        private void ProcessListBoxItemSelection(OptionItem selection)
        {
            // EXTEND_PRESENTATION actions are handled by building extension tiles in the layout
            // handler; every other action goes to HandleOptionAction.
            if (selection.Data.Action != null && selection.Data.Action.Request != ActionRequest.EXTEND_PRESENTATION)
            {
                HandleOptionAction(selection.Data.Action); 
            }

            ListBoxItem lbi = this._listBox.ItemContainerGenerator.ContainerFromItem(selection) as ListBoxItem;
            StackPanel extensionStackPanel = (StackPanel)this.FindVisualChildByName(lbi, "ExtensionStackPanel");
            Button headerButton = (Button)this.FindVisualChildByName(lbi, "headerButton");
            
            // Only a collapsed panel, with Height 0, is expanded; an already open panel is left
            // alone.
            if (extensionStackPanel != null && extensionStackPanel.Height == 0)
            {
                // The parent's DataContext decides which tile grows: a SubCategoryData resizes its
                // sub-category tile, a VMSummaryTileBase resizes the summary.
                SubCategoryData subCatData = ((FrameworkElement)this.listMoleculeControl.Parent).DataContext as SubCategoryData;
                VMSummaryTileBase summaryTile = ((FrameworkElement)this.listMoleculeControl.Parent).DataContext as VMSummaryTileBase;

                if (subCatData != null)
                {
                    VMSubCategoryTile subCategoryTile = subCatData.SubCategoryTile;

                    // The list box height is captured once on the first expansion and reused as
                    // the base; example: list 200, extension 80, shown header 40 gives 320.
                    if (subCategoryHeight == 0)
                    {
                        subCategoryHeight = listMoleculeControl.TemplateListBox.ActualHeight;
                    }

                    double visibleExtensionHt = subCategoryHeight + extensionStackPanel.ActualHeight;
                    if (subCatData.ShowHeader && headerButton != null)
                    {
                        visibleExtensionHt += headerButton.ActualHeight;
                    }

                    subCategoryTile.ResizeSubCategory(visibleExtensionHt, extensionStackPanel.ActualHeight, ResizeType.LISTBOXITEM, extensionStackPanel.Children.Count);
                }
                else if (summaryTile != null)
                {
                    if (SummaryHeight == 0)
                    {
                        SummaryHeight = summaryTile._extensionPanelParent.ActualHeight;
                    }

                    // Example: SummaryHeight 300, previous extension 80, new extension 50 gives
                    // 270, and lastExtensionHeight becomes 50 for the next selection.
                    double resizeNeeded = SummaryHeight + extensionStackPanel.ActualHeight - lastExtensionHeight;
                    lastExtensionHeight = extensionStackPanel.ActualHeight;
                    summaryTile.ResizeSummary(resizeNeeded, ResizeType.LISTBOXITEM);
                    
                }
                selection.ExtendedHeight = extensionStackPanel.ActualHeight;
                // The extension panel must define a "showExtension" storyboard resource; the
                // item's ExtendedHeight is recorded just before it starts.
                Storyboard showExtension = (Storyboard)extensionStackPanel.Resources["showExtension"];
                showExtension.Begin();
            }
        }
        /// <summary>
        /// Base heights for resizing: the list height captured on the first sub-category expansion,
        /// and the last extension height used in the summary calculation.
        /// </summary>
        double subCategoryHeight = 0;
        double lastExtensionHeight = 0;
        /// <summary>
        /// Depth-first search: each child is tested by Name before its own subtree is searched, and
        /// the first match is returned; gives null when nothing matches.
        /// </summary>
        private FrameworkElement FindVisualChildByName(DependencyObject obj, string name)
        {
            FrameworkElement result = null;

            int numberOfChildren = VisualTreeHelper.GetChildrenCount(obj);

            for (int i = 0; i < numberOfChildren; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                var element = child as FrameworkElement;
                if (element != null && element.Name == name)
                {
                    return element;
                }

                result = this.FindVisualChildByName(child, name);

                if (result != null)
                {
                    break;
                }
            }

            return result;
        }

        private void HandleSelectionLoss(IList<object> unselectedItemList)
        {
            // Each item whose extension panel is expanded (non-zero Height) records its current
            // height and starts the panel's "hideExtension" storyboard; collapsed panels are
            // skipped.
            foreach (var item in unselectedItemList)
            {
                OptionItem itm = (OptionItem)item;
                ListBoxItem lbi = this._listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                if (lbi != null)
                {
                    StackPanel sp = (StackPanel)this.FindVisualChildByName(lbi, "ExtensionStackPanel");
                    if (sp != null && sp.Height != 0)
                    {
                        itm.ExtendedHeight = sp.ActualHeight;
                        Storyboard hideExtension = (Storyboard)sp.Resources["hideExtension"];
                        hideExtension.Begin();
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
