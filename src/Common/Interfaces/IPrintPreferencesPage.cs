namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// The main page of the printing preferences.
    /// </summary>
    public interface IPrintPreferencesPage
    {
    }
}
