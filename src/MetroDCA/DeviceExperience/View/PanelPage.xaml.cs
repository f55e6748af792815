using System;
using System.Collections.ObjectModel;
using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.MetroDCA.Common;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.View
{
    /// <summary>
    /// The panels of the one printer. Choosing a panel opens it in ExpandedPanelPage.
    /// </summary>
    internal sealed partial class PanelPage : LayoutAwarePage
    {
        public PanelPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the printer's panels.
        /// </summary>
        /// <param name="navigationParameter">The devices (an ObservableCollection of Device): the
        /// welcome entry, then the printer.</param>
        protected override void LoadState(Object navigationParameter)
        {
            var devices = (ObservableCollection<Device>)navigationParameter;
            Device printer = devices[1];
            this.DefaultViewModel["Device"] = printer;
            this.DefaultViewModel["Panels"] = printer.TopItems;
        }

        private void PanelSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is DeviceInfoPanel)
            {
                this.Frame.Navigate(typeof(ExpandedPanelPage), ((DeviceInfoPanel)e.AddedItems[0]).Id);
            }
        }
    }
}
