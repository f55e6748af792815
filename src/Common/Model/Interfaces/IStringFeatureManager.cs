using System;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Access to a string feature.
    /// </summary>
    public interface IStringFeatureManager : IFeatureManager
    {
        string GetCurrentValue();

        void SetCurrentValue(string value);

        /// <summary>
        /// The range of the length (minimum, maximum).
        /// </summary>
        Tuple<int, int> GetCapabilities();

        string GetSupportedCharacters();

        bool IsSpecified();

        void SetIsSpecified(bool isSpecified);
    }
}
