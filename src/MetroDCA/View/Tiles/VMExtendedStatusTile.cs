/*
 * Shows the printer's extended status as three observable collections bound to a template: status
 * messages, toner levels and loaded paper per tray. BuildPresentation stores the target panel and
 * calls BuildUI. BuildUI creates the template with this tile as its data context. While the status
 * provider is still checking device status, BuildUI subscribes to DeviceStatusDataChanged and
 * fills the collections later on the template's dispatcher; otherwise it fills them at once.
 * UpdateStatus reads each source from the status provider and appends display items to the
 * matching collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Windows.ApplicationModel.Resources;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Globalization;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Constants;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Windows.UI.Xaml.Media.Imaging;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    class VMExtendedStatusTile : VMTileBase, ITile
    {              
        private VMPresentationProvider                                       _presentationProvider;
        /// <summary>
        /// The fill methods add to these fields directly, so the bound instances stay the same and
        /// the view updates through the ObservableCollection change notifications.
        /// </summary>
        protected ObservableCollection<StatusDisplayItem>                    _toners             = new ObservableCollection<StatusDisplayItem>();
        protected ObservableCollection<StatusDisplayItem>                    _printerStatusItems = new ObservableCollection<StatusDisplayItem>();
        protected ObservableCollection<ExtendedTrayStatus>                  _loadedStocks       = new ObservableCollection<ExtendedTrayStatus>();

        private VMExtendedStatusTemplate _template;

        public VMExtendedStatusTile(IViewModelServices viewModelServices, VMPresentationProvider presentationProvider) : base(viewModelServices)
        {
            _presentationProvider = presentationProvider;            
        }

        public ObservableCollection<StatusDisplayItem> TonerCollection
        {
            get
            {
                return _toners;
            }
            // Replacing the whole collection raises PropertyChanged, so bindings move to the new
            // instance; adding items needs no such call.
            private set
            {
                _toners = value;
                OnPropertyChanged("TonerCollection");
            }
        }

        public ObservableCollection<StatusDisplayItem> PrinterStatusCollection
        {
            get
            {
                return _printerStatusItems;
            }
            private set
            {
                _printerStatusItems = value;
                OnPropertyChanged("PrinterStatusCollection");
            }
        }

        public ObservableCollection<ExtendedTrayStatus> LoadedStockCollection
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
        /// Requires _panel to be set first, which BuildPresentation does. The template gets its
        /// data context before it is added to the panel.
        /// </summary>
        public void BuildUI()
        {
            _template = new VMExtendedStatusTemplate();
            _template.DataContext = this; 
            // While the bidi state is CHECKING_DEVICE_STATUS, the collections stay empty and
            // OnDeviceStatusChanged fills them when the provider reports new data.
            if (_viewModelServices.GetStatusProvider().GetBidiState() == DeviceStatusDataSource.BidiState.CHECKING_DEVICE_STATUS)
            {
                _viewModelServices.GetStatusProvider().DeviceStatusDataChanged += OnDeviceStatusChanged;
            }
            else
            {
                UpdateStatus();
            }
            _panel.Children.Add(_template);
            // The tile is enabled on both paths, including when data is still pending.
            IsEnabled = true;
        }

        /// <summary>
        /// Fills printer status, then toner, then trays. A null printer status or null toner data
        /// is skipped here; a null tray list is handled inside InitializeTrayCollection.
        /// </summary>
        private void UpdateStatus()
        {
            PrinterStatusData pData = _viewModelServices.GetStatusProvider().GetPrinterStatus();
            if (pData != null)
                InitializePrinterStatus(pData);
            
            TonerData tData = _viewModelServices.GetStatusProvider().GetTonerData();
            if (tData != null)
                InitializeTonerCollection(tData);

            InitializeTrayCollection(_viewModelServices.GetStatusProvider().GetLoadedStocks()); 
        }
        /// <summary>
        /// Populates the tray collection with tray information.
        /// </summary>
        private void InitializeTrayCollection(List<LoadedStockData> loadedStocks)
        {
            if (loadedStocks == null)
                return;
            
            ResourceLoader loader = new ResourceLoader("TextResources");

            // Each stock's size, type, color and tray values are turned into display strings by
            // the string request manager, keyed by the matching feature id. UpdateDisplayString
            // writes the result into the StringData passed in.
            foreach (var stockData in loadedStocks)
            {
                StringData sizeStringData = new StringData();
                sizeStringData.Request = StringRequest.FROM_DATA_MODEL;
                this._viewModelServices.GetStringRequestManager().UpdateDisplayString(sizeStringData, new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_SIZE_OPTION), stockData.Size, DisplayContext.UNSPECIFIED);
                // Only the size falls back to the IDS_UNKNOWN text when it resolves to an empty
                // string; type and tray strings are used as returned.
                if (sizeStringData.DisplayString == "")
                    sizeStringData.SetDisplayString(loader.GetString("IDS_UNKNOWN"));

                StringData typeStringData = new StringData();
                typeStringData.Request = StringRequest.FROM_DATA_MODEL;
                this._viewModelServices.GetStringRequestManager().UpdateDisplayString(typeStringData, new FeatureIdentifierClr(FeatureEnum.FEAT_EFFECTIVE_MEDIA_TYPE), stockData.Type, DisplayContext.UNSPECIFIED);

                StringData colorStringData = new StringData();
                // Color is optional; when it is null, no request is made and the freshly created
                // StringData is passed on as it is.
                if (stockData.Color != null)
                {
                    colorStringData.Request = StringRequest.FROM_DATA_MODEL;
                    this._viewModelServices.GetStringRequestManager().UpdateDisplayString(colorStringData, new FeatureIdentifierClr(FeatureEnum.FEAT_MEDIA_COLOR), (ValueEnum)stockData.Color, DisplayContext.UNSPECIFIED);
                }

                StringData trayStringData = new StringData();
                trayStringData.Request = StringRequest.FROM_DATA_MODEL;
                this._viewModelServices.GetStringRequestManager().UpdateDisplayString(trayStringData, new FeatureIdentifierClr(FeatureEnum.FEAT_INPUT_TRAY), stockData.TrayName, DisplayContext.UNSPECIFIED);

                // The default text is the tray string plus the level and the current culture's
                // percent symbol, e.g. level 75 gives "<tray>: 75%". The branches below replace
                // it: -3 or -1 show IDS_OK, 101 shows IDS_ERROR, and any other value below 0 or
                // above 100, such as -2 or 150, shows IDS_UNKNOWN.
                string trayLevel = trayStringData.DisplayString + ": " + stockData.TrayLevel + NumberFormatInfo.CurrentInfo.PercentSymbol;
                if (stockData.TrayLevel == -3 || stockData.TrayLevel == -1)
                    trayLevel = trayStringData.DisplayString + ": " + loader.GetString("IDS_OK");
                else if (stockData.TrayLevel == 101)
                    trayLevel = trayStringData.DisplayString + ": " + loader.GetString("IDS_ERROR");
                else if (stockData.TrayLevel < 0 || stockData.TrayLevel > 100)
                {
                    if (stockData.TrayLevel != -3 && stockData.TrayLevel != 101)
                        trayLevel = trayStringData.DisplayString + ": " + loader.GetString("IDS_UNKNOWN");
                }

                // The tray image is chosen from the raw tray name, level and paper path, not from
                // the display strings. The combined "tray: level" text goes into the trayName
                // parameter, so ExtendedTrayStatus.TrayName holds that text.
                string imagePath = StatusUtility.GetTrayImageString(stockData.TrayName, stockData.TrayLevel, stockData.PaperPath);
                _loadedStocks.Add(new ExtendedTrayStatus(sizeStringData.DisplayString, typeStringData.DisplayString, colorStringData.DisplayString, trayLevel, ImageData.GetBitmapImage(imagePath, true)));
            }
        }
        /// <summary>
        /// Populates the printer status item collection.
        /// </summary>
        private void InitializePrinterStatus(PrinterStatusData statusData)
        {
            // Each status item yields one display item: its text comes from Status and its image
            // from eStatus. The loop runs over a copy of StatusList.
            List<PrinterStatusData.StatusItem> statusItems = new List<PrinterStatusData.StatusItem>(statusData.StatusList);
            foreach (PrinterStatusData.StatusItem item in statusItems)
            {
                StatusDisplayItem displayItem = new StatusDisplayItem();
                displayItem.DisplayString = item.Status;
                displayItem.Image = StatusUtility.GetStatusImage(item.eStatus);
                _printerStatusItems.Add(displayItem);
            }
        }

        /// <summary>
        /// Marshals UpdateStatus onto the template's dispatcher because it adds to collections
        /// bound to the UI. _template is already set, since BuildUI creates it before subscribing.
        /// </summary>
        private async void OnDeviceStatusChanged(object sender, EventArgs e)
        {
            await _template.Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
            { 
                UpdateStatus();
            });
        }

        /// <summary>
        /// Adds entries in the order C, M, Y, K. Cyan, magenta and yellow appear only when they
        /// have values, so data with only black gives a single entry. Black is always added.
        /// </summary>
        private void InitializeTonerCollection(TonerData tonerData)
        {
            ResourceLoader loader = new ResourceLoader("TextResources");
            if (tonerData.Cyan.HasValue)
                _toners.Add(StatusUtility.GetTonerForColor((int)tonerData.Cyan, loader.GetString("IDS_CYAN"), "C"));
            if (tonerData.Magenta.HasValue)
                _toners.Add(StatusUtility.GetTonerForColor((int)tonerData.Magenta, loader.GetString("IDS_MAGENTA"), "M"));
            if (tonerData.Yellow.HasValue)
                _toners.Add(StatusUtility.GetTonerForColor((int)tonerData.Yellow, loader.GetString("IDS_YELLOW"), "Y"));
            _toners.Add(StatusUtility.GetTonerForColor((int)tonerData.Black, loader.GetString("IDS_BLACK"), "K"));
        }

        /// <summary>
        /// The panel must be stored before BuildUI runs, because BuildUI adds the template to it.
        /// </summary>
        public override void BuildPresentation(Panel panel)
        {
            _panel = panel;
            BuildUI();
         }
    }

    /// <summary>
    /// Holds the display values of one tray for binding. Every property is set only in the
    /// constructor.
    /// </summary>
    public class ExtendedTrayStatus
    {
        public ExtendedTrayStatus(string size, string type, string color, string trayName, BitmapImage image)
        {
            Size = size;
            Type = type;
            Color = color;
            TrayName = trayName;
            Image = image;
        }

        public string Size { get; private set; }
        public string Type { get; private set; }
        public string Color { get; private set; }
        public string TrayName { get; private set; }

        public BitmapImage Image { get; private set; }
        
    }
    
}
