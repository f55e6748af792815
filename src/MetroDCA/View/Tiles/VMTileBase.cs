using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.Common.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// Base of every tile: keeps the view model services and the panel the tile builds into, and
    /// notifies its bound template of property changes.
    /// </summary>
    public abstract class VMTileBase : ITile, INotifyPropertyChanged
    {
        protected IViewModelServices _viewModelServices;

        /// <summary>
        /// The panel the tile adds its template to; set by BuildPresentation.
        /// </summary>
        protected Panel _panel;

        private bool _isEnabled = true;
        private bool _isHidden;

        protected VMTileBase(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public virtual bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                if (_isHidden != value)
                {
                    _isHidden = value;
                    // The tile's template is the panel's child bound to this tile.
                    if (_panel != null)
                    {
                        foreach (UIElement child in _panel.Children)
                        {
                            if (child is FrameworkElement && ((FrameworkElement)child).DataContext == this)
                            {
                                child.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                            }
                        }
                    }
                    OnPropertyChanged("IsHidden");
                }
            }
        }

        public virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Builds the tile's template into the panel.
        /// </summary>
        public abstract void BuildPresentation(Panel panel);

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
