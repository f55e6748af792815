namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Access to a boolean feature.
    /// </summary>
    public interface IBooleanFeatureManager : IFeatureManager
    {
        bool GetCurrentValue();

        void SetCurrentValue(bool value);
    }
}
