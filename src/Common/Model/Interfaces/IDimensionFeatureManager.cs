namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Access to a dimension feature.
    /// </summary>
    public interface IDimensionFeatureManager : IFeatureManager
    {
    }
}
