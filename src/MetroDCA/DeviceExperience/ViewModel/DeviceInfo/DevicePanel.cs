/*
 * Builds a violet-themed device-info panel with three expansion panels. It passes fixed package
 * image paths, the content and the device to the DeviceInfoPanel base, and records the three
 * panels both in fields and, in argument order, in the inherited ExpansionPanels list.
 */
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo
{
    public class DevicePanel : DeviceInfoPanel
    {
        private ExpansionPanel _expansionPanel1;
        private ExpansionPanel _expansionPanel2;
        private ExpansionPanel _expansionPanel3;

        /// <summary>
        /// Adds seven entries to ExpansionPanels: the three arguments first and four nulls after
        /// them. Every sibling panel shown here adds seven entries too, with nulls marking the
        /// unused positions.
        /// </summary>
        public DevicePanel(string panelId, string title, string content, ExpansionPanel device1, ExpansionPanel device2, ExpansionPanel device3, Device device)
             : base(panelId, title,
                           @"images/DeviceExperience/DXP_Landscape_BackgroundExpanded_Violet.png",
                           @"images/DeviceExperience/DXP_Portrait_BackgroundExpanded_Violet.png",
                           @"images/DeviceExperience/MUA_Violet_Bg.png",
                           @"images/DeviceExperience/MUA_Violet_Bg.png",
                           @"images/DeviceExperience/MUA_Info.png",
                           @"images/DeviceExperience/MUA_Info.png",
                           @"images/DeviceExperience/DXP_Landscape_Background_Violet.png",
                           @"images/DeviceExperience/DXP_Portrait_Background_Violet.png",
                           content, "", device)
        {
            this._expansionPanel1 = device1;
            this._expansionPanel2 = device2;
            this._expansionPanel3 = device3;
            this.ExpansionPanels.Add(device1);
            this.ExpansionPanels.Add(device2);
            this.ExpansionPanels.Add(device3);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
        }

        /// <summary>
        /// The setter changes only _expansionPanel1, and ExpansionPanels still holds the panel
        /// given to the constructor. After a set, code that reads the list and code that reads this
        /// property can see different panels.
        /// </summary>
        public ExpansionPanel ExpansionPanel1
        {
            get
            {
                return this._expansionPanel1;
            }
            set
            {
                this._expansionPanel1 = value;
            }
        }

        public ExpansionPanel ExpansionPanel2
        {
            get
            {
                return this._expansionPanel2;
            }
            set
            {
                this._expansionPanel2 = value;
            }
        }

        public ExpansionPanel ExpansionPanel3
        {
            get
            {
                return this._expansionPanel3;
            }
            set
            {
                this._expansionPanel3 = value;
            }
        }
    }
}
