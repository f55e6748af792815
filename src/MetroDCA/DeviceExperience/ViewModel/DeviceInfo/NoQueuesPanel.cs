/*
 * Builds a panel with three expansion panels. It passes only the two expanded background paths to
 * the DeviceInfoPanel base and null for the six image arguments that follow them.
 */
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo
{
    public class NoQueuesPanel : DeviceInfoPanel
    {
        private ExpansionPanel _expansionPanel1;
        private ExpansionPanel _expansionPanel2;
        private ExpansionPanel _expansionPanel3;

        /// <summary>
        /// Adds seven entries: noQueues1 and noQueues2 first, then four nulls, then noQueues3 last.
        /// The third panel therefore takes the final position rather than the third.
        /// </summary>
        public NoQueuesPanel(string panelId, string title, string content, ExpansionPanel noQueues1, ExpansionPanel noQueues2, ExpansionPanel noQueues3, Device device)
             : base(panelId, title,
                           @"images/DeviceExperience/DXP_Landscape_BackgroundExpanded_Blue.png",
                           @"images/DeviceExperience/DXP_Portrait_BackgroundExpanded_Blue.png", null, null, null, null, null, null,
                           content, "", device)
        {
            this._expansionPanel1 = noQueues1;
            this._expansionPanel2 = noQueues2;
            this._expansionPanel3 = noQueues3;

            this.ExpansionPanels.Add(noQueues1);
            this.ExpansionPanels.Add(noQueues2);

            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);

            // This call comes after the nulls; moving it would change which position the third
            // panel occupies.
            this.ExpansionPanels.Add(noQueues3);
        }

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
        /// Setting this updates only the field, not the last entry of ExpansionPanels.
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
