namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// The view of a molecule container.
    /// </summary>
    public interface IContainerPresentation
    {
    }
}
