/*
 * Pairs an image file name with an ImageRequest that defaults to NONE, and turns names into
 * app-package paths, putting settings images under /Images/Settings/ and status images under
 * /Images/Status/. GetBitmapImage resolves that path against the ms-appx: package URI to load the
 * image.
 */
using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class ImageData
    {
        public string Source { get; set; }
        public ImageRequest Request { get; set; }

        public ImageData()
        {
            Request = ImageRequest.NONE;
            
        }

        public string ImagePath
        {
            get
            {
                return GetImagePath(this.Source);
            }
        }

        public static string GetImagePath(string Source)
        {
            // This is plain concatenation: a Source of "a.png" gives "/Images/Settings/a.png", and
            // a null Source gives just the folder path.
            return "/Images/Settings/" + Source;
        }

        public static string GetStatusImagePath(string Source)
        {
            return "/Images/Status/" + Source;
        }

        public static BitmapImage GetBitmapImage(string source, bool isStatus = false)
        {
            string imagePath = isStatus ? GetStatusImagePath(source) : GetImagePath(source);
            
            // The URI to the package
            var packageUri = new System.Uri("ms-appx:");

            // Create the bitmap image
            BitmapImage bitmapImage = new BitmapImage(new System.Uri(packageUri, imagePath));

            return bitmapImage;
        }
    }
}
