using System;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.MetroDCA.Common;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.View
{
    /// <summary>
    /// The printers to choose from. Choosing one opens its first panel in ExpandedPanelPage, which
    /// flips through the printer's panels.
    /// </summary>
    internal sealed partial class PrinterSelectionPage : LayoutAwarePage
    {
        public PrinterSelectionPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the printers.
        /// </summary>
        /// <param name="navigationParameter">The devices (an ObservableCollection of Device): the
        /// welcome entry, then the printers.</param>
        protected override void LoadState(Object navigationParameter)
        {
            var devices = (ObservableCollection<Device>)navigationParameter;
            this.DefaultViewModel["Printers"] = devices.Skip(1).ToList();
        }

        private void PrinterSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0 && e.AddedItems[0] is Device)
            {
                this.Frame.Navigate(typeof(ExpandedPanelPage), ((Device)e.AddedItems[0]).Panels[0].Id);
            }
        }
    }
}
