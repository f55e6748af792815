/*
 * Shows printer status in a summary tile: an info message, an overall status image, toner images
 * for black and optionally cyan, magenta and yellow, and one small image per valid loaded tray.
 * UpdateStatus reads all of this from the status provider. It runs from the constructor and from
 * InitializeSummary, and, if the provider was still checking device status at initialization, on
 * each DeviceStatusDataChanged event. When bidi is available the tile becomes NORMAL and fully
 * opaque; otherwise it becomes INACTIVE and transparent. The template control only exists after
 * CreateSummaryContents, so earlier calls skip every template-dependent step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Obrefen.Printers.Extensions.Common.Data;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.ApplicationModel.Resources;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using ObbeNo.DataModelIdsClr;
using Obrefen.Printers.Extensions.Common.Molecules;
using Windows.UI.Core;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
	public class VMStatusSummaryTile : VMSummaryTileBase, ISummaryTile
    {
        /// <summary>
        /// Starts empty; a bidi-available state never writes it, so it keeps whatever message was
        /// last set.
        /// </summary>
        private string _infoMessage = "";
        protected BitmapImage _statusImage;
        private BitmapImage _blackImage;
        private BitmapImage _cyanImage;
        private BitmapImage _magentaImage;
        private BitmapImage _yellowImage;

        /// <summary>
        /// Null until CreateSummaryContents runs; every template access in this class checks for
        /// null first.
        /// </summary>
        public VMStatusSummaryTemplate _statusSummaryControl;
		
		/// <summary>
		/// UpdateStatus runs here before the template exists. The bound image properties get
		/// values, but panel visibility, tray images and message hiding are skipped until a later
		/// call.
		/// </summary>
		public VMStatusSummaryTile(SummaryMoleculeData data, Dictionary<FeatureEnum, DataBindingBase> dataBindings, IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
			: base(data, dataBindings, viewModelServices, presentationProvider)
        {
            UpdateStatus();
        }

        /// <summary>
        /// Raises a change notification only when the text actually differs.
        /// </summary>
        public string InfoMessageString {
            get { return _infoMessage; }
            set {
                if (_infoMessage != value) {
                    _infoMessage = value;
                    OnPropertyChanged("InfoMessageString");
                }
            }
        }

        public BitmapImage StatusImage {
            get { return _statusImage; }
            protected set {
                if (_statusImage != value)
                {
                    _statusImage = value;
                    OnPropertyChanged("StatusImage");
                }
            }
        }

        /// <summary>
        /// Unlike StatusImage, the toner setters raise a change notification on every assignment,
        /// even when the same image is set again.
        /// </summary>
        public BitmapImage BlackImage
        {
            get { return _blackImage; }
            protected set {
                _blackImage = value;
                OnPropertyChanged("BlackImage");
            }
        }

        public BitmapImage CyanImage
        {
            get { return _cyanImage; }
            protected set {
                _cyanImage = value;
                OnPropertyChanged("CyanImage");
            }
        }

        public BitmapImage MagentaImage
        {
            get { return _magentaImage; }
            protected set {
                _magentaImage = value;
                OnPropertyChanged("MagentaImage");
            }
        }

        public BitmapImage YellowImage
        {
            get { return _yellowImage; }
            protected set {
                _yellowImage = value;
                OnPropertyChanged("YellowImage");
            }
        }

        // Build the template. The present one is a text box with the main controls below
        protected override void CreateSummaryContents()
        {
            _statusSummaryControl = new VMStatusSummaryTemplate();
            _statusSummaryControl.DataContext = this; // needed due to child elements
            this._summaryMoleculeControl.TemplateButtonContentsPanel.Children.Add(this._statusSummaryControl);
        }

        /// <summary>
        /// An INACTIVE tile keeps its state: the base state handling is skipped entirely.
        /// </summary>
        public override void SetSummaryState()
        {
            if (_currentState == SummaryState.INACTIVE)
            {
                return;
            }
            base.SetSummaryState();
        }

        protected override void InitializeSummary()
        {
            ResourceLoader rl = new ResourceLoader(@"TextResources");
            // Gives the template button a localized automation name, so assistive tools announce
            // it as status.
            this._summaryMoleculeControl.TemplateButton.SetValue(AutomationProperties.NameProperty, rl.GetString("IDS_STATUS"));

            UpdateStatus();

			// Subscribes only while the provider is still checking. If the status is already known
			// or impossible at this point, the tile does not follow later provider changes.
			if (_viewModelServices.GetStatusProvider().GetBidiState() == DeviceStatusDataSource.BidiState.CHECKING_DEVICE_STATUS)
			{
				_viewModelServices.GetStatusProvider().DeviceStatusDataChanged += this.OnDeviceStatusChanged;
			}
        }
		
		/// <summary>
		/// UpdateStatus touches XAML elements, so it is queued on the dispatcher of the tile's
		/// control whichever thread raises the event. async void lets the handler await the
		/// dispatch without changing the event signature.
		/// </summary>
		async private void OnDeviceStatusChanged(object sender, EventArgs e)
		{
			await _summaryMoleculeControl.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
			{
				this.UpdateStatus();
			});
		}
		
        /// <summary>
        /// Order matters: the message is set first, then the overall status image, then the
        /// bidi-dependent toner, tray and visibility steps.
        /// </summary>
        private void UpdateStatus()
        {
            SetInfoMessageString();

            // Stays UNKNOWN when the provider returns no status data, so a status image is always
            // chosen.
            PrinterStatusData.AlertStatus currentStatus = PrinterStatusData.AlertStatus.UNKNOWN;
            PrinterStatusData statusData = _viewModelServices.GetStatusProvider().GetPrinterStatus();
            if (statusData != null)
            {
                currentStatus = statusData.eOverallStatus;
            }

            StatusImage = StatusUtility.GetStatusImage(currentStatus);

            if (_viewModelServices.GetStatusProvider().GetBidiState() == DeviceStatusDataSource.BidiState.BIDI_AVAILABLE)
            {
                // Set to NORMAL before UpdateToner, because UpdateToner does nothing while the
                // state is INACTIVE; a tile that starts inactive would otherwise never show toner.
                this._currentState = SummaryState.NORMAL;

                TonerData tonerData = _viewModelServices.GetStatusProvider().GetTonerData();
                if (tonerData != null)
                {
                    UpdateToner(tonerData);

                    if (_statusSummaryControl != null)
                    {
                        _statusSummaryControl.GetTonerPanel().Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // No toner data collapses the whole toner panel instead of showing stale
                    // images.
                    if (_statusSummaryControl != null)
                    {
                        _statusSummaryControl.GetTonerPanel().Visibility = Visibility.Collapsed;
                    }
                }

                List<LoadedStockData> loadedStockData = _viewModelServices.GetStatusProvider().GetLoadedStocks();
                // A null stock list leaves the tray images from the previous update in place.
                if (loadedStockData != null)
                {
                    UpdateTrays(loadedStockData);
                }

                ShowArrowImage();
                SetSummaryState();
                SetParentVisibility(true);
            }
            else
            {
                // Without bidi the tile is marked INACTIVE and made invisible. Later
                // SetSummaryState calls then return early.
                HideArrowImage();
                _currentState = SummaryState.INACTIVE;
                SetParentVisibility(false);
            }
        }

        private void SetParentVisibility(bool isVisible)
        {
            if (_summaryMoleculeControl != null)
            {
                // Hides through opacity rather than Visibility, so the tile keeps its layout space
                // while transparent.
                _summaryMoleculeControl.Opacity = isVisible ? 1.0 : 0.0;
            }
        }
        /// <summary>
        /// Bidi states other than the three handled here leave the message unchanged.
        /// </summary>
        private void SetInfoMessageString()
        {
            ResourceLoader rl = new ResourceLoader(@"TextResources");
            switch (_viewModelServices.GetStatusProvider().GetBidiState())
            {
                case DeviceStatusDataSource.BidiState.CHECKING_DEVICE_STATUS:
                    InfoMessageString = rl.GetString("IDS_RETRIEVING_STATUS");
                    break;

                case DeviceStatusDataSource.BidiState.DEVICE_STATUS_NOT_POSSIBLE:
                    InfoMessageString = rl.GetString("IDS_STATUS_NOT_AVAILABLE");
                    break;
                case DeviceStatusDataSource.BidiState.BIDI_AVAILABLE:
                    // Once status is available the template's message area is hidden rather than
                    // given a new string.
                    if (_statusSummaryControl != null)
                    {
                        _statusSummaryControl.HideStatusMessage();
                    }
                    break;
            }
        }

        /// <summary>
        /// Black is always set. A null Cyan, Magenta or Yellow collapses that image instead of
        /// setting it, once the template exists (the constructor's call runs before it does).
        /// </summary>
        private void UpdateToner(TonerData tonerData)
        {
            ResourceLoader rl = new ResourceLoader(@"TextResources");
            if (_currentState != SummaryState.INACTIVE)
            {
                // GetTonerForColor takes the level, a localized color name and a one-letter code.
                // Only the returned Image is used here.
                StatusDisplayItem item = StatusUtility.GetTonerForColor(tonerData.Black, rl.GetString("IDS_BLACK"), "K");
                this.BlackImage = item.Image;
                if (tonerData.Cyan != null)
                {
                    item = StatusUtility.GetTonerForColor(tonerData.Cyan.Value, rl.GetString("IDS_CYAN"), "C");
                    this.CyanImage = item.Image;
                }
                else if (_statusSummaryControl != null)
                {
                    _statusSummaryControl.GetCyanImage().Visibility = Visibility.Collapsed;
                }

                if (tonerData.Magenta != null)
                {
                    item = StatusUtility.GetTonerForColor(tonerData.Magenta.Value, rl.GetString("IDS_MAGENTA"), "M");
                    this.MagentaImage = item.Image;
                }
                else if (_statusSummaryControl != null)
                {
                    _statusSummaryControl.GetMagentaImage().Visibility = Visibility.Collapsed;
                }

                if (tonerData.Yellow != null)
                {
                    item = StatusUtility.GetTonerForColor(tonerData.Yellow.Value, rl.GetString("IDS_YELLOW"), "Y");
                    this.YellowImage = item.Image;
                }
                else if (_statusSummaryControl != null)
                {
                    _statusSummaryControl.GetYellowImage().Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Rebuilds the tray panel from scratch on each call. Existing children are cleared, then
        /// each entry that passes IsValidTray gets a 24x24 image with a 5-pixel right margin, in
        /// list order. Example: three entries with one invalid give two images. Without the
        /// template nothing is drawn.
        /// </summary>
        private void UpdateTrays(List<LoadedStockData> trayData)
        {
            if (_statusSummaryControl != null)
            {
                if (trayData != null)
                {
                    if (_statusSummaryControl.GetTrayPanel().Children != null)
                    {
                        _statusSummaryControl.GetTrayPanel().Children.Clear();
                    }

                    for (int i = 0; i < trayData.Count; i++)
                    {
                        if (StatusUtility.IsValidTray(trayData[i]))
                        {
                            LoadedStockData stockData = trayData[i];
                            string imageString = StatusUtility.GetTrayImageString(stockData.TrayName, stockData.TrayLevel, stockData.PaperPath);

                            Image trayImage = new Image();
                            trayImage.Visibility = Visibility.Visible;
                            trayImage.Source = ImageData.GetBitmapImage(imageString, true);
                            trayImage.Height = 24;
                            trayImage.Width = 24;
                            trayImage.Margin = new Thickness(0, 0, 5, 0);

                            _statusSummaryControl.GetTrayPanel().Children.Add(trayImage);
                        }
                    }
                }
            }
        }

        public override void BuildPresentation(Panel panel)
        {
            // Stores the column panel handed over by the container builder, then builds the tile.
            _panel = panel;
            BuildUI();
        }
    }
}
