/*
 * Shows or hides the Loaded Stock entries of a subcategory tile depending on whether the device
 * status provider reports bidirectional communication as available. After the base tile builds its
 * templates, every Loaded Stock template is collapsed when bidi is unavailable, and the tile
 * starts listening for device status changes. Each later change is moved onto the UI thread, and
 * the entries become visible again once bidi is available.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// This class represents the presentation tile of the subcategorydata for Loaded Stock
    /// </summary>
    /// <Target>MFD/LFD</Target>
    public class VMLoadedStockSubCategoryTile : VMSubCategoryTile
    {
        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="data">SubCategory's data</param>
        /// <param name="viewModelServices">viewModelServices of the application</param>
        /// <param name="presentationProvider">presentationProvider of the application</param>
        /// <Target>MFD/LFD</Target>
        public VMLoadedStockSubCategoryTile(SubCategoryMoleculeData data, IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
            : base(data, viewModelServices, presentationProvider)
        {

        }

        /// <summary>
        /// Runs the base build first, because the `_templates` dictionary that HideLoadedStock
        /// walks is filled from the base class.
        /// </summary>
        public override void BuildUI()
        {
            base.BuildUI();
            // The handler is attached only when bidi is unavailable at build time; if bidi is
            // already available, no entries are hidden and no change is watched.
            if (_viewModelServices.GetStatusProvider().GetBidiState() != DeviceStatusDataSource.BidiState.BIDI_AVAILABLE)
            {
                this.HideLoadedStock();
                _viewModelServices.GetStatusProvider().DeviceStatusDataChanged += this.OnDeviceStatusDataChanged;
            }
        }

        private void HideLoadedStock()
        {
            // Every template whose subcategory type is LOADED_STOCK is collapsed, so a tile with
            // several Loaded Stock entries hides all of them.
            foreach (var template in _templates)
            {
                if (template.Value.SubCategoryData.Type == Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data.SubCategoryType.LOADED_STOCK)
                {
                    template.Value.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Temporary fix till platform team provides a function to get available option of Loaded Stock.
        /// </summary>
        private async void OnDeviceStatusDataChanged(object sender, EventArgs e)
        {
            // The status event can arrive off the UI thread, so the dispatcher of the first
            // template is borrowed to marshal the visibility change; `First()` requires at least
            // one template.
            var firstCategory = _templates.First();
            await firstCategory.Value.Dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal, () =>
            {
                // The bidi state is read again inside the dispatched callback, so the decision
                // uses the state at the time the callback runs.
                if (_viewModelServices.GetStatusProvider().GetBidiState() == DeviceStatusDataSource.BidiState.BIDI_AVAILABLE)
                {
                    this.ShowLoadedStock();
                }
            });
        }

        /// <summary>
        /// The inverse of HideLoadedStock: it makes each LOADED_STOCK template visible again.
        /// </summary>
        private void ShowLoadedStock()
        {
            foreach (var template in _templates)
            {
                if (template.Value.SubCategoryData.Type == Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data.SubCategoryType.LOADED_STOCK)
                {
                    template.Value.Visibility = Visibility.Visible;
                }
            }
        }
    }


}
