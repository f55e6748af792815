/*
 * Resolves image filenames for ImageData. Data whose Request is NONE uses its Source directly. Any
 * other request is passed to the one handler registered for that request, which gets this manager
 * back as an argument. Separately, listeners are kept per request, and NotifyListeners calls them
 * whenever a caller reports that a request's value changed.
 */
namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    using Obrefen.Printers.Extensions.Common.Interfaces;
    using Obrefen.Printers.Extensions.Common.Data;
    using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
    using System.Collections.Generic;
    using Obrefen.Printers.Extensions.Common.Model.Interfaces;
    using ObbeNo.DataModelIdsClr;

    public class ImageRequestManager
    {
        public ImageRequestManager(IUIServices uiServices, IFeatureManagerProvider featureManagerProvider)
        {
            this._uiServices = uiServices;
            this._featureManagerProvider = featureManagerProvider;
        }

        /// <summary>
        /// Returns null for null data. Request NONE returns Source unchanged. Otherwise the
        /// handler's answer is returned, or null when no handler is registered for the request.
        /// </summary>
        public string GetImageFilename(ImageData imageData)
        {
            if (imageData == null)
            {
                return null;
            }

            ImageRequest eImageRequest = imageData.Request;

            if (eImageRequest == ImageRequest.NONE)
            {
                return imageData.Source;
            }

            return GetImageFilenameFromHandler(imageData);
        }

        /// <summary>
        /// Follows the same path as the overload without a value, but passes value on to the
        /// handler.
        /// </summary>
        public string GetImageFilename(ImageData imageData, ValueEnum value)
        {
            if (imageData == null)
            {
                return null;
            }

            ImageRequest eImageRequest = imageData.Request;

            if (eImageRequest == ImageRequest.NONE)
            {
                return imageData.Source;
            }

            return GetImageFilenameFromHandler(imageData, value);
        }

        public void RegisterImageRequestHandler(ImageRequest request, IImageRequestHandler handler)
        {
            // Dictionary.Add throws ArgumentException if a handler is already registered for this
            // request, so each request can have only one handler.
            _imageRequestHandlers.Add(request, handler);
        }

        /// <summary>
        /// A request can have many listeners. Duplicates are kept, and each copy is called.
        /// </summary>
        public void RegisterImageRequestListener(ImageRequest request, IImageRequestListener listener)
        {
            List<IImageRequestListener> llListeners = null;

            if (!_imageRequestListeners.TryGetValue(request, out llListeners))
            {
                llListeners = new List<IImageRequestListener>();
                _imageRequestListeners.Add(request, llListeners);
            }

            llListeners.Add(listener);
        }        

        /// <summary>
        /// A request with no listeners is a no-op. Listeners are called in registration order.
        /// </summary>
        public void NotifyListeners(ImageRequest request)
        {
            List<IImageRequestListener> llListeners = null;

            if (_imageRequestListeners.TryGetValue(request, out llListeners))
            {
                foreach (IImageRequestListener listener in llListeners)
                {
                    listener.ProcessImageRequestValueChanged(request);
                }
            }
        }

        string GetImageFilenameFromHandler(ImageData imageData)
        {
            IImageRequestHandler handler = null;

            if (_imageRequestHandlers.TryGetValue(imageData.Request, out handler))
            {
                return handler.GetImageFilename(this, imageData);
            }

            return null;
        }

        string GetImageFilenameFromHandler(ImageData imageData, ValueEnum value)
        {
            IImageRequestHandler handler = null;

            if (_imageRequestHandlers.TryGetValue(imageData.Request, out handler))
            {
                return handler.GetImageFilename(this, imageData, value);
            }

            return null;
        }

        IUIServices _uiServices;
        IFeatureManagerProvider _featureManagerProvider;
        Dictionary<ImageRequest, IImageRequestHandler> _imageRequestHandlers = new Dictionary<ImageRequest, IImageRequestHandler>();
        Dictionary<ImageRequest, List<IImageRequestListener>> _imageRequestListeners = new Dictionary<ImageRequest, List<IImageRequestListener>>();
    }
}
