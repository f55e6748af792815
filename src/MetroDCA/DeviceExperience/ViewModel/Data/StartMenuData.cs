/*
 * Builds the start-menu panel model for a list of printer devices and keeps the result in one
 * shared static collection. CreateDevices empties that collection, then gives each device a set of
 * panels chosen by its Title: a no-queues panel, a welcome panel, or the support, device,
 * consumables and my-device panels. Each expansion panel gets localized text, image paths and four
 * size values. MatchUrls then copies links from the device's Urls onto those panels before the
 * device is added. GetAllDevices, GetDevice and GetDeviceInfoPanel read the same collection, so
 * they only see devices from the most recent CreateDevices call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.ApplicationModel.Resources;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.Data
{
    public class StartMenuData
    {
        /// <summary>
        /// Single shared instance whose collection every static method reads and writes; the public
        /// constructor can create other instances, but the static methods ignore them.
        /// </summary>
        private static StartMenuData _startMenuData = new StartMenuData();
        
        /// <summary>
        /// Being an ObservableCollection, the Clear and Add calls in CreateDevices raise change
        /// notifications for anything bound to AllDevices.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Device> _allDevices = new System.Collections.ObjectModel.ObservableCollection<Device>();

        /// <summary>
        /// These sizes fill the last four ExpansionPanel arguments, always in the order landscape
        /// width, landscape height, portrait height, portrait width; the float literals are widened
        /// to double.
        /// </summary>
        static double landscape2xWidth = 553F;
        static double landscape2xVariant1Width = 1131F;
        static double landscape3x4xWidth = 371F;
        static double landscape2x3xHeight = 740F;
        static double landscape4xHeight = 650F;
        static double portraitWidth = 720F;
        static double portrait2xHeight = 500F;
        static double portrait2xVariant1Height = 905F;
        static double portrait3xHeight = 325F;
        static double portrait4xHeight = 290F;

        public StartMenuData()
        {}

        public System.Collections.ObjectModel.ObservableCollection<Device> AllDevices
        {
            get { return _allDevices; }
        }

        /// <summary>
        /// SetUrls matches panels to links by comparing each Url.Type with the ToString of these
        /// members, so the member names must equal the Type strings exactly; renaming one stops its
        /// links from matching.
        /// </summary>
        public enum PanelType
        {
            SUPPORT,
            DEVICE,
            CONSUMABLES,
            MYDEVICE,
            NOQUEUES
        }

        /// <summary>
        /// Panels are added to the caller's Device objects in place; clearing AllDevices does not
        /// clear device.Panels, so passing the same devices again appends a second set of panels.
        /// The returned value is the shared live collection, not a copy.
        /// </summary>
        public static IEnumerable<Device> CreateDevices(System.Collections.ObjectModel.ObservableCollection<Device> associatedPrinters)
        {
            _startMenuData.AllDevices.Clear();
            // Looks up every key below in the "TextResources" resource map.
            ResourceLoader resourceLoader = new ResourceLoader("TextResources");
            foreach (var device in associatedPrinters)
            {

                // Case-sensitive comparison; a device whose Title is null throws here.
                if (device.Title.Equals("noQueues"))
                {
                    // Chooses which of the two third-line description keys the no-queues panel
                    // uses, based on the native processor architecture.
                    bool isArm = false;
                    if (CPU.NativeInfo.ProcessorArchitecture == ProcessorArchitecture.ARM)
                    {
                        isArm = true;
                    }
                    // Description lines are joined with blank lines between them; the three
                    // expansion panels share the 3x image sizes and differ only in ids, text keys
                    // and icon.
                    device.Panels.Add(new NoQueuesPanel(device.Id + "-panel1", resourceLoader.GetString("IDS_WELCOME"), resourceLoader.GetString("IDS_NO_QUEUES_PANEL_DESCRIPTION_LINE_1") + "\n\n" + resourceLoader.GetString("IDS_NO_QUEUES_PANEL_DESCRIPTION_LINE_2") + "\n\n" + (!isArm ? resourceLoader.GetString("IDS_NO_QUEUES_PANEL_DESCRIPTION_LINE_3_NON_WINRT") : resourceLoader.GetString("IDS_NO_QUEUES_PANEL_DESCRIPTION_LINE_3_WINRT")), //Description
                        new ExpansionPanel("noQueues1", resourceLoader.GetString("IDS_NO_QUEUES_EXPANSION_PANEL_1_TITLE"), "", resourceLoader.GetString("IDS_NO_QUEUES_EXPANSION_PANEL_1_DESCRIPTION"),
                            "images/DeviceExperience/DXP_Landscape_Panel3x_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel3x_Blue.png", null, null, "images/DeviceExperience/MUA_Search.png", "images/DeviceExperience/MUA_Search.png", null, null, null, null, landscape3x4xWidth, landscape2x3xHeight, portrait3xHeight, portraitWidth),
                        new ExpansionPanel("noQueues2", resourceLoader.GetString("IDS_NO_QUEUES_EXPANSION_PANEL_2_TITLE"), "", resourceLoader.GetString("IDS_NO_QUEUES_EXPANSION_PANEL_2_DESCRIPTION"),
                            "images/DeviceExperience/DXP_Landscape_Panel3x_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel3x_Blue.png", null, null, "images/DeviceExperience/MUA_Install.png", "images/DeviceExperience/MUA_Install.png", null, null, null, null, landscape3x4xWidth, landscape2x3xHeight, portrait3xHeight, portraitWidth),
                        new ExpansionPanel("noQueues3", resourceLoader.GetString("IDS_NO_QUEUES_EXPANSION_PANEL_3_TITLE"), "", resourceLoader.GetString("IDS_NO_QUEUES_EXPANSION_PANEL_3_DESCRIPTION"),
                            "images/DeviceExperience/DXP_Landscape_Panel3x_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel3x_Blue.png", null, null, "images/DeviceExperience/MUA_Idea.png", "images/DeviceExperience/MUA_Idea.png", null, null, null, null, landscape3x4xWidth, landscape2x3xHeight, portrait3xHeight, portraitWidth), device));
                }
                else if (device.Title.Equals("welcome"))
                {
                    // The first welcome expansion panel uses the wider Variant1 landscape width
                    // (1131) and the Variant1 portrait height (905), with four icon pairs. The
                    // second has no icons and uses the 4x sizes.
                    device.Panels.Add(new WelcomePanel(device.Id + "-panel1", resourceLoader.GetString("IDS_WELCOME"), resourceLoader.GetString("IDS_WELCOME_PANEL_DESCRIPTION_LINE_1") + "\n\n" + resourceLoader.GetString("IDS_WELCOME_PANEL_DESCRIPTION_LINE_2") + "\n\n" + resourceLoader.GetString("IDS_WELCOME_PANEL_DESCRIPTION_LINE_3"), //Description
                        new ExpansionPanel("welcome1", "", resourceLoader.GetString("IDS_FROM_START_PAGE"), resourceLoader.GetString("IDS_FROM_MORE_SETTINGS"),
                            "images/DeviceExperience/DXP_Landscape_Panel2x_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel2x_Blue.png", "images/DeviceExperience/MUA_Start.png", "images/DeviceExperience/MUA_Start.png", "images/DeviceExperience/MUA_StartArrow.png", "images/DeviceExperience/MUA_StartArrow.png", "images/DeviceExperience/MUA_MoreSettings.png", "images/DeviceExperience/MUA_MoreSettings.png", "images/DeviceExperience/MUA_MoreSettingsArrow.png", "images/DeviceExperience/MUA_MoreSettingsArrow.png", landscape2xVariant1Width, landscape4xHeight, portrait2xVariant1Height, portraitWidth),
                        new ExpansionPanel("welcome2", "", resourceLoader.GetString("IDS_DO_NOT_SHOW_AGAIN"), resourceLoader.GetString("IDS_CONTINUE"),
                            "images/DeviceExperience/DXP_Landscape_Panel2x_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel2x_Blue.png", null, null, null, null, null, null, null, null, landscape3x4xWidth, landscape4xHeight, portrait4xHeight, portraitWidth), device));
                }
                else
                {
                    // Each description is passed through ?? "" so the panel gets an empty string
                    // rather than null if the lookup returns null.
                    device.Panels.Add(new SupportPanel(device.Id + "-panel1", resourceLoader.GetString("IDS_SUPPORT_PANEL_TITLE"), resourceLoader.GetString("IDS_SUPPORT_PANEL_DESCRIPTION"),  //Description
                        new ExpansionPanel("support1", resourceLoader.GetString("IDS_SUPPORT_EXPANSION_PANEL_1_TITLE_2"), resourceLoader.GetString("IDS_SUPPORT_EXPANSION_PANEL_1_DESCRIPTION") ?? "", "",
                            "images/DeviceExperience/DXP_Landscape_Panel2x_Orange.png", "images/DeviceExperience/DXP_Portrait_Panel2x_Orange.png", null, null, "images/DeviceExperience/MUA_Idea.png", "images/DeviceExperience/MUA_Idea.png", null, null, null, null, landscape2xWidth, landscape2x3xHeight, portrait2xHeight, portraitWidth),
                        new ExpansionPanel("support2", resourceLoader.GetString("IDS_SUPPORT_EXPANSION_PANEL_2_TITLE"), resourceLoader.GetString("IDS_SUPPORT_EXPANSION_PANEL_2_DESCRIPTION_2") ?? "", "",
                            "images/DeviceExperience/DXP_Landscape_Panel2x_Orange.png", "images/DeviceExperience/DXP_Portrait_Panel2x_Orange.png", null, null, "images/DeviceExperience/MUA_Discussion_MF.png", "images/DeviceExperience/MUA_Discussion_MF.png", null, null, null, null, landscape2xWidth, landscape2x3xHeight, portrait2xHeight, portraitWidth), device));

                    // Without an IP address, no "-panel2" is added, so panel ids for that device
                    // skip from "-panel1" to "-panel3".
                    if (device.HasIp)
                    {
                        // The device2 title depends on IsColor, choosing the 2A key for colour
                        // devices and the 2B key otherwise.
                        device.Panels.Add(new DevicePanel(device.Id + "-panel2", resourceLoader.GetString("IDS_DEVICE_PANEL_TITLE"), resourceLoader.GetString("IDS_DEVICE_PANEL_DESCRIPTION"), //Description
                            new ExpansionPanel("device1", resourceLoader.GetString("IDS_DEVICE_PANEL_TITLE_2"), "", "",
                                "images/DeviceExperience/DXP_Landscape_Panel3x_Violet.png", "images/DeviceExperience/DXP_Portrait_Panel3x_Violet.png", null, null, "images/DeviceExperience/MUA_Info.png", "images/DeviceExperience/MUA_Info.png", null, null, null, null, landscape3x4xWidth, landscape2x3xHeight, portrait3xHeight, portraitWidth),
                            new ExpansionPanel("device2", device.IsColor ? resourceLoader.GetString("IDS_DEVICE_EXPANSION_PANEL_2A_TITLE") : resourceLoader.GetString("IDS_DEVICE_EXPANSION_PANEL_2B_TITLE"), "", "",
                                "images/DeviceExperience/DXP_Landscape_Panel3x_Violet.png", "images/DeviceExperience/DXP_Portrait_Panel3x_Violet.png", null, null, "images/DeviceExperience/MUA_TonerLevel.png", "images/DeviceExperience/MUA_TonerLevel.png", null, null, null, null, landscape3x4xWidth, landscape2x3xHeight, portrait3xHeight, portraitWidth),
                            new ExpansionPanel("device3", resourceLoader.GetString("IDS_DEVICE_EXPANSION_PANEL_3_TITLE"), "", "",
                                "images/DeviceExperience/DXP_Landscape_Panel3x_Violet.png", "images/DeviceExperience/DXP_Portrait_Panel3x_Violet.png", null, null, "images/DeviceExperience/MUA_PaperLevel.png", "images/DeviceExperience/MUA_PaperLevel.png", null, null, null, null, landscape3x4xWidth, landscape2x3xHeight, portrait3xHeight, portraitWidth), device));
                    }

                    // Consumables uses the 3xVariant1 background images and the 4x heights for all
                    // four expansion panels; the fourth has no icon.
                    device.Panels.Add(new ConsumablesPanel(device.Id + "-panel3", resourceLoader.GetString("IDS_CONSUMABLES_PANEL_TITLE"), resourceLoader.GetString("IDS_CONSUMABLES_PANEL_DESCRIPTION_LINE_1") + "\n\n" + resourceLoader.GetString("IDS_CONSUMABLES_PANEL_DESCRIPTION_LINE_2"), //Description
                        new ExpansionPanel("consumables1", resourceLoader.GetString("IDS_PAPER"), "", "",
                            "images/DeviceExperience/DXP_Landscape_Panel3xVariant1_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel3xVariant1_Blue.png", null, null, "images/DeviceExperience/MUA_Paper.png", "images/DeviceExperience/MUA_Paper.png", null, null, null, null, landscape3x4xWidth, landscape4xHeight, portrait4xHeight, portraitWidth),
                        new ExpansionPanel("consumables2", resourceLoader.GetString("IDS_TONER"), "", "",
                            "images/DeviceExperience/DXP_Landscape_Panel3xVariant1_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel3xVariant1_Blue.png", null, null, "images/DeviceExperience/MUA_Toner.png", "images/DeviceExperience/MUA_Toner.png", null, null, null, null, landscape3x4xWidth, landscape4xHeight, portrait4xHeight, portraitWidth),
                        new ExpansionPanel("consumables3", resourceLoader.GetString("IDS_CONSUMABLES_EXPANSION_PANEL_3_TITLE"), "", "",
                            "images/DeviceExperience/DXP_Landscape_Panel3xVariant1_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel3xVariant1_Blue.png", null, null, "images/DeviceExperience/MUA_CRUs.png", "images/DeviceExperience/MUA_CRUs.png", null, null, null, null, landscape3x4xWidth, landscape4xHeight, portrait4xHeight, portraitWidth),
                        new ExpansionPanel("consumables4", resourceLoader.GetString("IDS_CONSUMABLES_EXPANSION_PANEL_4_TITLE"), "", "",
                            "images/DeviceExperience/DXP_Landscape_Panel3xVariant1_Blue.png", "images/DeviceExperience/DXP_Portrait_Panel3xVariant1_Blue.png", null, null, null, null, null, null, null, null, landscape3x4xWidth, landscape4xHeight, portrait4xHeight, portraitWidth), device));
                    // Both branches add a "-panel4" MyDevicePanel with the same title and
                    // description; supportsEReg only decides whether the second expansion panel,
                    // mydevice2, is included.
                    if (device.supportsEReg)
                    {
                        device.Panels.Add(new MyDevicePanel(device.Id + "-panel4", resourceLoader.GetString("IDS_MY_DEVICE_PANEL_TITLE_2"), resourceLoader.GetString("IDS_MY_DEVICE_PANEL_DESCRIPTION"), //Description

                            new ExpansionPanel("mydevice1", resourceLoader.GetString("IDS_MY_DEVICE_EXPANSION_PANEL_1_TITLE"), "", "",
                                "images/DeviceExperience/DXP_Landscape_Panel2x_Green.png", "images/DeviceExperience/DXP_Portrait_Panel2x_Green.png", null, null, "images/DeviceExperience/MUA_Globe.png", "images/DeviceExperience/MUA_Globe.png", null, null, null, null, landscape2xWidth, landscape2x3xHeight, portrait2xHeight, portraitWidth),
                            new ExpansionPanel("mydevice2", resourceLoader.GetString("IDS_MY_DEVICE_EXPANSION_PANEL_2_TITLE"), "", "",
                                "images/DeviceExperience/DXP_Landscape_Panel2x_Green.png", "images/DeviceExperience/DXP_Portrait_Panel2x_Green.png", null, null, "images/DeviceExperience/MUA_Register.png", "images/DeviceExperience/MUA_Register.png", null, null, null, null, landscape2xWidth, landscape2x3xHeight, portrait2xHeight, portraitWidth), device));
                    }
                    else
                    {
                        device.Panels.Add(new MyDevicePanel(device.Id + "-panel4", resourceLoader.GetString("IDS_MY_DEVICE_PANEL_TITLE_2"), resourceLoader.GetString("IDS_MY_DEVICE_PANEL_DESCRIPTION"), //Description

                            new ExpansionPanel("mydevice1", resourceLoader.GetString("IDS_MY_DEVICE_EXPANSION_PANEL_1_TITLE"), "", "",
                                "images/DeviceExperience/DXP_Landscape_Panel2x_Green.png", "images/DeviceExperience/DXP_Portrait_Panel2x_Green.png", null, null, "images/DeviceExperience/MUA_Globe.png", "images/DeviceExperience/MUA_Globe.png", null, null, null, null, landscape2xWidth, landscape2x3xHeight, portrait2xHeight, portraitWidth), device));
                    }
                }
                // Must run after all panels are added, because it only assigns URLs to panels
                // already in device.Panels.
                MatchUrls(device);
                // The device joins the observable collection only once its panels and URLs are
                // set, so observers never see a half-built device.
                _startMenuData.AllDevices.Add(device);
            }
            // Returns the same live collection that GetAllDevices returns.
            return _startMenuData.AllDevices;
        }

        public static IEnumerable<Device> GetAllDevices()
        {
            // Empty until CreateDevices has run.
            return _startMenuData.AllDevices;
        }

        public static Device GetDevice(string deviceId)
        {
            // The Where query is deferred, so Count and First each enumerate the collection again.
            var devices = _startMenuData.AllDevices.Where(device => device.Id.Equals(deviceId));
            // Returns null both when no device matches and when more than one shares the id.
            if (devices.Count() == 1)
            {
                return devices.First();
            }
            return null;
        }

        public static DeviceInfoPanel GetDeviceInfoPanel(string panelId)
        {
            // Searches top-level panels of all devices; expansion panel ids such as "device1" are
            // not searched. Panel ids are device.Id plus "-panelN", so they are unique only if
            // device ids are.
            var allPanels = _startMenuData.AllDevices.SelectMany(device => device.Panels);
            var panels = allPanels.Where(panel => panel.Id.Equals(panelId));
            // As in GetDevice, zero or several matches both give null.
            if (panels.Count() == 1)
            {
                return panels.First();
            }
            return null;
        }

        /// <summary>
        /// Dispatches on the runtime type name as a string. WelcomePanel has no case, so welcome
        /// devices get no URLs. A subclass of one of these panel types whose name differs also
        /// falls to default.
        /// </summary>
        private static void MatchUrls(Device printer)
        {
            foreach (var panel in printer.Panels)
            {
                // Each panel's type name selects the PanelType whose name must match Url.Type.
                switch (panel.GetType().Name)
                {
                    case "SupportPanel":
                        SetUrls(printer, panel, PanelType.SUPPORT);
                        break;
                    case "DevicePanel":
                        SetUrls(printer, panel, PanelType.DEVICE);
                        break;
                    case "ConsumablesPanel":
                        SetUrls(printer, panel, PanelType.CONSUMABLES);
                        break;
                    case "MyDevicePanel":
                        SetUrls(printer, panel, PanelType.MYDEVICE);
                        break;
                    case "NoQueuesPanel":
                        SetUrls(printer, panel, PanelType.NOQUEUES);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Does nothing when printer.Urls is null. Otherwise, for each expansion panel, it takes
        /// the first URL of the matching type whose id ends in the same character as the panel id.
        /// Only that last character is compared. For example, "device2" matches url ids "2", "a2"
        /// and "12" alike, and the first in list order wins. An empty id on either side throws when
        /// its last character is read.
        /// </summary>
        private static void SetUrls(Device printer, DeviceInfoPanel panel, StartMenuData.PanelType panelType)
        {
            if (printer.Urls != null)
            {
                // Deferred query, re-filtered for every expansion panel in the outer loop.
                var urls = printer.Urls.Where(url => url.Type.Equals(panelType.ToString()));

                foreach (var expansionPanel in panel.ExpansionPanels)
                {
                    foreach (var url in urls)
                    {
                        // A null entry in ExpansionPanels falls back to the parent panel. Its id
                        // ends in the panel number, so "-panel3" takes the first URL of that type
                        // whose id ends in '3' and stores it on panel.Url.
                        if (expansionPanel == null)
                        {
                            if (panel.Id[panel.Id.Length - 1] != url.Id[url.Id.Length - 1])
                                continue;

                            panel.Url = url.Link;
                            // Only the first match is used; later matches with the same last
                            // character are ignored.
                            break;
                        }

                        // When nothing matches, the expansion panel keeps whatever Url it already
                        // had.
                        if (expansionPanel.Id[expansionPanel.Id.Length - 1] == url.Id[url.Id.Length - 1])
                        {
                            expansionPanel.Url = url.Link;
                            break;
                        }
                    }
                }
            }
        }
    }
}
