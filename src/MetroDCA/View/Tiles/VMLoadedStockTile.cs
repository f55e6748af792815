/*
 * Shows the paper stocks the device reports as loaded in a selectable list and keeps the selection
 * in step with the current size, type and color settings. The constructor loads the stock data at
 * once when bidirectional status is available. Otherwise it waits for a status change and loads
 * the data then, on the UI thread. BuildPresentation stores the panel, builds the list and
 * subscribes to the media bindings, so setting changes move the highlighted item. A user pick is
 * sent out as a SELECT_LOADED_STOCK action; a selection moved to match the settings sends none.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.UI.ViewManagement;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    internal class VMLoadedStockTile : VMTileBase, ISummaryTile
    {
        double _summaryHeight;
        SubCategoryData _parentSubCategoryData;
        SummaryMoleculeData _data;
        OptionFeatureDataBinding _sizeBinding;
        OptionFeatureDataBinding _typeBinding;
        OptionFeatureDataBinding _colorBinding;
        OptionFeatureDataBinding _trayBinding;
        VMLoadedStockTemplate _loadedStockList;
        ListBox _listBox;
        VMPresentationProvider _presentationProvider;

        bool _isEnabled = true;
        bool _isControlEnabled = true;
        /// <summary>
        /// Set once the parent's PropertyChanged handler is attached, so the frequent LayoutUpdated
        /// events attach it only once.
        /// </summary>
        bool ParentSubCategoryDataPropertyChangedHandlerAdded;

        /// <summary>
        /// Stocks shown in the list, in device order with duplicates dropped; LoadStockData only
        /// ever appends to it.
        /// </summary>
        ObservableCollection<LoadedStock> _loadedStocks = new ObservableCollection<LoadedStock>();
        /// <summary>
        /// The last stock selected, either by the user or by syncing to the current settings;
        /// OnStockSelected compares against it to tell a real pick from a programmatic one.
        /// </summary>
        LoadedStock _currentSelectedStock;

        public VMLoadedStockTile(SummaryMoleculeData data, Dictionary<ObbeNo.DataModelIdsClr.FeatureEnum, DataBindingBase> dataBindings, global::Obrefen.Printers.Extensions.Common.Interfaces.IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
            : base(viewModelServices)
        {
            _data = data;

            // Each of these four is null when the feature has no entry or the entry is not an
            // option binding; the color and tray bindings are checked for null before use.
            _sizeBinding = GetBindingForFeature(dataBindings, ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_MEDIA_SIZE_OPTION);
            _typeBinding = GetBindingForFeature(dataBindings, ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE);
            _colorBinding = GetBindingForFeature(dataBindings, ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_MEDIA_COLOR);
            _trayBinding = GetBindingForFeature(dataBindings, ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_INPUT_TRAY);

            _presentationProvider = presentationProvider;
            // The template gets this tile as its DataContext, so its bindings resolve against this
            // tile's properties.
            _loadedStockList = new VMLoadedStockTemplate();
            _loadedStockList.DataContext = this;
            // Without bidirectional status there is no stock list yet, so the status event handler
            // loads it once status becomes available.
            if (_viewModelServices.GetStatusProvider().GetBidiState() != DeviceStatusDataSource.BidiState.BIDI_AVAILABLE)
            {
                _viewModelServices.GetStatusProvider().DeviceStatusDataChanged += OnDeviceStatusDataChanged;
            }
            else
            {
                LoadStockData();
            }
        }

        /// <summary>
        /// Stores the value without raising a change notification.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                }
            }
        }

        /// <summary>
        /// Raises change notifications for both IsControlEnabled and IsEnabled, so views bound to
        /// either name refresh.
        /// </summary>
        public bool IsControlEnabled
        {
            get
            {
                return _isControlEnabled;
            }
            private set
            {
                if (_isControlEnabled != value)
                {
                    _isControlEnabled = value;
                    OnPropertyChanged("IsControlEnabled");
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public double SummaryHeight
        {
            get
            {
                return _summaryHeight;
            }
            set
            {
                if (_summaryHeight != value)
                {
                    _summaryHeight = value;
                }
            }
        }

        public SubCategoryData ParentSubCategoryData
        {
            get
            {
                return _parentSubCategoryData;
            }
            set
            {
                _parentSubCategoryData = value;
                OnPropertyChanged("ParentSubCategoryData");
            }
        }

        public ObservableCollection<LoadedStock> LoadedStockCollection
        {
            get
            {
                return _loadedStocks;
            }
            private set
            {
                _loadedStocks = value;
                OnPropertyChanged("LoadedStockCollection");
            }
        }

        /// <summary>
        /// Needs _panel already set, as BuildPresentation does. The initial selection and enabled
        /// state are applied here only when stock data could already be loaded; otherwise
        /// OnDeviceStatusDataChanged applies them later.
        /// </summary>
        public void BuildUI()
        {
            _listBox = _loadedStockList.TemplateListBox;
            _listBox.SelectionChanged += OnStockSelected;
            _listBox.LayoutUpdated += _listBox_LayoutUpdated;
            _panel.Children.Add(_loadedStockList);
            if (_viewModelServices.GetStatusProvider().GetBidiState() == DeviceStatusDataSource.BidiState.BIDI_AVAILABLE)
            {
                UpdateControlSelectedItem();
                SetListBoxIsEnabled();
            }
        }

        /// <summary>
        /// The sender is either a Grid whose DataContext is the stock, or the stock itself. Only an
        /// item that is already selected resends its selection action, so tapping the current stock
        /// again reapplies it even though SelectionChanged does not fire for it.
        /// </summary>
        public void ListBoxSelectionChangedToSelectedItem(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            Grid grid = sender as Grid;
            LoadedStock loadedStock;
            if (grid != null)
            {
                loadedStock = grid.DataContext as LoadedStock;
            }
            else
            {
                loadedStock = sender as LoadedStock;
            }
            if (loadedStock.IsSelected)
            {
                ProcessListBoxItemSelection(loadedStock);
            }
        }

        /// <summary>
        /// Reacts only to IsExtensionVisible, the one parent property that decides whether the list
        /// accepts input.
        /// </summary>
        private void ParentSubCategoryData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsExtensionVisible")
            {
                SetListBoxIsEnabled();
            }
        }
        /// <summary>
        /// The list accepts input only when the parent extension is visible and IsControlEnabled is
        /// true. With no parent set, the enabled state is left as it is.
        /// </summary>
        private void SetListBoxIsEnabled()
        {
            if (ParentSubCategoryData != null)
            {
                if (ParentSubCategoryData.IsExtensionVisible)
                {
                    _loadedStockList.TemplateListBox.IsEnabled = IsControlEnabled;
                }
                else
                {
                    _loadedStockList.TemplateListBox.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// ParentSubCategoryData may be assigned after the list is built, so the layout pass is
        /// used to attach to it once it exists and to apply the enabled state right away.
        /// </summary>
        private void _listBox_LayoutUpdated(object sender, object e)
        {
            if (ParentSubCategoryData != null)
            {
                if (!ParentSubCategoryDataPropertyChangedHandlerAdded)
                {
                    ParentSubCategoryData.PropertyChanged += ParentSubCategoryData_PropertyChanged;
                    SetListBoxIsEnabled();
                    ParentSubCategoryDataPropertyChangedHandlerAdded = true;
                }
            }
        }

        /// <summary>
        /// _currentSelectedStock is updated before SelectedItem is assigned, so the
        /// SelectionChanged event this triggers finds the same item in OnStockSelected and sends no
        /// action. A null match clears the selection. Any exception thrown here is caught and
        /// ignored.
        /// </summary>
        private void UpdateControlSelectedItem()
        {
            if (_listBox != null)
            {
                try
                {
                    _currentSelectedStock = GetCurrentValueAsItemInCollection();
                    if (_listBox.SelectedItem != _currentSelectedStock)
                    {
                        _listBox.SelectedItem = _currentSelectedStock;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the first stock whose size and type equal the current values. Color is compared
        /// only when the color binding exists and its value is not VAL_UNSPECIFIED. For example,
        /// with size and type matching and color unspecified, the first such stock is returned
        /// whatever its color. Returns null when nothing matches.
        /// </summary>
        private LoadedStock GetCurrentValueAsItemInCollection()
        {
            ObbeNo.DataModelIdsClr.ValueEnum sizeCurrentValue = _sizeBinding.CurrentValue;
            ObbeNo.DataModelIdsClr.ValueEnum typeCurrentValue = _typeBinding.CurrentValue;
            ObbeNo.DataModelIdsClr.ValueEnum colorCurrentValue = _colorBinding != null ? _colorBinding.CurrentValue : ObbeNo.DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED;
            foreach (LoadedStock stock in _loadedStocks)
            {
                if (sizeCurrentValue == stock.StockData.Size)
                {
                    if (typeCurrentValue == stock.StockData.Type)
                    {
                        if (colorCurrentValue != ObbeNo.DataModelIdsClr.ValueEnum.VAL_UNSPECIFIED)
                        {
                            if (colorCurrentValue != stock.StockData.Color)
                            {
                                continue;
                            }
                        }
                        return stock;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Populates the model with the data from the device
        /// </summary>
        private void LoadStockData()
        {
            // A null list leaves the collection unchanged. Each call only appends stocks not
            // already present, so a repeated status change does not duplicate entries.
            List<global::Obrefen.Printers.Extensions.Common.ViewModel.LoadedStockData> loadedStocks = _viewModelServices.GetStatusProvider().GetLoadedStocks();
            if (loadedStocks == null)
            {
                return;
            }

            foreach (global::Obrefen.Printers.Extensions.Common.ViewModel.LoadedStockData loadedStock in loadedStocks)
            {
                // Skips stocks that are already listed or that sit in a tray the tray binding does
                // not support.
                if (IsUniqueLoadedStock(loadedStock))
                {
                    // The string request manager turns each feature value into its display string,
                    // which is read back from the StringData passed in.
                    StringData sizeStringData = new StringData();
                    sizeStringData.Request = StringRequest.FROM_DATA_MODEL;
                    _viewModelServices.GetStringRequestManager().UpdateDisplayString(sizeStringData, new FeatureIdentifierClr(ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_MEDIA_SIZE_OPTION), loadedStock.Size, DisplayContext.UNSPECIFIED);
                    StringData typeStringData = new StringData();
                    typeStringData.Request = StringRequest.FROM_DATA_MODEL;
                    _viewModelServices.GetStringRequestManager().UpdateDisplayString(typeStringData, new FeatureIdentifierClr(ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE), loadedStock.Type, DisplayContext.UNSPECIFIED);
                    // When the stock has no color, the color StringData is passed on without a
                    // display string request.
                    StringData colorStringData = new StringData();
                    if (loadedStock.Color != null)
                    {
                        colorStringData.Request = StringRequest.FROM_DATA_MODEL;
                        _viewModelServices.GetStringRequestManager().UpdateDisplayString(colorStringData, new FeatureIdentifierClr(ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_MEDIA_COLOR), loadedStock.Color.Value, DisplayContext.UNSPECIFIED);
                    }

                    //Get the Options for Media Color
                    SummaryItemData data = _data.SummaryData.GetSummaryItemDataForFeature(ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_MEDIA_COLOR);
                    SummaryItemWithOptionsData summaryItemWithOptionsData = data as SummaryItemWithOptionsData;
                    ImageData ImageColorData;
                    BitmapImage colorImage;
                    // The base image is the option image for the stock's color. It falls back to
                    // the white paper image when the stock has no color or no option matches.
                    if (loadedStock.Color != null)
                    {
                        ImageColorData = FindOptionImage(loadedStock.Color.Value, summaryItemWithOptionsData.Options);
                        if (ImageColorData != null)
                        {
                            colorImage = ImageData.GetBitmapImage(ImageColorData.Source, false);
                        }
                        else
                        {
                            ImageColorData = new ImageData();
                            ImageColorData.Source = "Paper_OtherColor_White.png";
                            colorImage = ImageData.GetBitmapImage(ImageColorData.Source, false);
                        }
                    }
                    else
                    {
                        ImageData imageColorData = new ImageData();
                        imageColorData.Source = "Paper_OtherColor_White.png";
                        colorImage = ImageData.GetBitmapImage(imageColorData.Source, false);
                    }


                    // The overlay image comes from the type option matching the stock's type, and
                    // it is null when no option matches.
                    data = _data.SummaryData.GetSummaryItemDataForFeature(ObbeNo.DataModelIdsClr.FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE);
                    summaryItemWithOptionsData = data as SummaryItemWithOptionsData;
                    ImageData ImageTypeData = FindOptionImage(loadedStock.Type, summaryItemWithOptionsData.Options);
                    BitmapImage typeImage = ImageTypeData != null ? ImageData.GetBitmapImage(ImageTypeData.Source, false) : null;


                    // The color image becomes BaseImage and the type image becomes OverlayImage.
                    _loadedStocks.Add(new LoadedStock(loadedStock, sizeStringData.DisplayString, typeStringData.DisplayString, colorStringData.DisplayString, colorImage, typeImage));
                }
            }
        }

        /// <summary>
        /// If the loadedStock is not already in the LoadedStocks collection, the answer is True
        /// </summary>
        private bool IsUniqueLoadedStock(global::Obrefen.Printers.Extensions.Common.ViewModel.LoadedStockData loadedStockToTest)
        {
            // A duplicate is a stock whose size, type and color all equal those of an existing
            // entry; an entry that differs in any one of them is kept.
            foreach (LoadedStock stock in _loadedStocks)
            {
                if (loadedStockToTest.Size == stock.StockData.Size)
                {
                    if (loadedStockToTest.Type == stock.StockData.Type)
                    {
                        if (loadedStockToTest.Color == stock.StockData.Color)
                        {
                            return false;
                        }
                    }
                }
            }
            // With no tray binding the tray check is skipped and any tray is accepted.
            if(_trayBinding != null)
            {
                if (!_trayBinding.IsValueSupported(loadedStockToTest.TrayName))
                {
                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Returns the image of the first option whose value equals currentValue, or null when none
        /// does.
        /// </summary>
        private static ImageData FindOptionImage(ObbeNo.DataModelIdsClr.ValueEnum currentValue, List<OptionData> options)
        {
            foreach (OptionData option in options)
            {
                if (option.ValueEnum == currentValue)
                {
                    return option.Image;
                }
            }
            return null;
        }


        /// <summary>
        /// Ignores a null selection and a reselection of the current stock, which includes a
        /// selection set by UpdateControlSelectedItem. For a new pick, the previous stock's
        /// IsSelected is cleared, the action is sent, and then the new stock is flagged.
        /// </summary>
        private void OnStockSelected(object sender, Windows.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            if (listBox != null)
            {
                LoadedStock selectedItem = (LoadedStock)listBox.SelectedItem;
                if ((selectedItem != null) && (selectedItem != _currentSelectedStock))
                {
                    if (_currentSelectedStock != null)
                    {
                        _currentSelectedStock.IsSelected = false;
                    }
                    _currentSelectedStock = selectedItem;
                    ProcessListBoxItemSelection(selectedItem);
                    selectedItem.IsSelected = true;
                }

            }
        }

        /// <summary>
        /// Passes the raw device record, not the display strings, as the action parameter.
        /// </summary>
        private void ProcessListBoxItemSelection(LoadedStock selection)
        {
            global::Obrefen.Printers.Extensions.Common.Data.ActionData data = new global::Obrefen.Printers.Extensions.Common.Data.ActionData();
            data.Request = global::Obrefen.Printers.Extensions.Common.Data.ActionRequest.SELECT_LOADED_STOCK;
            data.Param = selection.StockData;
            _viewModelServices.GetActionCenter().TakeAction(data);
        }

        /// <summary>
        /// Searches the visual tree depth-first: each child's name is checked before its own
        /// subtree is searched, and the first match is returned. Returns null when no descendant
        /// has the name.
        /// </summary>
        private Windows.UI.Xaml.FrameworkElement FindVisualChildByName(Windows.UI.Xaml.DependencyObject obj, string name)
        {
            Windows.UI.Xaml.FrameworkElement childElement = null;
            Windows.UI.Xaml.FrameworkElement feChild;

            int children = Windows.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < children; i++)
            {
                Windows.UI.Xaml.DependencyObject child = Windows.UI.Xaml.Media.VisualTreeHelper.GetChild(obj, i);
                feChild = child as Windows.UI.Xaml.FrameworkElement;
                if (feChild != null && feChild.Name == name)
                    return feChild;

                childElement = FindVisualChildByName(child, name);
                if (childElement != null)
                    break;
            }

            return childElement;
        }

        /// <summary>
        /// Obtains the option binding for a feature.
        /// </summary>
        /// <param name="featureEnum"></param>
        /// <returns>The option binding for the provided featureEnum, or null if there is none.</returns>
        private OptionFeatureDataBinding GetBindingForFeature(Dictionary<ObbeNo.DataModelIdsClr.FeatureEnum, DataBindingBase> dataBindings, ObbeNo.DataModelIdsClr.FeatureEnum featureEnum)
        {
            DataBindingBase binding = null;
            // TryGetValue leaves binding null for a missing feature, and an entry of another
            // binding type also yields null through the as cast.
            dataBindings.TryGetValue(featureEnum, out binding);
            if (binding != null)
            {
                return binding as OptionFeatureDataBinding;
            }
            return null;
        }

        /// <summary>
        /// Only CurrentValue changes move the selection; other binding properties are ignored.
        /// </summary>
        private void OnMediaValueChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                UpdateControlSelectedItem();
            }
        }

        /// <summary>
        /// The reload runs on the list's dispatcher because it changes a collection and controls
        /// owned by the UI thread. Nothing happens until bidirectional status is available. The
        /// collection notification is raised before the selection and enabled state are reapplied.
        /// </summary>
        private async void OnDeviceStatusDataChanged(object sender, EventArgs e)
        {
            await _loadedStockList.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
            {
                if (_viewModelServices.GetStatusProvider().GetBidiState() == DeviceStatusDataSource.BidiState.BIDI_AVAILABLE)
                {
                    LoadStockData();
                    OnPropertyChanged("LoadedStockCollection");
                    UpdateControlSelectedItem();
                    SetListBoxIsEnabled();
                }
            });
        }

        /// <summary>
        /// _panel must be set before BuildUI, which adds the list to it. The media bindings are
        /// subscribed only after the list exists, so their changes always find a list box to
        /// update.
        /// </summary>
        public override void BuildPresentation(Panel panel)
        {
            _panel = panel;

            BuildUI();

            _sizeBinding.PropertyChanged += OnMediaValueChanged;
            _typeBinding.PropertyChanged += OnMediaValueChanged;
            if (_colorBinding !=null)
            {
                _colorBinding.PropertyChanged += OnMediaValueChanged;
            }
        }
    }
}
