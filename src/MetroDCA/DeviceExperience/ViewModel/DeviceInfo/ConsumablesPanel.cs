/*
 * Builds a blue-themed device-info panel that carries four expansion panels. The constructor hands
 * fixed package image paths, the content text and the device to the DeviceInfoPanel base. It keeps
 * each expansion panel in its own field and appends them, in argument order, to the inherited
 * ExpansionPanels list, followed by three nulls.
 */
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo
{
    public class ConsumablesPanel : DeviceInfoPanel
    {
        private ExpansionPanel _expansionPanel1;
        private ExpansionPanel _expansionPanel2;
        private ExpansionPanel _expansionPanel3;
        private ExpansionPanel _expansionPanel4;
        /// <summary>
        /// Adds seven entries to ExpansionPanels: the four arguments in order, then three nulls
        /// that fill the unused positions. Each consumable panel's place in the list therefore
        /// follows its argument number. Null arguments are stored and added exactly as given.
        /// </summary>
        public ConsumablesPanel(string panelId, string title, string content, ExpansionPanel consumables1, ExpansionPanel consumables2, ExpansionPanel consumables3, ExpansionPanel consumables4, Device device)
             : base(panelId, title,
                           @"images/DeviceExperience/DXP_Landscape_BackgroundExpanded_Blue.png",
                           @"images/DeviceExperience/DXP_Portrait_BackgroundExpanded_Blue.png",
                           @"images/DeviceExperience/MUA_Blue_Bg.png",
                           @"images/DeviceExperience/MUA_Blue_Bg.png",
                           @"images/DeviceExperience/MUA_Box.png",
                           @"images/DeviceExperience/MUA_Box.png",
                           @"images/DeviceExperience/DXP_Landscape_Background_Blue.png",
                           @"images/DeviceExperience/DXP_Portrait_Background_Blue.png",
                           content, "", device)
        {
            this._expansionPanel1 = consumables1;
            this._expansionPanel2 = consumables2;
            this._expansionPanel3 = consumables3;
            this._expansionPanel4 = consumables4;
            // The order of these Add calls fixes each panel's position in the list, so reordering
            // them changes which slot a consumer reads each panel from.
            this.ExpansionPanels.Add(consumables1);
            this.ExpansionPanels.Add(consumables2);
            this.ExpansionPanels.Add(consumables3);
            this.ExpansionPanels.Add(consumables4);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
        }

        /// <summary>
        /// Setting any of ExpansionPanel1 to ExpansionPanel4 replaces only the backing field. The
        /// entry already added to ExpansionPanels keeps the panel passed to the constructor.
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

        public ExpansionPanel ExpansionPanel4
        {
            get
            {
                return this._expansionPanel4;
            }
            set
            {
                this._expansionPanel4 = value;
            }
        }
    }
}
