using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Access to one feature of the data model.
    /// </summary>
    public interface IFeatureManager : IDisposable
    {
        FeatureIdentifierClr GetFeature();

        bool IsSupported();

        bool IsRestricted();

        bool IsDeviceOnlyFeature();

        event EventHandler CurrentValueChanged;

        event EventHandler RestrictedStateChanged;
    }
}
