using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.Foundation.Metadata;
using Obrefen.Printers.Extensions.MetroDCA.Common;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo
{
    /// <summary>
    /// Id and Title are written straight to the fields by the constructor, so construction raises
    /// no change notification; only later assignments through the properties go through
    /// SetProperty.
    /// </summary>
    [WebHostHiddenAttribute]
    public abstract class DeviceBase : BindableBase
    {
        private string _id = string.Empty;
        private string _title = string.Empty;

        public DeviceBase(string id, string title)
        {
            _id = id;
            _title = title;
        }

        public string Id
        {
            get { return _id; }
            set { this.SetProperty(ref _id, value); }
        }

        public string Title
        {
            get { return _title; }
            set { this.SetProperty(ref _title, value); }
        }
    }

    /// <summary>
    /// The mimic and flag setters assign their fields directly and call nothing, so they raise no
    /// change notification. Only the two collections can tell a bound view about changes, and then
    /// only to their contents.
    /// </summary>
    public class Device : DeviceBase
    {
        private static Uri _baseUri = new Uri("ms-appx:///");

        private BitmapImage _baseMimic;

        private BitmapImage _overlayMimic;

        private bool _isColor;

        private bool _hasIp;

        private bool _supportsEReg;

        /// <summary>
        /// Starts empty and is never replaced, because the constructor takes no panels. Callers
        /// fill it through the Panels getter, and TopItems reads this same instance.
        /// </summary>
        private ObservableCollection<DeviceInfoPanel> _panels = new ObservableCollection<DeviceInfoPanel>();

        /// <summary>
        /// The constructor replaces this initial collection with its urls argument, so Urls returns
        /// the caller's own collection object rather than a copy.
        /// </summary>
        private ObservableCollection<Url> _urls = new ObservableCollection<Url>();

        /// <summary>
        /// Images and flags are stored exactly as given, including null, and Panels is left empty.
        /// </summary>
        public Device(
            string deviceId, string title, BitmapImage baseMimic, BitmapImage overlayMimic, ObservableCollection<Url> urls, bool isColor, bool hasIp, bool supportsEReg
            )
            : base(deviceId, title)
        {
            _baseMimic = baseMimic;
            _overlayMimic = overlayMimic;
            _urls = urls;
            _isColor = isColor;
            _hasIp = hasIp;
            _supportsEReg = supportsEReg;
        }

        public BitmapImage BaseMimic
        {
            get
            {
                return _baseMimic;
            }

            set
            {
                _baseMimic = value;
            }
        }

        public BitmapImage OverlayMimic
        {
            get
            {
                return _overlayMimic;
            }

            set
            {
                _overlayMimic = value;
            }
        }       

        public ObservableCollection<DeviceInfoPanel> Panels
        {
            get
            {
                return _panels;
            }
        }

        public ObservableCollection<Url> Urls
        {
            get
            {
                return _urls;
            }
        }

        public bool IsColor
        {
            get
            {
                return _isColor;
            }

            set
            {
                _isColor = value;
            }
        }

        public bool HasIp
        {
            get
            {
                return _hasIp;
            }

            set
            {
                _hasIp = value;
            }
        }

        public bool supportsEReg
        {
            get
            {
                return _supportsEReg;
            }

            set
            {
                _supportsEReg = value;
            }
        }  

        /// <summary>
        /// Take is lazy, so each enumeration re-reads the current panels. With 15 panels it yields
        /// the first 12 in collection order, with 5 it yields all 5, and with none it yields an
        /// empty sequence.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DeviceInfoPanel> TopItems
        {
            get { return _panels.Take(12); }
        }
    }

    /// <summary>
    /// The constructor stores its arguments as given, including null, and the setters assign fields
    /// without any change notification.
    /// </summary>
    public class Url
    {
        private string _id = string.Empty;

        private string _link = string.Empty;

        private string _type = string.Empty;

        public Url(string id, string link, string type)
        {
            _id = id;
            _link = link;
            _type = type;
        }

        public string Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public string Link
        {
            get
            {
                return _link;
            }

            set
            {
                _link = value;
            }
        }

        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }
    }


    /// <summary>
    /// Each of the eight images is a pair of fields: a relative path still waiting to be loaded,
    /// and the cached ImageSource that was either built from that path or assigned directly.
    /// </summary>
    public class DeviceInfoPanel : DeviceBase
    {
        private static Uri _baseUri = new Uri("ms-appx:///");

        /// <summary>
        /// Setting this reference does not add the panel to that Device's Panels collection.
        /// </summary>
        private Device _device = null;

        private ImageSource _landscapeBackgroundImage = null;
        private string _landscapeBackgroundImagePath = null;

        private ImageSource _portraitBackgroundImage = null;
        private string _portraitBackgroundImagePath = null;

        private ImageSource _landscapeOverlayImage = null;
        private string _landscapeOverlayImagePath = null;

        private ImageSource _portraitOverlayImage = null;
        private string _portraitOverlayImagePath = null;

        private ImageSource _landscapeOverlayBgImage = null;
        private string _landscapeOverlayBgImagePath = null;

        private ImageSource _portraitOverlayBgImage = null;
        private string _portraitOverlayBgImagePath = null;

        private ImageSource _landscapePanelImage = null;
        private string _landscapePanelImagePath = null;

        private ImageSource _portraitPanelImage = null;
        private string _portraitPanelImagePath = null;

        private string _content = string.Empty;
        private string _content2 = string.Empty;
        private ObservableCollection<ExpansionPanel> _expansionPanels = new ObservableCollection<ExpansionPanel>();
        private string _url = string.Empty;

        /// <summary>
        /// In this argument list the overlay-background paths come before the overlay paths, unlike
        /// the field order. Positional callers must pass background, overlay background, overlay
        /// and then panel image, with landscape before portrait in each pair.
        /// </summary>
        public DeviceInfoPanel(
            string panelId, string title,
            string landscapeBackgroundImage,
            string portraitBackgroundImage,
            string landscapeOverlayBgImage,
            string portraitOverlayBgImage,
            string landscapeOverlayImage,
            string portraitOverlayImage,
            string landscapePanelImage,
            string portraitPanelImage,
            string content,
            string content2,
            Device device
            )
            : base(panelId, title)
        {          
            // These fields are written directly, so construction raises no change notification
            // even though the matching setters use SetProperty.
            _content = content;
            _content2 = content2;            
            _device = device;

            // Set the "shell" paths to the images
            _landscapeBackgroundImagePath = landscapeBackgroundImage;
            // No file is opened here. A null path leaves that image null until a setter or Set
            // method supplies one.
            _portraitBackgroundImagePath = portraitBackgroundImage;
            _landscapeOverlayImagePath = landscapeOverlayImage;
            _portraitOverlayImagePath = portraitOverlayImage;
            _landscapeOverlayBgImagePath = landscapeOverlayBgImage;
            _portraitOverlayBgImagePath = portraitOverlayBgImage;
            _landscapePanelImagePath = landscapePanelImage;
            _portraitPanelImagePath = portraitPanelImage;
        }

        public string Content
        {
            get { return _content; }
            set { this.SetProperty(ref _content, value); }
        }

        public string Content2
        {
            get { return _content2; }
            set { this.SetProperty(ref _content2, value); }
        }

        public Device Device
        {
            get { return _device; }
            set { this.SetProperty(ref _device, value); }
        }

        public ImageSource LandscapeBackgroundImage
        {
            get
            {
                if ((null == _landscapeBackgroundImage) && (null != _landscapeBackgroundImagePath))
                {
                    _landscapeBackgroundImage = new BitmapImage(new Uri(_baseUri, _landscapeBackgroundImagePath));
                }

                return _landscapeBackgroundImage;
            }

            set
            {
                // The path is cleared first so that an assigned null stays null and is not
                // reloaded from the old path on the next read. The value is then handed to
                // SetProperty.
                _landscapeBackgroundImagePath = null;
                this.SetProperty(ref _landscapeBackgroundImage, value);
            }
        }

        public ImageSource PortraitBackgroundImage
        {
            get
            {
                if ((null == _portraitBackgroundImage) && (null != _portraitBackgroundImagePath))
                {
                    _portraitBackgroundImage = new BitmapImage(new Uri(_baseUri, _portraitBackgroundImagePath));
                }

                return _portraitBackgroundImage;
            }

            set
            {
                _portraitBackgroundImagePath = null;
                this.SetProperty(ref _portraitBackgroundImage, value);
            }
        }

        public ImageSource LandscapeOverlayImage
        {
            get
            {
                if ((null == _landscapeOverlayImage) && (null != _landscapeOverlayImagePath))
                {
                    _landscapeOverlayImage = new BitmapImage(new Uri(_baseUri, _landscapeOverlayImagePath));
                }

                return _landscapeOverlayImage;
            }

            set
            {
                _landscapeOverlayImagePath = null;
                this.SetProperty(ref _landscapeOverlayImage, value);
            }
        }

        public ImageSource PortraitOverlayImage
        {
            get
            {
                if ((null == _portraitOverlayImage) && (null != _portraitOverlayImagePath))
                {
                    _portraitOverlayImage = new BitmapImage(new Uri(_baseUri, _portraitOverlayImagePath));
                }

                return _portraitOverlayImage;
            }

            set
            {
                _portraitOverlayImagePath = null;
                this.SetProperty(ref _portraitOverlayImage, value);
            }
        }

        public ImageSource LandscapeOverlayBgImage
        {
            get
            {
                if ((null == _landscapeOverlayBgImage) && (null != _landscapeOverlayBgImagePath))
                {
                    _landscapeOverlayBgImage = new BitmapImage(new Uri(_baseUri, _landscapeOverlayBgImagePath));
                }

                return _landscapeOverlayBgImage;
            }

            set
            {
                _landscapeOverlayBgImagePath = null;
                this.SetProperty(ref _landscapeOverlayBgImage, value);
            }
        }

        public ImageSource PortraitOverlayBgImage
        {
            get
            {
                if ((null == _portraitOverlayBgImage) && (null != _portraitOverlayBgImagePath))
                {
                    _portraitOverlayBgImage = new BitmapImage(new Uri(_baseUri, _portraitOverlayBgImagePath));
                }

                return _portraitOverlayBgImage;
            }

            set
            {
                _portraitOverlayBgImagePath = null;
                this.SetProperty(ref _portraitOverlayBgImage, value);
            }
        }

        public ImageSource LandscapePanelImage
        {
            get
            {
                if ((null == _landscapePanelImage) && (null != _landscapePanelImagePath))
                {
                    _landscapePanelImage = new BitmapImage(new Uri(_baseUri, _landscapePanelImagePath));
                }

                return _landscapePanelImage;
            }

            set
            {
                _landscapePanelImagePath = null;
                this.SetProperty(ref _landscapePanelImage, value);
            }
        }

        public ImageSource PortraitPanelImage
        {
            get
            {
                if ((null == _portraitPanelImage) && (null != _portraitPanelImagePath))
                {
                    _portraitPanelImage = new BitmapImage(new Uri(_baseUri, _portraitPanelImagePath));
                }

                return _portraitPanelImage;
            }

            set
            {
                _portraitPanelImagePath = null;
                this.SetProperty(ref _portraitPanelImage, value);
            }
        }

        /// <summary>
        /// Starts empty and is not filled by the constructor; callers add to it through this
        /// getter.
        /// </summary>
        public ObservableCollection<ExpansionPanel> ExpansionPanels
        {
            get
            {
                return _expansionPanels;
            }
        }

        /// <summary>
        /// Assigned directly rather than through SetProperty, unlike Content, Content2 and Device.
        /// </summary>
        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        /// <summary>
        /// The cached image is dropped before the change is raised, so the getter sees a null image
        /// with the new path and builds a fresh BitmapImage. A null path clears the image entirely.
        /// The five Set methods below use the same order.
        /// </summary>
        public void SetLandscapeBackgroundImage(string path)
        {
            _landscapeBackgroundImage = null;
            _landscapeBackgroundImagePath = path;

            OnPropertyChanged("LandscapeBackgroundImage");
            return;
        }

        public void SetPortraitBackgroundImage(string path)
        {
            _portraitBackgroundImage = null;
            _portraitBackgroundImagePath = path;

            OnPropertyChanged("PortraitBackgroundImage");
            return;
        }

        public void SetLandscapeOverlayImage(string path)
        {
            _landscapeOverlayImage = null;
            _landscapeOverlayImagePath = path;

            OnPropertyChanged("LandscapeOverlayImage");
            return;
        }

        public void SetPortraitOverlayImage(string path)
        {
            _portraitOverlayImage = null;
            _portraitOverlayImagePath = path;

            OnPropertyChanged("PortraitOverlayImage");
            return;
        }

        public void SetLandscapePanelImage(string path)
        {
            _landscapePanelImage = null;
            _landscapePanelImagePath = path;

            OnPropertyChanged("LandscapePanelImage");
            return;
        }

        public void SetPortraitPanelImage(string path)
        {
            _portraitPanelImage = null;
            _portraitPanelImagePath = path;

            OnPropertyChanged("PortraitPanelImage");
            return;
        }
    }    
}
