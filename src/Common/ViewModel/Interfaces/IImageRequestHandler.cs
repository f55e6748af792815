using Obrefen.Printers.Extensions.Common.Data;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.ViewModel.Interfaces
{
    /// <summary>
    /// Resolves the image file names of the ImageRequest it is registered for
    /// </summary>
    public interface IImageRequestHandler
    {
        /// <summary>
        /// Image for the request alone. A handler that needs a value to choose finds none: null.
        /// </summary>
        /// <returns>the image file name, or null</returns>
        string GetImageFilename(ImageRequestManager imageRequestManager, ImageData imageData) => null;

        /// <summary>
        /// Image for the request and the value it is shown for
        /// </summary>
        /// <returns>the image file name, or null</returns>
        string GetImageFilename(ImageRequestManager imageRequestManager, ImageData imageData, ValueEnum value);
    }
}
