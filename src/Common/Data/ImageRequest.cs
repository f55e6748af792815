namespace Obrefen.Printers.Extensions.Common.Data
{
    /// <summary>
    /// How the image of an ImageData is found: NONE uses its source as it is, the others ask the handler registered for them.
    /// </summary>
    public enum ImageRequest
    {
        NONE,
        BYPASS_TRAY_PICK_BY_TRAY,
        COLOR_MONO,
        FINISHING_WITH_ORIENTATION,
        FIXED_SUMMERY_IMAGE,
        OPTION_BASED,
        PAPER,
        TWO_SIDED_WITH_ORIENTATION,
        UNSPECIFIED_MEDIA_COLOR,
        UNSPECIFIED_MEDIA_TYPE
    }
}
