/*
 * Builds an orange-themed device-info panel with two expansion panels. It hands fixed package
 * image paths, the content and the device to the DeviceInfoPanel base, and stores the two panels
 * in fields and, in argument order, in the inherited ExpansionPanels list.
 */
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo
{
    public class SupportPanel : DeviceInfoPanel
    {
        private ExpansionPanel _expansionPanel1;
        private ExpansionPanel _expansionPanel2;

        /// <summary>
        /// Adds seven entries: support1, support2, then five nulls that pad the unused positions.
        /// </summary>
        public SupportPanel(string panelId, string title, string content, ExpansionPanel support1, ExpansionPanel support2, Device device)
             : base(panelId, title,
                           @"images/DeviceExperience/DXP_Landscape_BackgroundExpanded_Orange.png",
                           @"images/DeviceExperience/DXP_Portrait_BackgroundExpanded_Orange.png",
                           @"images/DeviceExperience/MUA_Orange_Bg.png",
                           @"images/DeviceExperience/MUA_Orange_Bg.png",
                           @"images/DeviceExperience/MUA_Idea.png",
                           @"images/DeviceExperience/MUA_Idea.png",
                           @"images/DeviceExperience/DXP_Landscape_Background_Orange.png",
                           @"images/DeviceExperience/DXP_Portrait_Background_Orange.png",
                           content, "", device)
        {
            this._expansionPanel1 = support1;
            this._expansionPanel2 = support2;
            this.ExpansionPanels.Add(support1);
            this.ExpansionPanels.Add(support2);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
        }

        /// <summary>
        /// The ExpansionPanel1 and ExpansionPanel2 setters change only their fields, while the
        /// ExpansionPanels entries keep the constructor arguments. Code that reads the list does
        /// not see a panel replaced here.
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
    }
}
