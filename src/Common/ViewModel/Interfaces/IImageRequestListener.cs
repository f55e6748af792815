using Obrefen.Printers.Extensions.Common.Data;

namespace Obrefen.Printers.Extensions.Common.ViewModel.Interfaces
{
    /// <summary>
    /// Listener of ImageRequest objects
    /// Told when the image for a request it listens to may have changed
    /// </summary>
    public interface IImageRequestListener
    {
        void ProcessImageRequestValueChanged(ImageRequest request);
    }
}
