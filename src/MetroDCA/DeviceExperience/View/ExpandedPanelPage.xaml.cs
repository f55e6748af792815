/*
 * Backs a page that shows one device's info panels in a flip view, opened on the panel whose
 * identifier arrives as the navigation parameter. LoadState resolves that panel through
 * StartMenuData and hands the device and its panels to the view model for binding, and the flip
 * view's selection handler keeps the header text and currentPanel in step with what is shown.
 * Button handlers act only when the button belongs to the selected flip view item, then launch a
 * URI or navigate onward. The page also keeps a "showWelcomePage" local setting in sync with an
 * inverted checkbox and sizes the flip view for each visual state.
 */
using Windows.ApplicationModel.Resources;
using Windows.ApplicationModel.Resources.Core;
using Windows.Storage;
using Windows.System;
using Obrefen.Printers.Extensions.MetroDCA.Common;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Foundation.Metadata;
using Windows.Graphics.Display;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Navigation;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.View
{
    /// <summary>
    /// A page that displays details for a single item within a group while allowing gestures to
    /// flip through other items belonging to the same group.
    /// </summary>
    internal sealed partial class ExpandedPanelPage : LayoutAwarePage
    {
        /// <summary>
        /// Panel currently shown by the flip view, set by flipViewSelectionChanged and read by
        /// AppBarOpened.
        /// </summary>
        private DeviceInfoPanel currentPanel;
        /// <summary>
        /// Panel requested through navigation; LoadState selects it in the flip view.
        /// </summary>
        private DeviceInfoPanel selectedPanel;

        public ExpandedPanelPage()
        {
            // Chooses right-to-left layout from the resource context's LayoutDirection qualifier
            // before the markup is loaded, so the controls created by InitializeComponent inherit
            // it from the page.
            if (ResourceManager.Current.DefaultContext.QualifierValues["LayoutDirection"] == "RTL")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the flip view that shows the panels of the device.
        /// </summary>
        public FlipView FlipView
        {
            get { return this.flipView; }
        }

        /// <summary>
        /// Populates the page with content passed during navigation.
        /// </summary>
        /// <param name="navigationParameter">The parameter value passed to
        /// <see cref="Frame.Navigate(Type, Object)"/> when this page was initially requested.
        /// </param>
        protected override void LoadState(Object navigationParameter)
        {
            // The navigation parameter must be a string identifier; it is cast directly, so any
            // other type throws here.
            var sampleDataItem = StartMenuData.GetDeviceInfoPanel((String)navigationParameter);
            this.selectedPanel = sampleDataItem;
            this.DefaultViewModel["Device"] = sampleDataItem.Device;
            this.DefaultViewModel["Panels"] = sampleDataItem.Device.Panels;
            // For the "noQueues" and "welcome" devices the title area is collapsed.
            if (sampleDataItem.Device.Title.Equals("noQueues") || sampleDataItem.Device.Title.Equals("welcome"))
            {
                TitleGrid.Visibility = Windows.UI.Xaml.Visibility.Collapsed;
            }

            // Assigned after "Panels" is set, so the requested panel can be found among the flip
            // view's items and is the first one shown.
            this.FlipView.SelectedItem = selectedPanel;
        }

        private void flipViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a DeviceInfoPanel added to the selection updates the state, so a change that
            // adds nothing leaves currentPanel and the header as they were.
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is DeviceInfoPanel)
            {
                this.currentPanel = e.AddedItems[0] as DeviceInfoPanel;

                this.panelName.Text = this.currentPanel.Title;
            }
        }

        /// <summary>
        /// Opens the link stored in the clicked button's Tag with the system launcher; the event
        /// args are never read, which lets ChildButton_Click pass null.
        /// </summary>
        async private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button SelectedButton = sender as Button;
            if (SelectedButton != null)
            {
                // The flip view can host buttons of items that are not shown, so a click is
                // honoured only when the button's data context is the selected panel.
                if (FlipView.SelectedItem == SelectedButton.DataContext)
                {
                    string link = SelectedButton.Tag.ToString();
                    // An empty Tag means the button has no link, so nothing is launched.
                    if (link.Equals(""))
                    {
                        return; 
                    }
                    var uri = new Uri(link);
                    await Launcher.LaunchUriAsync(uri);
                }
            }
        }

        /// <summary>
        /// Lets a button nested inside another button act as a click on the outer one.
        /// </summary>
        void ChildButton_Click(object sender, RoutedEventArgs e)
        {
            Button SelectedButton = sender as Button;
            // Returns the nearest Button above the sender, or null if there is none up to the tree
            // root, in which case nothing happens.
            Button parentButton = this.FindParent<Button>(SelectedButton);
            if (parentButton != null)
            {
                Button_Click(parentButton, null);
            }
        }

        /// <summary>
        /// Walks up the visual tree one parent at a time and returns the first ancestor of type T;
        /// the starting element itself is never tested.
        /// </summary>
        T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = Windows.UI.Xaml.Media.VisualTreeHelper.GetParent(child);

            if (parent == null)
            {
                return null;
            }

            T parentItem = parent as T;

            if (parentItem != null)
            {
                return parentItem;
            }

            // Recursion ends at the first match or when GetParent returns null at the root.
            return FindParent<T>(parent);
        }


        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null)
            {
                //Ensures that only the button on the currently selected Flip View item is triggered
                if (this.FlipView.SelectedItem == button.DataContext)
                {
                    // Display target Device types
                    var Devices = StartMenuData.GetAllDevices();

                    // Takes the third device in the list, or null when there are fewer than three.
                    Device currentPrinterDevice = Devices.ElementAtOrDefault<Device>(2);
                    if (currentPrinterDevice == null || currentPrinterDevice == null)
                    {
                        // With fewer than three devices the flow goes to PanelPage, otherwise to
                        // PrinterSelectionPage; both receive a new collection copied from the
                        // device list.
                        this.Frame.Navigate(typeof(PanelPage), new ObservableCollection<Device>(Devices));
                    }
                    else if (currentPrinterDevice != null && currentPrinterDevice != null)
                    {
                        this.Frame.Navigate(typeof(PrinterSelectionPage), new ObservableCollection<Device>(Devices));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the support page address from the localized language name and opens it in the
        /// default browser.
        /// </summary>
        async private void ObrefenLink_Click(object sender, RoutedEventArgs e)
        {
            String languageId = GetObrefenLinkLanguageId(GetLanguageId());
            string url = String.Format("http://www.support.vendor.example/support/{0}.html", languageId);
            var uri = new Uri(url);
            await Launcher.LaunchUriAsync(uri);
        }

        /// <summary>
        /// Reads the language name from the "TextResources" resource map, falling back to "english"
        /// if the lookup throws.
        /// </summary>
        private string GetLanguageId()
        {
            string languageId = "english";
            ResourceLoader textResources = new Windows.ApplicationModel.Resources.ResourceLoader("TextResources");
            try
            {
                languageId = textResources.GetString("IDS_URL_LANGUAGE");
            }
            catch
            {
                //courage to keep on going
            }
            return languageId;
        }

        /// <summary>
        /// Maps a language name to the four-letter page name used in the support address; for
        /// example "german" becomes "dede".
        /// </summary>
        private string GetObrefenLinkLanguageId(string languageId)
        {
            string obrefenLinkLanguageId = "enus";
            // Several languages map explicitly to "enus", the same value any unlisted name keeps.
            switch (languageId)
            {
                case "bulgarian":
                    {
                        obrefenLinkLanguageId = "bgbg";
                        break;
                    }
                case "catalan":
                    {
                        obrefenLinkLanguageId = "caes";
                        break;
                    }
                case "czech":
                    {
                        obrefenLinkLanguageId = "cscz";
                        break;
                    }
                case "dansk":
                    {
                        obrefenLinkLanguageId = "dadk";
                        break;
                    }
                case "german":
                    {
                        obrefenLinkLanguageId = "dede";
                        break;
                    }
                case "greek":
                    {
                        obrefenLinkLanguageId = "elgr";
                        break;
                    }
                case "english":
                    {
                        obrefenLinkLanguageId = "enus";
                        break;
                    }
                case "spanish":
                    {
                        obrefenLinkLanguageId = "eses";
                        break;
                    }
                case "finnish":
                    {
                        obrefenLinkLanguageId = "fifi";
                        break;
                    }
                case "french":
                    {
                        obrefenLinkLanguageId = "frfr";
                        break;
                    }
                case "hungarian":
                    {
                        obrefenLinkLanguageId = "huhu";
                        break;
                    }
                case "italian":
                    {
                        obrefenLinkLanguageId = "itit";
                        break;
                    }
                case "japanese":
                    {
                        obrefenLinkLanguageId = "enus";
                        break;
                    }
                case "korean":
                    {
                        obrefenLinkLanguageId = "enus";
                        break;
                    }
                case "dutch":
                    {
                        obrefenLinkLanguageId = "nlnl";
                        break;
                    }
                case "norwegian":
                    {
                        obrefenLinkLanguageId = "nono";
                        break;
                    }
                case "polish":
                    {
                        obrefenLinkLanguageId = "plpl";
                        break;
                    }
                case "portuguese":
                    {
                        obrefenLinkLanguageId = "ptbr";
                        break;
                    }
                case "romanian":
                    {
                        obrefenLinkLanguageId = "roro";
                        break;
                    }
                case "russian":
                    {
                        obrefenLinkLanguageId = "ruru";
                        break;
                    }
                case "swedish":
                    {
                        obrefenLinkLanguageId = "svse";
                        break;
                    }
                case "turkish":
                    {
                        obrefenLinkLanguageId = "trtr";
                        break;
                    }
                case "ukrainian":
                    {
                        obrefenLinkLanguageId = "ukua";
                        break;
                    }
                case "simple-chinese":
                    {
                        obrefenLinkLanguageId = "enus";
                        break;
                    }
                case "traditional-chinese":
                    {
                        obrefenLinkLanguageId = "enus";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return obrefenLinkLanguageId;
           }
        /// <summary>
        /// Stays false until the checkbox has loaded, so Checked events raised before that do not
        /// overwrite the stored setting.
        /// </summary>
        private bool checkboxLoaded = false;

        /// <summary>
        /// The checkbox is the inverse of "showWelcomePage": checked stores "false" and unchecked
        /// stores "true", both as strings.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (checkboxLoaded)
            {
                var localSettings = ApplicationData.Current.LocalSettings;

                // A hidden checkbox never writes the setting.
                if (((CheckBox)sender).Visibility == Visibility.Visible)
                {
                    if (((CheckBox)sender).IsChecked != null && (bool)(!((CheckBox)sender).IsChecked))
                    {
                        localSettings.Values["showWelcomePage"] = "true";
                    }
                    else
                        localSettings.Values["showWelcomePage"] = "false";
                }
            }
        }

        /// <summary>
        /// Restores the checkbox from the stored setting; the flag is set first, so the Checked
        /// event raised by this assignment writes the same value back.
        /// </summary>
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            checkboxLoaded = true;
            if (((CheckBox)sender).Visibility == Visibility.Visible)
            {
                var localSettings = ApplicationData.Current.LocalSettings;
                // With no stored value the box starts checked, which through CheckBox_Checked
                // stores "false"; a stored "true" leaves it unchecked.
                Object value = localSettings.Values["showWelcomePage"];
                if (value != null)
                {
                    string showWelcomePage = value.ToString();
                    ((CheckBox)sender).IsChecked = !Boolean.Parse(showWelcomePage);
                }
                else
                {
                    ((CheckBox)sender).IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Closes the bottom app bar as soon as it opens unless the shown panel's device is titled
        /// "noQueues", so the bar stays open only there.
        /// </summary>
        private void AppBarOpened(object sender, object e)
        {
            if (!this.currentPanel.Device.Title.Equals("noQueues"))
            {
                this.ExpandedPanelPageBottomAppBar.IsOpen = false;
            }
        }

        /// <summary>
        /// Delegates the refresh to the application object.
        /// </summary>
        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            ((App)App.Current).RefreshAppData();
        }

        /// <summary>
        /// Invoked when the visual window state is changed
        /// Updates the layout of the page
        /// </summary>
        private void ApplicationViewStates_CurrentStateChanging(object sender, VisualStateChangedEventArgs e)
        {
            // Sets the flip view size in pixels for the new visual state before the change is
            // applied.
            VisualState state = e.NewState;

            switch (state.Name)
            {
                // Both landscape-shaped states, full screen and Filled, use 1520 wide by 768 high.
                case "FullScreenLandscape":
                    this.flipView.Height = 768;
                    this.flipView.Width = 1520;
                    break;
                case "Filled":
                    this.flipView.Height = 768;
                    this.flipView.Width = 1520;
                    break;
                // Both portrait-shaped states, full screen and Snapped, use 768 wide by 1366 high.
                case "FullScreenPortrait":
                    this.flipView.Height = 1366;
                    this.flipView.Width = 768;
                    break;
                case "Snapped":
                    this.flipView.Height = 1366;
                    this.flipView.Width = 768;
                    break;
                // Any other state name leaves the current size unchanged.
                default:
                    break;
            }
        }
    }
}
