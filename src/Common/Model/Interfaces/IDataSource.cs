using System;
using Microsoft.Samples.Printing.PrinterExtension;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// A source of the data model's features: reads them in Initialize and writes them back on
    /// OK.
    /// </summary>
    public interface IDataSource : IDisposable
    {
        void Initialize(IDataModel dataModel);

        void OnOk(PrinterExtensionContext printerExtensionContext);
    }
}
