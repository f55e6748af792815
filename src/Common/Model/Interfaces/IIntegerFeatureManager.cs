using System;

namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Access to an integer feature.
    /// </summary>
    public interface IIntegerFeatureManager : IFeatureManager
    {
        int GetCurrentValue();

        void SetCurrentValue(int value);

        /// <summary>
        /// The range (minimum, maximum).
        /// </summary>
        Tuple<int, int> GetCapabilities();

        bool IsSpecified();

        void SetIsSpecified(bool isSpecified);
    }
}
