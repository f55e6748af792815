namespace Obrefen.Printers.Extensions.Common.Data
{
    /// <summary>
    /// What a molecule container is shown as.
    /// </summary>
    public enum ContainerType
    {
        MOLECULE,
        DIALOG,
        EXTENSION,
        MAIN_WINDOW,
        TAB
    }
}
