/*
 * Builds a panel with two expansion panels that passes only the expanded background paths to the
 * DeviceInfoPanel base and null for the six image arguments after them. It places its panels in
 * the middle of the seven ExpansionPanels entries it adds.
 */
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo
{
    public class WelcomePanel : DeviceInfoPanel
    {
        private ExpansionPanel _expansionPanel1;
        private ExpansionPanel _expansionPanel2;

        public WelcomePanel(string panelId, string title, string content, ExpansionPanel welcome1, ExpansionPanel welcome2, Device device)
             : base(panelId, title,
                           @"images/DeviceExperience/DXP_Landscape_BackgroundExpanded_Blue.png",
                           @"images/DeviceExperience/DXP_Portrait_BackgroundExpanded_Blue.png", null, null, null, null, null, null,
                           content, "", device)
        {
            this._expansionPanel1 = welcome1;
            this._expansionPanel2 = welcome2;

            // Four nulls come first, so welcome1 and welcome2 become the fifth and sixth entries
            // added, followed by one more null.
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);
            this.ExpansionPanels.Add(null);

            this.ExpansionPanels.Add(welcome1);
            this.ExpansionPanels.Add(welcome2);

            this.ExpansionPanels.Add(null);
        }

        /// <summary>
        /// These setters do not move or replace the entries already added to ExpansionPanels.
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
