using Obrefen.Printers.Extensions.Common.ViewModel;
using System;
using System.Collections.Generic;

namespace Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces
{
    /// <summary>
    /// Provides the status data of a printer in a format for consumption by the view model.
    /// 
    /// All resource loading shall be done by the view model portion of the extension.
    /// 
    /// </summary>
    /// 
    /// <remarks>
    /// To further permit testing to be done independently of the printer, an interface is defined
    /// in ObrefenPrintFeatures and this implementation talks to it as a consumer
    /// </remarks>
    /// 
    public interface IStatusProvider
    {
        #region public members

        #region public methods
        /// <summary>
        /// Indicates whether or not bidi is available.
        /// </summary>
        /// <returns></returns>
        DeviceStatusDataSource.BidiState GetBidiState();

        /// <summary>
        /// Returns the toner status data for the printer
        /// </summary>
        /// <returns>null if no data is available</returns>
        TonerData GetTonerData();

        /// <summary>
        /// Returns a list of stocks that are loaded at the printer
        /// </summary>
        /// <returns>null if no data is available</returns>
        List<LoadedStockData> GetLoadedStocks();

        /// <summary>
        /// Return a summarized version of the current Printer Status.
        /// </summary>
        /// <returns>null if no data is available</returns>
        PrinterStatusData GetPrinterStatus();

        /// <summary>
        /// Some clients may prefer to use event driven type updating
        /// In that case, consider using this event
        /// </summary>
        event EventHandler DeviceStatusDataChanged;

        #endregion
        #endregion
    }
}
