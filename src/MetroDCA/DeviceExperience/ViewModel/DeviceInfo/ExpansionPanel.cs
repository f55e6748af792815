using System;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Obrefen.Printers.Extensions.MetroDCA.Common;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo
{
    public class ExpansionPanel : BindableBase
    {
        /// <summary>
        /// Id, title and both content strings start empty rather than null, but the constructor
        /// overwrites them with whatever it receives, null included.
        /// </summary>
        private string _id = string.Empty;
        private string _title = string.Empty;
        private string _content = string.Empty;
        private string _content2 = string.Empty;
        /// <summary>
        /// Sizes are kept exactly as given; nothing here checks them for zero or negative values.
        /// </summary>
        private double _landscapeWidth;
        private double _landscapeHeight;
        private double _portraitHeight;
        private double _portraitWidth;
        /// <summary>
        /// Each image has a paired path field. While the image field is null and the path is not,
        /// the getter loads the image from the path. Once an image is loaded or assigned, the path
        /// is no longer consulted.
        /// </summary>
        private ImageSource _landscapePanelImage;
        private string _landscapePanelImagePath;
        private ImageSource _portraitPanelImage;
        private string _portraitPanelImagePath;
        private ImageSource _landscapeOverlayImage1;
        private string _landscapeOverlayImagePath1;
        private ImageSource _portraitOverlayImage1;
        private string _portraitOverlayImagePath1;
        private ImageSource _landscapeOverlayBgImage1;
        private string _landscapeOverlayBgImagePath1;
        private ImageSource _portraitOverlayBgImage1;
        private string _portraitOverlayBgImagePath1;
        private ImageSource _landscapeOverlayImage2;
        private string _landscapeOverlayImagePath2;
        private ImageSource _portraitOverlayImage2;
        private string _portraitOverlayImagePath2;
        private ImageSource _landscapeOverlayBgImage2;
        private string _landscapeOverlayBgImagePath2;
        private ImageSource _portraitOverlayBgImage2;
        private string _portraitOverlayBgImagePath2;
        /// <summary>
        /// _url is not set by the constructor and stays empty until the Url setter is used.
        /// </summary>
        private string _url = string.Empty;

        /// <summary>
        /// Callers must match the parameter order. Each overlay pair lists the background image
        /// before the foreground image. The sizes come as landscape width, landscape height,
        /// portrait height, portrait width, so portrait height precedes portrait width. Only the
        /// paths are stored; no BitmapImage is created until a getter is read.
        /// </summary>
        public ExpansionPanel(string id, string title, string content, string content2,
                                string landscapePanelImage, string portraitPanelImage,
                                string landscapeOverlayBgImage1, string portraitOverlayBgImage1,
                                string landscapeOverlayImage1, string portraitOverlayImage1,
                                string landscapeOverlayBgImage2, string portraitOverlayBgImage2,
                                string landscapeOverlayImage2, string portraitOverlayImage2,
                                double landscapeWidth, double landscapeHeight, double portraitHeight, double portraitWidth)
        {
            this._id = id;
            this._title = title;
            this._content = content;
            this._content2 = content2;
            this._landscapePanelImagePath = landscapePanelImage;
            this._portraitPanelImagePath = portraitPanelImage;
            // The assignments are grouped differently from the parameter list, but each path still
            // lands in the field with the matching name.
            this._landscapeOverlayImagePath1 = landscapeOverlayImage1;
            this._portraitOverlayBgImagePath1 = portraitOverlayBgImage1;
            this._landscapeOverlayBgImagePath1 = landscapeOverlayBgImage1;
            this._portraitOverlayImagePath1 = portraitOverlayImage1;
            this._landscapeOverlayImagePath2 = landscapeOverlayImage2;
            this._portraitOverlayBgImagePath2 = portraitOverlayBgImage2;
            this._landscapeOverlayBgImagePath2 = landscapeOverlayBgImage2;
            this._portraitOverlayImagePath2 = portraitOverlayImage2;
            this._landscapeWidth = landscapeWidth;
            this._landscapeHeight = landscapeHeight;
            this._portraitHeight = portraitHeight;
            this._portraitWidth = portraitWidth;
        }

        /// <summary>
        /// LandscapeWidth through PortraitWidth are plain field accessors; unlike the image
        /// properties, their setters do not call SetProperty.
        /// </summary>
        public double LandscapeWidth
        {
            get
            {
                return this._landscapeWidth;
            }
            set
            {
                this._landscapeWidth = value;
            }
        }

        public double LandscapeHeight
        {
            get
            {
                return this._landscapeHeight;
            }
            set
            {
                this._landscapeHeight = value;
            }
        }

        public double PortraitHeight
        {
            get
            {
                return this._portraitHeight;
            }
            set
            {
                this._portraitHeight = value;
            }
        }

        public double PortraitWidth
        {
            get
            {
                return this._portraitWidth;
            }
            set
            {
                this._portraitWidth = value;
            }
        }

        /// <summary>
        /// The Id, Title, Content and Content2 setters accept null and write the field directly
        /// without calling SetProperty.
        /// </summary>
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

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
            }
        }

        public string Content2
        {
            get
            {
                return _content2;
            }
            set
            {
                _content2 = value;
            }
        }

        public ImageSource LandscapePanelImage
        {
            get
            {
                if (this._landscapePanelImage == null && this._landscapePanelImagePath != null)
                {
                    // The cached image is written straight to the field, not through SetProperty.
                    this._landscapePanelImage = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._landscapePanelImagePath));
                }
                return this._landscapePanelImage;
            }

            // Clearing the path first means that an image assigned here, including null, is what
            // the getter returns afterwards. Without this, assigning null would let the next read
            // rebuild the image from the old path.
            set
            {
                _landscapePanelImagePath = null;
                SetProperty(ref this._landscapePanelImage, value);
            }

        }

        /// <summary>
        /// Uses the same lazy load, cache and path-clearing scheme as LandscapePanelImage, with the
        /// portrait path.
        /// </summary>
        public ImageSource PortraitPanelImage
        {
            get
            {
                if (this._portraitPanelImage == null && this._portraitPanelImagePath != null)
                {
                    this._portraitPanelImage = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._portraitPanelImagePath));
                }
                return this._portraitPanelImage;
            }

            set
            {
                _portraitPanelImagePath = null;
                SetProperty(ref this._portraitPanelImage, value);
            }

        }

        /// <summary>
        /// The overlay and background images for slots 1 and 2 repeat that scheme, each with its
        /// own path and cache field, so loading or replacing one never touches another.
        /// </summary>
        public ImageSource LandscapeOverlayImage1
        {
            get
            {
                if (this._landscapeOverlayImage1 == null && this._landscapeOverlayImagePath1 != null)
                {
                    this._landscapeOverlayImage1 = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._landscapeOverlayImagePath1));
                }
                return this._landscapeOverlayImage1;
            }

            set
            {
                _landscapeOverlayImagePath1 = null;
                SetProperty(ref this._landscapeOverlayImage1, value);
            }
        }

        /// <summary>
        /// The portrait overlay for slot 1 loads only when it is read, regardless of whether the
        /// landscape one has been read.
        /// </summary>
        public ImageSource PortraitOverlayImage1
        {
            get
            {
                if (this._portraitOverlayImage1 == null && this._portraitOverlayImagePath1 != null)
                {
                    this._portraitOverlayImage1 = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._portraitOverlayImagePath1));
                }
                return this._portraitOverlayImage1;
            }

            set
            {
                _portraitOverlayImagePath1 = null;
                SetProperty(ref this._portraitOverlayImage1, value);
            }
        }

        public ImageSource LandscapeOverlayBgImage1
        {
            get
            {
                if (this._landscapeOverlayBgImage1 == null && this._landscapeOverlayBgImagePath1 != null)
                {
                    this._landscapeOverlayBgImage1 = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._landscapeOverlayBgImagePath1));
                }
                return this._landscapeOverlayBgImage1;
            }

            set
            {
                _landscapeOverlayBgImagePath1 = null;
                SetProperty(ref this._landscapeOverlayBgImage1, value);
            }
        }

        public ImageSource PortraitOverlayBgImage1
        {
            get
            {
                if (this._portraitOverlayBgImage1 == null && this._portraitOverlayBgImagePath1 != null)
                {
                    this._portraitOverlayBgImage1 = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._portraitOverlayBgImagePath1));
                }
                return this._portraitOverlayBgImage1;
            }

            set
            {
                _portraitOverlayBgImagePath1 = null;
                SetProperty(ref this._portraitOverlayBgImage1, value);
            }
        }

        /// <summary>
        /// Slot 2 mirrors slot 1 field for field, including clearing the path on assignment.
        /// </summary>
        public ImageSource LandscapeOverlayImage2
        {
            get
            {
                if (this._landscapeOverlayImage2 == null && this._landscapeOverlayImagePath2 != null)
                {
                    this._landscapeOverlayImage2 = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._landscapeOverlayImagePath2));
                }
                return this._landscapeOverlayImage2;
            }

            set
            {
                _landscapeOverlayImagePath2 = null;
                SetProperty(ref this._landscapeOverlayImage2, value);
            }
        }

        public ImageSource PortraitOverlayImage2
        {
            get
            {
                if (this._portraitOverlayImage2 == null && this._portraitOverlayImagePath2 != null)
                {
                    this._portraitOverlayImage2 = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._portraitOverlayImagePath2));
                }
                return this._portraitOverlayImage2;
            }

            set
            {
                _portraitOverlayImagePath2 = null;
                SetProperty(ref this._portraitOverlayImage2, value);
            }
        }

        public ImageSource LandscapeOverlayBgImage2
        {
            get
            {
                if (this._landscapeOverlayBgImage2 == null && this._landscapeOverlayBgImagePath2 != null)
                {
                    this._landscapeOverlayBgImage2 = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._landscapeOverlayBgImagePath2));
                }
                return this._landscapeOverlayBgImage2;
            }

            set
            {
                _landscapeOverlayBgImagePath2 = null;
                SetProperty(ref this._landscapeOverlayBgImage2, value);
            }
        }

        public ImageSource PortraitOverlayBgImage2
        {
            get
            {
                if (this._portraitOverlayBgImage2 == null && this._portraitOverlayBgImagePath2 != null)
                {
                    this._portraitOverlayBgImage2 = new BitmapImage(new System.Uri(new System.Uri("ms-appx:///"), this._portraitOverlayBgImagePath2));
                }
                return this._portraitOverlayBgImage2;
            }

            set
            {
                _portraitOverlayBgImagePath2 = null;
                SetProperty(ref this._portraitOverlayBgImage2, value);
            }
        }

        /// <summary>
        /// Url is a plain string with no link to the images or the content; only its setter changes
        /// it.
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
    }
}
