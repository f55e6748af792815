/*
 * Builds a green-themed device-info panel with either one or two expansion panels, depending on
 * which constructor is called. Both constructors pass the same fixed package image paths, content
 * and device to the DeviceInfoPanel base. They store the given panels in fields and append them to
 * the inherited ExpansionPanels list, padded with nulls. The type also exposes a third
 * expansion-panel property that neither constructor fills.
 */
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo
{
    public class MyDevicePanel : DeviceInfoPanel
    {
        private ExpansionPanel _expansionPanel1;
        private ExpansionPanel _expansionPanel2;
        private ExpansionPanel _expansionPanel3;

        /// <summary>
        /// Two-panel form: adds myDevice1 and myDevice2, then five nulls, for seven entries in all.
        /// </summary>
        public MyDevicePanel(string panelId, string title, string content, ExpansionPanel myDevice1, ExpansionPanel myDevice2, Device device)
             : base(panelId, title,
                           @"images/DeviceExperience/DXP_Landscape_BackgroundExpanded_Green.png",
                           @"images/DeviceExperience/DXP_Portrait_BackgroundExpanded_Green.png",
                           @"images/DeviceExperience/MUA_Green_Bg.png",
                           @"images/DeviceExperience/MUA_Green_Bg.png",
                           @"images/DeviceExperience/MUA_Printer.png",
                           @"images/DeviceExperience/MUA_Printer.png",
                           @"images/DeviceExperience/DXP_Landscape_Background_Green.png",
                           @"images/DeviceExperience/DXP_Portrait_Background_Green.png",
                           content, "", device)
        {
            this._expansionPanel1 = myDevice1;
            this._expansionPanel2 = myDevice2;

            this.ExpansionPanels.Add(myDevice1);
            this.ExpansionPanels.Add(myDevice2);

            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
        }

        /// <summary>
        /// One-panel form: adds myDevice1 and six nulls, again seven entries, so a consumer reading
        /// by position sees null where the second panel would be. _expansionPanel2 stays null here.
        /// </summary>
        public MyDevicePanel(string panelId, string title, string content, ExpansionPanel myDevice1, Device device)
             : base(panelId, title,
                           @"images/DeviceExperience/DXP_Landscape_BackgroundExpanded_Green.png",
                           @"images/DeviceExperience/DXP_Portrait_BackgroundExpanded_Green.png",
                           @"images/DeviceExperience/MUA_Green_Bg.png",
                           @"images/DeviceExperience/MUA_Green_Bg.png",
                           @"images/DeviceExperience/MUA_Printer.png",
                           @"images/DeviceExperience/MUA_Printer.png",
                           @"images/DeviceExperience/DXP_Landscape_Background_Green.png",
                           @"images/DeviceExperience/DXP_Portrait_Background_Green.png",
                           content, "", device)
        {
            this._expansionPanel1 = myDevice1;

            this.ExpansionPanels.Add(myDevice1);

            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
        }

        /// <summary>
        /// The setter writes only the field; the ExpansionPanels entry keeps the constructor's
        /// panel.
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

        /// <summary>
        /// Neither constructor sets _expansionPanel3 or adds a third panel to ExpansionPanels. This
        /// property returns null until a caller assigns it, and assigning it still leaves the list
        /// unchanged.
        /// </summary>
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
