namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Access to a feature holding a list of strings.
    /// </summary>
    public interface IListOfStringsFeatureManager : IFeatureManager
    {
    }
}
