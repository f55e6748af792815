/*
 * Declares the owner of the data model. Initialize builds it asynchronously, OnOk takes the
 * printer extension context on OK, and the getters hand out the feature, dictionary, status and
 * string services over the model.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Samples.Printing.PrinterExtension;
using Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Builds the data model from its sources and gives access to it.
    /// </summary>
    public interface IDataModelManager : IDisposable
    {
        /// <summary>
        /// Returns a Task that callers can await.
        /// </summary>
        Task Initialize();

        void OnOk(PrinterExtensionContext printerExtensionContext);

        IFeatureManagerProvider GetFeatureManagerProvider();

        IDictionaryServices GetDictionaryServices();

        ISourceDataIntegrator GetSourceDataIntegrator();

        IStatusProvider GetStatusProvider();

        StringOverrideUtility GetStringOverrideUtility();

        string GetPrintTicketDisplayStringForValueEnum(ValueEnum eValue);
    }
}
