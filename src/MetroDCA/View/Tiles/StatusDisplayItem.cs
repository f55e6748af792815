using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// One line of the status display: its text and its picture.
    /// </summary>
    public class StatusDisplayItem
    {
        public string DisplayString { get; set; }
        public BitmapImage Image { get; set; }
    }
}
