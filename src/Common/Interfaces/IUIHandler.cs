using System;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// A handler that keeps related features consistent.
    /// </summary>
    public interface IUIHandler : IDisposable
    {
        /// <summary>
        /// Adds the handler's features to the data model and subscribes to the features it watches.
        /// </summary>
        bool IntegrateSourceData(ISourceDataIntegrator integrator, IFeatureManagerProvider featureManagerProvider);
    }
}
