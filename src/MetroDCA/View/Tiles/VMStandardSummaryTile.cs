/*
 * Builds a summary tile that shows a label, up to five text lines and an image for a group of
 * printer features, and keeps them current as feature values change. CreateSummaryContents places
 * a template control in the base class's button panel with this tile as its DataContext, so the
 * template reads Label, Line1 to Line5, SelectedImage and the overlay properties.
 * InitializeSummary then fills those properties from _data.SummaryData and hides unused rows; it
 * uses _standardSummaryMoleculeControl, so CreateSummaryContents must have run first. Each created
 * line subscribes Feature_PropertyChanged to its feature binding, and image request notifications
 * arrive through ProcessImageRequestValueChanged; both paths recompute text or image from the
 * bindings' current values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Interfaces;
using Obrefen.Printers.Extensions.Common.Model.Utility;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// This class represents an tile presentation for the Standard Summary screen.
    /// This tile is associated with the summary data for Standard Summary
    /// This class is a collection of item models and provides attributes (like title, icon image)
    /// and methods for composing the Standard Summary screen.
    /// </summary>
    public class VMStandardSummaryTile : VMSummaryTileBase, ISummaryTile, ITile, IImageRequestListener
    {


        /// <summary>
        /// Backing fields for the bound properties below; they are protected so subclasses can read
        /// them, but writes should go through the setters so the template is notified.
        /// </summary>
        protected string _label;
        protected BitmapImage _selectedImage;
        protected BitmapImage _selectedImageOverlay;
        protected SummaryLineItem _line1;
        protected SummaryLineItem _line2;
        protected SummaryLineItem _line3;
        protected SummaryLineItem _line4;
        protected SummaryLineItem _line5;
        /// <summary>
        /// Starts as Collapsed so no overlay shows until SetSummaryImageOverlay receives an image.
        /// </summary>
        protected Visibility _imageOverlayVisibility = Visibility.Collapsed;

        /// <summary>
        /// The template instance created in CreateSummaryContents; InitializeSummary and
        /// SetSummaryState change its row visibility and visual state directly.
        /// </summary>
        protected VMStandardSummaryTemplate _standardSummaryMoleculeControl;

        public VMStandardSummaryTile(SummaryMoleculeData data, Dictionary<DataModelIdsClr.FeatureEnum, DataBindingBase> dataBindings, IViewModelServices viewModelServices, VMPresentationProvider presentationProvider)
            : base(data, dataBindings, viewModelServices, presentationProvider)
        {
        }

        #region Properties

        public string Label
        {
            get { return _label; }
            protected set
            {
                // Every setter in this region follows the same pattern: PropertyChanged is raised
                // only when the value really changes, which avoids needless rebinding in the
                // template. For the image and line properties the comparison is by reference, so
                // assigning a new object with equal content still raises the event.
                if (_label != value)
                {
                    _label = value;
                    OnPropertyChanged("Label");
                }
            }
        }

        public BitmapImage SelectedImage
        {
            get { return _selectedImage; }
            protected set
            {
                if (_selectedImage != value)
                {
                    _selectedImage = value;
                    OnPropertyChanged("SelectedImage");
                }
            }
        }

        public BitmapImage SelectedImageOverlay
        {
            get { return _selectedImageOverlay; }
            protected set
            {
                if (_selectedImageOverlay != value)
                {
                    _selectedImageOverlay = value;
                    OnPropertyChanged("SelectedImageOverlay");
                }
            }
        }

        public Visibility ImageOverlayVisibility
        {
            get { return _imageOverlayVisibility; }
            protected set
            {
                if (_imageOverlayVisibility != value)
                {
                    _imageOverlayVisibility = value;
                    OnPropertyChanged("ImageOverlayVisibility");
                }
            }
        }

        public SummaryLineItem Line1
        {
            get { return _line1; }
            protected set
            {
                if (_line1 != value)
                {
                    _line1 = value;
                    OnPropertyChanged("Line1");
                }
            }
        }

        public SummaryLineItem Line2
        {
            get { return _line2; }
            protected set
            {
                if (_line2 != value)
                {
                    _line2 = value;
                    OnPropertyChanged("Line2");
                }
            }
        }

        public SummaryLineItem Line3
        {
            get { return _line3; }
            protected set
            {
                if (_line3 != value)
                {
                    _line3 = value;
                    OnPropertyChanged("Line3");
                }
            }
        }

        public SummaryLineItem Line4
        {
            get { return _line4; }
            protected set
            {
                if (_line4 != value)
                {
                    _line4 = value;
                    OnPropertyChanged("Line4");
                }
            }
        }

        public SummaryLineItem Line5
        {
            get { return _line5; }
            protected set
            {
                if (_line5 != value)
                {
                    _line5 = value;
                    OnPropertyChanged("Line5");
                }
            }
        }

        #endregion

        protected override void CreateSummaryContents()
        {
            // The template binds to this tile, so setting DataContext to this connects its rows
            // and image to the properties above.
            _standardSummaryMoleculeControl = new VMStandardSummaryTemplate();
            _standardSummaryMoleculeControl.DataContext = this;
            _summaryMoleculeControl.TemplateButtonContentsPanel.Children.Add(_standardSummaryMoleculeControl);
        }

        protected override void InitializeSummary()
        {
            // The label's display string is refreshed before it is read, so Label receives the
            // current text and not an earlier value.
            _viewModelServices.GetStringRequestManager().UpdateDisplayString(_data.SummaryData.Label);
            Label = _data.SummaryData.Label.DisplayString;

            // lineIndex counts only the lines that were actually created. When
            // CreateSummaryLineItem fails, the index is decremented so the next item reuses it.
            // Example: items A (no binding), B and C give B as Line1 and C as Line2, and lineIndex
            // ends at 2.
            int lineIndex = 0;
            foreach (SummaryItemData summaryItemData in _data.SummaryData.SummaryItems)
            {
                ++lineIndex;

                if (CreateSummaryLineItem(lineIndex, summaryItemData) == false)
                {
                    --lineIndex;
                    continue;
                }
            }

            // Hide unused summary line items
            switch (lineIndex)
            {
                // Rows beyond the last created line are collapsed. When lineIndex is 0, or above
                // 5, no case matches and all five rows keep their template visibility.
                case 1:
                    _standardSummaryMoleculeControl.Line2Text.Visibility = Visibility.Collapsed;
                    _standardSummaryMoleculeControl.Line3Text.Visibility = Visibility.Collapsed;
                    _standardSummaryMoleculeControl.Line4Text.Visibility = Visibility.Collapsed;
                    _standardSummaryMoleculeControl.Line5Text.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    _standardSummaryMoleculeControl.Line3Text.Visibility = Visibility.Collapsed;
                    _standardSummaryMoleculeControl.Line4Text.Visibility = Visibility.Collapsed;
                    _standardSummaryMoleculeControl.Line5Text.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    _standardSummaryMoleculeControl.Line4Text.Visibility = Visibility.Collapsed;
                    _standardSummaryMoleculeControl.Line5Text.Visibility = Visibility.Collapsed;
                    break;
                case 4:
                    _standardSummaryMoleculeControl.Line5Text.Visibility = Visibility.Collapsed;
                    break;
                case 5:
                    break;
            }

            //Default image
            if (_data.SummaryData.Image != null)
            {
                // NONE shows the fixed source image. OPTION_BASED and PAPER derive the image from
                // Line1's current value. Any other request asks the image request manager for a
                // filename; a null result leaves SelectedImage unchanged.
                switch (_data.SummaryData.Image.Request)
                {
                    case ImageRequest.NONE:
                        SelectedImage = ImageData.GetBitmapImage(_data.SummaryData.Image.Source);
                        break;
                    case ImageRequest.OPTION_BASED:
                        UpdateSummaryImageBasedOnCurrentValues();
                        break;
                    case ImageRequest.PAPER:
                        UpdateSummaryImageBasedOnCurrentValues();
                        break;
                    default:
                        string resource = _viewModelServices.GetImageRequestManager().GetImageFilename(_data.SummaryData.Image);
                        if (resource != null)
                        {
                            SelectedImage = ImageData.GetBitmapImage(resource);
                        }
                        break;
                }
            }
        }

        protected override void SetSummaryState(string state)
        {
            // The state string reaches only the base class. The template is always moved to
            // Disabled and then to Normal without transitions, so it ends in Normal.
            base.SetSummaryState(state);

            VisualStateManager.GoToState(_standardSummaryMoleculeControl, "Disabled", false);
            VisualStateManager.GoToState(_standardSummaryMoleculeControl, "Normal", false);
        }

        /// <summary>
        /// This method sets the summary image based on the value of the molecule data binding.
        /// </summary>
        protected virtual void UpdateSummaryImageBasedOnCurrentValues()
        {
            // The image follows the feature shown on Line1, so this depends on Line1 having been
            // set by CreateSummaryLineItem.
            DataBindingBase binding = GetBindingForFeature(Line1.Data.Feature.GetLeafFeatureEnum());
            // When there is no binding, or the binding is not an option binding, the method
            // returns without change and the previous image stays.
            if (binding == null)
            {
                return;
            }
            OptionFeatureDataBinding optionBinding = binding as OptionFeatureDataBinding;
            if (optionBinding == null)
            {
                return;
            }

            // Look for image corresponding to molecule option value
            ImageData optionImage = FindOptionImage(optionBinding.CurrentValue, _data.Options);
            if (optionImage == null && _data.SummaryData.SummaryItems.Count > 0)
            {
                SummaryItemWithOptionsData summaryItemData = _data.SummaryData.SummaryItems[0] as SummaryItemWithOptionsData;
                if (summaryItemData != null)
                {
                    optionImage = summaryItemData.DyamicValueImage;
                }
            }

            SetSummaryImage(optionImage, optionBinding.CurrentValue);
        }

        /// <summary>
        /// This method is used to set the summary image.
        /// </summary>
        /// <param name="optionImage">Image option information.</param>
        /// <param name="value">Image requestable value</param>
        protected void SetSummaryImage(ImageData optionImage, ValueEnum? value = null)
        {
            // Look for the appropriate image file
            if (optionImage != null)
            {
                // With no value, the image's own Source is used. With a value, the manager picks
                // the file that matches that value.
                string resource = optionImage.Source;
                if (value != null)
                {
                    resource = _viewModelServices.GetImageRequestManager().GetImageFilename(optionImage, (ValueEnum)value);
                }
                SelectedImage = ImageData.GetBitmapImage(resource);

                // This method runs again on each feature change, so _imageRequestsListenedFor
                // makes sure the tile registers only once per request kind. NONE is never
                // registered because it has no changing source. A null optionImage leaves both the
                // image and the registrations unchanged.
                if (optionImage.Request != ImageRequest.NONE && !_imageRequestsListenedFor.Contains(optionImage.Request))
                {
                    _viewModelServices.GetImageRequestManager().RegisterImageRequestListener(optionImage.Request, this);
                    _imageRequestsListenedFor.Add(optionImage.Request);
                }
            }
        }

        protected void SetSummaryImageOverlay(ImageData optionImage)
        {
            // Look for the appropriate image file
            if (optionImage != null)
            {
                // Showing an overlay sets both the bitmap and Visible; passing null clears the
                // bitmap and collapses it, so no stale overlay stays visible.
                SelectedImageOverlay = ImageData.GetBitmapImage(optionImage.Source);
                ImageOverlayVisibility = Visibility.Visible;
            }
            else
            {
                SelectedImageOverlay = null;
                ImageOverlayVisibility = Visibility.Collapsed;
            }
        }

        protected virtual bool CreateSummaryLineItem(int index, SummaryItemData data)
        {
            // Returns false only when the feature has no binding, so InitializeSummary can reuse
            // the index. The handler is attached before the text is filled, and it is attached
            // even when index is above 5; in that case the line is not stored in any slot, yet the
            // method still returns true.
            DataModelIdsClr.FeatureEnum feature = data.Feature.GetLeafFeatureEnum();
            DataBindingBase dataBinding = GetBindingForFeature(feature);
            if (dataBinding == null)
            {
                return false;
            }
            dataBinding.PropertyChanged += Feature_PropertyChanged;

            // The new item gets its initial text before it is assigned to a LineN property, so the
            // template never shows it empty.
            SummaryLineItem summaryLineItem = new SummaryLineItem(data);
                                                      
            UpdateSummaryLineItemText(summaryLineItem);
  
            switch (index)
            {
                case 1:
                    Line1 = summaryLineItem;
                    break;
                case 2:
                    Line2 = summaryLineItem;
                    break;
                case 3:
                    Line3 = summaryLineItem;
                    break;
                case 4:
                    Line4 = summaryLineItem;
                    break;
                case 5:
                    Line5 = summaryLineItem;
                    break;
            }

            return true;
        }

        protected virtual void UpdateSummaryLineItemText(SummaryLineItem summaryLineItem)
        {
            DataModelIdsClr.FeatureEnum feature = summaryLineItem.Data.Feature.GetLeafFeatureEnum();
            DataBindingBase dataBinding = GetBindingForFeature(feature);
            if (dataBinding == null)
            {
                return;
            }
            // Only option (OBJECT_NAME) and integer syntaxes set text; for any other syntax
            // DisplayString is left as SummaryLineItem created it.
            FeatureSyntax syntax = dataBinding.GetFeatureSyntax();
            switch (syntax)
            {
                case FeatureSyntax.OBJECT_NAME:
                    OptionFeatureDataBinding optionBinding = dataBinding as OptionFeatureDataBinding;
                    ValueEnum currentValue = optionBinding.CurrentValue;
                    summaryLineItem.DisplayString = GetSummaryDisplayStringFromSummaryLineItemData(summaryLineItem, currentValue, optionBinding);
                    if (summaryLineItem.DisplayString == null)
                    {
                        Logger.CreateInstance().LogMessage("Display string not set for "+feature+". Check UI data for missing values, and if not already doing so, use SummaryItemWithOptionsData to find the display string.");
                    }
                    // For controlled-vocabulary features with missing display data, we don't want to show a blank string
                    if (summaryLineItem.DisplayString == null)
                    {
                        // When no option or binding supplies a display string, the value enum's
                        // name is shown instead. This keeps the row from being blank, and a log
                        // message names the feature.
                        summaryLineItem.DisplayString = currentValue.ToString();
                    }
                    break;
                case FeatureSyntax.INTEGER:
                    IntegerFeatureDataBinding intBinding = dataBinding as IntegerFeatureDataBinding;
						int currentIntValue = intBinding.CurrentValue;
                    summaryLineItem.DisplayString = currentIntValue.ToString();
                    break;
            }
        }

        //Sets the summary display string for Standard Summary Item Data with Options
        protected virtual string GetSummaryDisplayStringFromSummaryLineItemData(SummaryLineItem summaryLineItem, ValueEnum currentValue, OptionFeatureDataBinding dataBinding)
        {
            // Only summary items that carry their own options can override the text. The first
            // option whose ValueEnum equals the current value has its display string refreshed in
            // the SUMMARY context, and that string is returned. Otherwise the binding's own
            // display string for the value is used, which may be null.
            SummaryItemWithOptionsData summaryItemData = summaryLineItem.Data as SummaryItemWithOptionsData;
            if (summaryItemData != null)
            {
                foreach (OptionData optionData in summaryItemData.Options)
                {
                    if (optionData.ValueEnum == currentValue)
                    {
                        _viewModelServices.GetStringRequestManager().UpdateDisplayString(optionData.DisplayData, summaryLineItem.Data.Feature, optionData.ValueEnum, DisplayContext.SUMMARY);
                        return optionData.DisplayData.DisplayString;
                    }
                }
            }
            return dataBinding.GetDisplayString(currentValue);
        }




        protected void SetSummaryLineVisibility(DataModelIdsClr.FeatureEnum eFeature, bool isVisible)
        {
            // Only the first line whose leaf feature matches is changed; an unknown feature does
            // nothing.
            SummaryLineItem lineItem = GetSummaryLineByFeatureEnum(eFeature);
            if (lineItem != null)
            {
                lineItem.ItemVisibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        protected virtual void Feature_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is the binding that CreateSummaryLineItem subscribed to, so its
            // FeatureEnum identifies the line to update.
            DataBindingBase dataBinding = sender as DataBindingBase;
            DataModelIdsClr.FeatureEnum feature = dataBinding.FeatureEnum;

            FeatureSyntax syntax = dataBinding.GetFeatureSyntax();
            switch (syntax)
            {
                case FeatureSyntax.OBJECT_NAME:
                    // Text is rebuilt only when CurrentValue changes, but the image is recomputed
                    // for any property change on an option binding. Its display string comes from
                    // GetSummaryDisplayStringForFeature, without the enum name fallback used in
                    // UpdateSummaryLineItemText.
                    if (e.PropertyName == "CurrentValue")
                    {
                        SummaryLineItem summaryLineItem = GetSummaryLineByFeatureEnum(feature);
                        if (summaryLineItem != null)
                        {
                            summaryLineItem.DisplayString = GetSummaryDisplayStringForFeature(feature, summaryLineItem);
                        }
                    }
                    UpdateSummaryImageBasedOnCurrentValues();
                    break;
                case FeatureSyntax.INTEGER:
                    // Integer features update only their text; they never trigger an image update.
                    IntegerFeatureDataBinding intBinding = sender as IntegerFeatureDataBinding;
                    if (e.PropertyName == "CurrentValue")
                    {
                        SummaryLineItem summaryLineItem = GetSummaryLineByFeatureEnum(feature);
                        if (summaryLineItem != null)
                        {
							    int intCurValue = intBinding.CurrentValue;
                            summaryLineItem.DisplayString = intCurValue.ToString();
                        }
                    }
                    break;
            }
            // Subclasses receive every property change here, whatever the syntax and property
            // name, after the built-in text and image handling.
            OnFeaturePropertyChanged(feature, e.PropertyName);
        }

        /// <summary>
        /// This method is used to set the summary display string for a feature.
        /// </summary>
        /// <param name="eFeature">Feature enum.</param>
        /// <param name="lineItem">Summary line item to be updated (used to access the display and value strings).</param>
        protected string GetSummaryDisplayStringForFeature(DataModelIdsClr.FeatureEnum eFeature, SummaryLineItem lineItem)
        {
            // Returns an empty string when the feature has no binding; otherwise it uses the same
            // option lookup as when the line was created.
            DataBindingBase dataBinding = GetBindingForFeature(eFeature);
            if (dataBinding == null)
            {
                return "";
            }
            OptionFeatureDataBinding optionBinding = dataBinding as OptionFeatureDataBinding;
            ValueEnum currentValue = optionBinding.CurrentValue;
            return GetSummaryDisplayStringFromSummaryLineItemData(lineItem, currentValue, optionBinding);
        }

        /// <summary>
        /// An empty hook; subclasses override it to react to feature changes, for example by
        /// calling SetSummaryLineVisibility or SetSummaryImageOverlay.
        /// </summary>
        protected virtual void OnFeaturePropertyChanged(DataModelIdsClr.FeatureEnum eFeature, string property)
        {
        }

        protected SummaryLineItem GetSummaryLineByFeatureEnum(DataModelIdsClr.FeatureEnum eFeature)
        {
            // Lines are checked from Line1 to Line5, and the first match wins. If two lines share
            // a leaf feature, only the earlier one is returned and updated.
            if (Line1 != null && Line1.Data.Feature.GetLeafFeatureEnum() == eFeature)
            {
                return Line1;
            }
            if (Line2 != null && Line2.Data.Feature.GetLeafFeatureEnum() == eFeature)
            {
                return Line2;
            }
            if (Line3 != null && Line3.Data.Feature.GetLeafFeatureEnum() == eFeature)
            {
                return Line3;
            }
            if (Line4 != null && Line4.Data.Feature.GetLeafFeatureEnum() == eFeature)
            {
                return Line4;
            }
            if (Line5 != null && Line5.Data.Feature.GetLeafFeatureEnum() == eFeature)
            {
                return Line5;
            }

            return null;
        }

        public override void BuildPresentation(Panel panel)
        {
            // The panel is stored before BuildUI runs, so the base class's UI building can use it.
            _panel = panel;
            BuildUI();
        }

        public void ProcessImageRequestValueChanged(ImageRequest request)
        {
            // Called by the image request manager for the request kinds registered in
            // SetSummaryImage. Which request changed is not used; the image is always recomputed
            // from Line1's current value.
            UpdateSummaryImageBasedOnCurrentValues();
        }

    }
}
