using Microsoft.Samples.Printing.PrinterExtension;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.Resources;
using Windows.Devices.Enumeration;
using Windows.Devices.Enumeration.Pnp;
using Windows.Storage;
using Windows.System;
using Windows.UI.ApplicationSettings;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Navigation;
using Obrefen.Printers.Extensions.Common.Exceptions;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.View;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.View;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Devices;

namespace Obrefen.Printers.Extensions.MetroDCA
{
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    public partial class App : Application, IXamlMetadataProvider
    {        
        private IDataModelManager _dataModelManager;        
        private IPresentationProvider _presentationProvider;
        private PrinterExtensionContext _context;
        private int previousDeviceCount = 0;
        /// <summary>
        /// This placeholder keeps the field non-null until a launch stores a real device.
        /// </summary>
        private Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo.Device previousDevice = new DeviceExperience.ViewModel.DeviceInfo.Device(null, null, null, null, null, false, false, false);
        bool showWelcomePage = true;
        private UIManager _uiManager;
        /// <summary>
        /// Initializes the application and reads whether the welcome page should be shown.
        /// </summary>
        public App()
        {
            InitializeComponent();
            Current.Resuming += App_Resuming;

            // A missing key reads as null and means first run, so the welcome page is shown. A
            // stored value must parse as "True" or "False", otherwise Boolean.Parse throws here,
            // in the constructor.
            Object WelcomeMessagePageFlag = ApplicationData.Current.LocalSettings.Values["showWelcomePage"];
            string welcomeMessagePageFlag;
            if (WelcomeMessagePageFlag != null)
            {
                welcomeMessagePageFlag = WelcomeMessagePageFlag.ToString();
                showWelcomePage = Boolean.Parse(welcomeMessagePageFlag);
            }
            else
            {
                showWelcomePage = true;
            }
        }

        /// <summary>
        /// Lets the data model manager finish the ticket after the user
        /// clicks "Ok" button
        /// </summary>
        /// <param name="context"></param>
        public void OnOk(object context)
        {
            // Anything that is not a PrinterExtensionContext becomes null and is passed on as is.
            var printerExtensionContext = context as PrinterExtensionContext;
            _dataModelManager.OnOk(printerExtensionContext);
        }

        /// <summary>
        /// Used to refresh app when the app is resuming
        /// </summary>
        public void RefreshAppData()
        {
            // A null argument is what sends OnLaunched down its resume branch. OnLaunched is async
            // void, so this returns at its first await, before the refresh is done.
            OnLaunched(null);
        }

        

        // Invoked when the application is launched normally by the end user
        protected override async void OnLaunched(LaunchActivatedEventArgs args)
        {
            ObservableCollection<DeviceInformation> deviceInfoList = await EnumerateAssociatedPrinters();
            ObservableCollection<Device> deviceInfo = await LoadPrinterInformation(deviceInfoList);
            Frame rootFrame = new Frame();


            // This is a fresh start or a start from suspended or terminated. If the app was
            // already running, neither branch runs, but the window is still activated below.
            if (args != null && args.PreviousExecutionState != ApplicationExecutionState.Running)
            {
                StartMenuData.CreateDevices(deviceInfo);

                // A count of two is the single-printer case. Counts other than one or two go to
                // the multi-printer branch. The welcome page wins over the normal page in both
                // cases.
                if (deviceInfo.Count == 1)
                {
                    if (deviceInfo[0].Title.Equals("noQueues"))
                    {
                        // The first panel's id is the navigation parameter, so the first device
                        // needs at least one panel.
                        rootFrame.Navigate(typeof(DeviceExperience.View.ExpandedPanelPage), deviceInfo[0].Panels[0].Id);
                    }
                }
                else if (deviceInfo.Count == 2)
                {
                    if (showWelcomePage)
                    {
                        // Starting first time and device are there, navigate directly to welcome message page (without printer selection page)
                        rootFrame.Navigate(typeof(DeviceExperience.View.ExpandedPanelPage), deviceInfo[0].Panels[0].Id);
                      
                    }
                    else
                    {
                        // Starting normally with a single printer, navigate to its panel page
                        rootFrame.Navigate(typeof(DeviceExperience.View.PanelPage), deviceInfo);
                    }
                
                }
                else
                {
                    if (showWelcomePage)
                    {
                        // Starting first time, navigate to welcome message page
                        rootFrame.Navigate(typeof(DeviceExperience.View.ExpandedPanelPage), deviceInfo[0].Panels[0].Id);
                       
                    }
                    else
                    {
                        // Starting normally, navigate to printer selection page
                        rootFrame.Navigate(typeof(DeviceExperience.View.PrinterSelectionPage), deviceInfo);
                    }
                }
                // The count and first device are kept so a later resume can tell whether the page
                // shown still fits the printer set.
                previousDeviceCount = deviceInfo.Count;
                if (previousDeviceCount > 0)
                {
                    previousDevice = deviceInfo[0];
                }
                //Place the frame in the current Window and ensure that it is active
                Window.Current.Content = rootFrame;
            }
            else if (args == null)
            {
               
               //The below code occurs when app is resuming from the suspended state, hence it is  a special case occuring when the app is suspended.
                Frame frame = (Frame)Window.Current.Content;
                // The screen is rebuilt only if the frame still shows the page that was chosen for
                // the recorded count, or if the last result was the "noQueues" entry. If the user
                // has moved on to another page, it is left alone. When no launch has recorded a
                // count, all three tests fail and nothing is touched.
                if ((previousDeviceCount > 2 && frame.CurrentSourcePageType == typeof(DeviceExperience.View.PrinterSelectionPage)) || (previousDeviceCount == 1 && previousDevice.Title.Equals("noQueues")) || (previousDeviceCount == 2 && frame.CurrentSourcePageType == typeof(DeviceExperience.View.PanelPage)))
                {

                    // On resume the welcome flag is not consulted. A count of zero matches no
                    // branch below, so the old frame stays.
                    StartMenuData.CreateDevices(deviceInfo);
                    if (deviceInfo.Count > 2)
                    {
                        previousDeviceCount = deviceInfo.Count;
                        previousDevice = deviceInfo[1];
                        rootFrame.Navigate(typeof(DeviceExperience.View.PrinterSelectionPage), deviceInfo);
                        Window.Current.Content = rootFrame;
                    }
                    else if (deviceInfo.Count == 1)
                    {
                        previousDeviceCount = deviceInfo.Count;
                        previousDevice = deviceInfo[0];
                        rootFrame.Navigate(typeof(DeviceExperience.View.ExpandedPanelPage), deviceInfo[0].Panels[0].Id);
                        Window.Current.Content = rootFrame;
                    }
                    else if (deviceInfo.Count == 2)
                    {
                        previousDeviceCount = deviceInfo.Count;
                        previousDevice = deviceInfo[1];
                        rootFrame.Navigate(typeof(DeviceExperience.View.PanelPage), deviceInfo);
                        Window.Current.Content = rootFrame;
                    }
                    
                }

            }
            // Ensure the current window is active
            Window.Current.Activate();
            // This runs on every launch and every resume, so the handler can be attached more than
            // once. SettingsCommandsRequested clears the list first so the pane still ends up with
            // one entry.
            SettingsPane.GetForCurrentView().CommandsRequested += SettingsCommandsRequested;
        }

        /// <summary>
        /// When called, displays the settings menu and appropriate context-sensitive commands
        /// based on the input.
        /// </summary>
        /// <param name="sender">The current settings pane</param>
        /// <param name="args">The current app commands, etc.</param>
        void SettingsCommandsRequested(Windows.UI.ApplicationSettings.SettingsPane sender, Windows.UI.ApplicationSettings.SettingsPaneCommandsRequestedEventArgs args)
        {
            // The settings label is read from the "TextResources" resource map.
            var loader = new Windows.ApplicationModel.Resources.ResourceLoader("TextResources");

            // Several attached copies of this handler may run. Clearing before adding leaves
            // exactly one privacy policy command.
            args.Request.ApplicationCommands.Clear();

            // Here, we add a button to take the user to the website for reading Privacy Policy.                     
            args.Request.ApplicationCommands.Add(new
                Windows.UI.ApplicationSettings.SettingsCommand("privacypolicy", loader.GetString("IDS_PRIVACY_POLICY"), OpenPrivacyPolicy));
        }

        async private void OpenPrivacyPolicy(IUICommand command)
        {
            var privacyPolicyUri = new Uri(@"http://www.printvendor.example/privacy-policy/");
            // The result of the launch is not checked.
            await Windows.System.Launcher.LaunchUriAsync(privacyPolicyUri);
        }
        protected override async void OnActivated(IActivatedEventArgs args)
        {
            // DCA activation path
            if (args.Kind == ActivationKind.PrintTaskSettings)
            {
                // do base processing
                base.OnActivated(args);

                // The Kind check above ensures this cast succeeds.
                var settingsArgs = args as Windows.ApplicationModel.Activation.PrintTaskSettingsActivatedEventArgs;
                object context = settingsArgs.Configuration.PrinterExtensionContext;

                _context = new PrinterExtensionContext(context);
                
                // The OK button of the preferences page calls back into OnOk with its parameter.
                RelayCommand command = new RelayCommand(OnOkCommand);
                _presentationProvider = new VMPresentationProvider();
                _uiManager = new UIManager(_presentationProvider);        
        
                _uiManager.CreatePrintPreferencesPage(settingsArgs.Configuration, command);

                _dataModelManager = new VMDataModelManager(_context);

                // The data model must finish loading before the UI manager is given it.
                await _dataModelManager.Initialize();

                _uiManager.Initialize(_dataModelManager, _context);

                // The window needs content before Activate below.
                _uiManager.AssociateCurrentWindow();

                // Ensure that something (even if the UI is invisible) is visible before Activate() to avoid a crash in Activate
                // Ensure the current window is active
                Window.Current.Activate();
            }            
        }

        private async Task<ObservableCollection<DeviceInformation>> EnumerateAssociatedPrinters()
        {
            string interfaceClassGuid = "{0ecef634-6ef0-472a-8085-5ad023ecbccd}";
            string persistedAssociationIdKey = "System.Devices.ContainerId";
            string aqsFilter = "System.Devices.InterfaceClassGuid:=\"" + interfaceClassGuid + "\"";
            string[] prop = { persistedAssociationIdKey };
            // Only device interfaces of this class are returned, each with its ContainerId so its
            // container can be looked up.
            DeviceInformationCollection deviceInfos = await DeviceInformation.FindAllAsync(aqsFilter, prop);
            var printerList = new ObservableCollection<DeviceInformation>();

            // Lookups run one at a time. Printers whose container does not list this app are
            // dropped, and the order is kept.
            for (int i = 0; i < deviceInfos.Count; i++)
            {
                DeviceInformation deviceInfo = deviceInfos[i];
                var associatedDevice = await FindAssociation(deviceInfo, deviceInfo.Properties[persistedAssociationIdKey].ToString());
                
                if (associatedDevice != null)
                {
                    printerList.Add(associatedDevice);
                }
            }
            return printerList;
        }

        private async Task<DeviceInformation> FindAssociation(DeviceInformation deviceInfo, string containerId)
        {
            string[] propertiesNeeded = { "System.Devices.AppPackageFamilyName" };
            // The container id is wrapped in braces to form the id string passed to
            // CreateFromIdAsync.
            PnpObject associationContainer = await PnpObject.CreateFromIdAsync(PnpObjectType.DeviceContainer, "{" + containerId + "}", propertiesNeeded);
            IReadOnlyDictionary<string, object> properties = associationContainer.Properties;
            // A container can list several package family names. A substring match on any one of
            // them counts, and a null list counts as not associated.
            string[] appName = (string[])properties[propertiesNeeded[0]];
            if (appName != null)
            {
                for (int i = 0; i < appName.Length; i++)
                {
                    if (appName[i].Contains(Constants.XFN_MODERN_UI_IDENTITY_NAME))
                    {
                        return deviceInfo;
                    }
                }
            }
            return null;
        }

        private async Task<ObservableCollection<Device>> LoadPrinterInformation(ObservableCollection <DeviceInformation> deviceInfoList)
        {
            var deviceCollection = new ObservableCollection<Device>();

            // An empty list is handed to the helper as null rather than as an empty collection.
            if (deviceInfoList.Count == 0)
            {
                ProductDataHelper product = new ProductDataHelper(null);
                deviceCollection = await product.CreateDevices();
            }

            else
            {

                ProductDataHelper product = new ProductDataHelper(deviceInfoList);
                deviceCollection = await product.CreateDevices();
            
            }
            return deviceCollection;
        }

        /// <summary>
        /// Used by other class. Called delegate when "Ok" button on preferences dialog clicked.
        /// Directs the data model manager using context (containing print ticket object)
        /// to save set preferences.
        /// </summary>
        /// <param name="param"></param>
        private void OnOkCommand(object param)
        {
            OnOk(param);
        }

        private void App_Resuming(object sender, object e)
        {
            //This path refreshes the application experience.
            RefreshAppData();
        }

        #region Windows.UI.Xaml.Markup.IXamlMetadataProvider

        private MetroDCA_XamlTypeInfo.XamlTypeInfoProvider _provider;

        /// <summary>
        /// Returns the metadata for the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// The XAML type information.
        /// </returns>
        public IXamlType GetXamlType(Type type)
        {
            // The provider is created on the first lookup and reused afterward.
            if (_provider == null)
            {
                _provider = new MetroDCA_XamlTypeInfo.XamlTypeInfoProvider();
            }
            return _provider.GetXamlTypeByType(type);
        }

        /// <summary>
        /// Returns the metadata for the specified XAML type name.
        /// </summary>
        /// <param name="fullName">The full name of the XAML type.</param>
        /// <returns>
        /// The XAML type information.
        /// </returns>
        public IXamlType GetXamlType(string fullName)
        {
            if (_provider == null)
            {
                _provider = new MetroDCA_XamlTypeInfo.XamlTypeInfoProvider();
            }
            return _provider.GetXamlTypeByName(fullName);
        }

        /// <summary>
        /// Returns the XML namespaces that are used on objects in this application.
        /// </summary>
        /// <returns>
        /// The XML namespace definitions.
        /// </returns>
        public XmlnsDefinition[] GetXmlnsDefinitions()
        {
            // No extra XML namespace definitions are supplied.
            return new XmlnsDefinition[0];
        }

        #endregion //Windows.UI.Xaml.Markup.IXamlMetadataProvider
    }
}
