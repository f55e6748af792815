/*
 * Holds one sub-category's parsed definition, such as its header, image, type, required features
 * and extension id, along with its tiles and layout state for binding. The three height setters
 * and the extension-visibility setter raise PropertyChanged, so a bound view can resize or show
 * the extension area.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data {
using System.Collections.Generic;
using System.ComponentModel;

using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Obrefen.Printers.Extensions.MetroDCA.View.Tiles;

/// <summary>
/// This class represents category's instance
/// </summary>
public class SubCategoryData: INotifyPropertyChanged {
    /// <summary>
    /// Defaults to true; IsEnabled raises no PropertyChanged, so a bound view does not see later
    /// changes to it.
    /// </summary>
    private bool _isEnabled = true; // using the default visible
    double _headerHeight;
    double _extensionHeight;
    double _resizeHeight;
    bool _isExtensionVisible;

    public string CategoryId {
        get; set;
    }

    public StringData Header {
        get; set;
    }

    public string ExtensionId {
        get; set;
    }

    public ImageData Image {
        get; set;
    }

    /// <summary>
    /// When built by SubCategoryMoleculeData, this is filled from the sub-category's feature
    /// elements and is empty, not null, if there are none.
    /// </summary>
    public List<FeatureIdentifierClr> NeedsToExistFeatures {
        get; set;
    }

    public VMSubCategoryTile SubCategoryTile {
        get; set;
    }

    public SubCategoryType Type {
        get; set;
    }

    public VMSummaryTileBase Summary {
        get; set;
    }

    public bool ShowHeader {
        get; set;
    }

    public bool IsEnabled {
        get {
            return (_isEnabled);
        }
        set {
            _isEnabled = value;
        }
    }

    public double HeaderHeight {
        get {
            return (_headerHeight);
        }
        set {
            _headerHeight = value;
            OnPropertyChanged("HeaderHeight");
        }
    }

    public double ExtensionHeight {
        get {
            return (_extensionHeight);
        }
        set {
            _extensionHeight = value;
            OnPropertyChanged("ExtensionHeight");
        }
    }

    public double ResizeHeight {
        get {
            return (_resizeHeight);
        }
        set {
            _resizeHeight = value;
            OnPropertyChanged("ResizeHeight");
        }
    }

    public bool IsExtensionVisible {
        get {
            return (_isExtensionVisible);
        }
        set {
            _isExtensionVisible = value;
            OnPropertyChanged("IsExtensionVisible");
        }
    }

    /// <summary>
    /// Created empty for each instance, so tiles can be added without a null check.
    /// </summary>
    public List<VMTileBase> allChildTiles = new List<VMTileBase>();

    public event PropertyChangedEventHandler PropertyChanged;
    protected virtual void OnPropertyChanged(string propertyName) {
        // Copying the delegate to a local first avoids a race where the last handler is removed
        // between the null check and the call.
        var handler = PropertyChanged;
        if (handler != null) {
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    } // OnPropertyChanged
}
}
