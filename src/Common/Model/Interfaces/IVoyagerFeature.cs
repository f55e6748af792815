namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// A feature held in the data model.
    /// </summary>
    public interface IVoyagerFeature
    {
    }
}
