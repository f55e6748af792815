using System;
using Obrefen.Printers.Extensions.MetroDCA.Model;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Hands out the feature managers of the data model. Each Get returns null for a feature the
    /// model does not support.
    /// </summary>
    public interface IFeatureManagerProvider : IDisposable
    {
        IOptionFeatureManager GetOptionFeatureManager(FeatureIdentifierClr feature);

        IStringFeatureManager GetStringFeatureManager(FeatureIdentifierClr feature);

        IIntegerFeatureManager GetIntegerFeatureManager(FeatureIdentifierClr feature);

        IBooleanFeatureManager GetBooleanFeatureManager(FeatureIdentifierClr feature);

        IDimensionFeatureManager GetDimensionFeatureManager(FeatureIdentifierClr feature);

        bool IsFeatureSupported(FeatureIdentifierClr feature);

        FeatureSyntax GetFeatureSyntax(FeatureIdentifierClr feature);
    }
}
