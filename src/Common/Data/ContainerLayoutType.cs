namespace Obrefen.Printers.Extensions.Common.Data
{
    /// <summary>
    /// How a molecule container lays out its columns.
    /// </summary>
    public enum ContainerLayoutType
    {
        SINGLE_COLUMN,
        DOUBLE_COLUMN,
        THREE_COLUMN,
        FOUR_COLUMN,
        DOCK_PANEL,
        GROUP_BOX,
        SCROLLING_COLUMN,
        SCROLLING_DOUBLE_COLUMN,
        STRETCH_COLUMN
    }
}
