using System;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// The data model that the data sources fill.
    /// </summary>
    public interface IDataModel : IDisposable
    {
    }
}
