namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    using System;
    using global::Obrefen.Printers.Extensions.Common.Data;
    using global::Obrefen.Printers.Extensions.Common.Interfaces;
    using global::Obrefen.Printers.Extensions.Common.Molecules;
    using global::Obrefen.Printers.Extensions.Common.Utility;
    using Templates;
    using ViewModel.Data;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Media.Imaging;
    using ObbeNo;
    using ObbeNo.DataModelIdsClr;

    /// <summary>
    /// Drop-down tile for one feature. The list is bound to SupportedOptions, and SelectedItemImage
    /// shows the image of the chosen value.
    /// </summary>
    internal class VMComboBoxTile : VMOptionTileBase
    {
        #region Members & Event Handling
        private string _label = null;
        private BitmapImage _selectedItemImage = null;
        private SubCategoryData _parentSubCategoryData = null;
        private ComboBox _comboBox = null;
        #endregion

        #region Constructors & Destructors
        public VMComboBoxTile(OptionMoleculeData data, OptionFeatureDataBinding dataBinding, IViewModelServices viewModelServices) : base(data, dataBinding, viewModelServices)
        {
        }
        #endregion

        #region Properties
        public string Label
        {
            get { return _label; }
        }
	
		public BitmapImage SelectedItemImage
        {
            get { return _selectedItemImage; }
            protected set
            {
                _selectedItemImage = value;
                OnPropertyChanged("SelectedItemImage");
            }
        }

        public SubCategoryData ParentSubCategoryData
        {
            get { return _parentSubCategoryData; }
            set
            {
                _parentSubCategoryData = value;
                OnPropertyChanged("ParentSubCategoryData");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The label's display string is refreshed before it is read. Only SIMPLE and BOXED styles
        /// build a control. Any other style returns early and leaves _comboBox null, so the later
        /// selection and template updates do nothing.
        /// </summary>
        public override void BuildUI()
        {
            _viewModelServices.GetStringRequestManager().UpdateDisplayString(_moleculeData.Label);
            _label = _moleculeData.Label.DisplayString;

            if (_moleculeData.Style == OptionMoleculeData.StyleType.SIMPLE)
            {
                var template = new VMComboTemplate();
                template.DataContext = this;
                _comboBox = template.TemplateComboBox;
                // The handler is attached before UpdateControlSelectedItem runs, so the first
                // selection set there also goes through comboBox_SelectionChanged.
                _comboBox.SelectionChanged += comboBox_SelectionChanged;
                _panel.Children.Add(template);

            }
            else if (_moleculeData.Style == OptionMoleculeData.StyleType.BOXED)
            {
                var template = new VMBoxedComboTemplate();
                template.DataContext = this;
                _comboBox = template.TemplateComboBox;
                _comboBox.SelectionChanged += comboBox_SelectionChanged;
                _panel.Children.Add(template);

            }
            else
            {
                return;
            }

            // If the current value is not in SupportedOptions, nothing is selected and no image is
            // set.
            UpdateControlSelectedItem();
            
            if (_currentSelectedItem != null)
            {
                UpdateSelectedItemImage(_currentSelectedItem.Data);
            }
        }

        protected override void OnValueStatesChanged()
        {
            UpdateValueStates();

            // NOTE: there should be a better way to do this but for some reason the
            // ItemsTemplate doesn't refresh and the Title instead displays the ProgramSelected text...
            if (_comboBox != null)
            {
                var dataTemplate = _comboBox.ItemTemplate;
                _comboBox.ItemTemplate = null;
                // Reassigning the same instance would not count as a change. Clearing the template
                // first makes the assignment a real change.
                _comboBox.ItemTemplate = dataTemplate;
            }
        }

        protected override void UpdateControlSelectedItem()
        {
            if (_comboBox != null)
            {
                try
                {
                    _currentSelectedItem = GetCurrentValueAsItemInCollection();
                    // Assigning only on a difference keeps a CurrentValue notification caused by
                    // this tile's own write from re-selecting. A null result clears the selection.
                    if (_comboBox.SelectedItem != _currentSelectedItem)
                    {
                        _comboBox.SelectedItem = _currentSelectedItem;
                    }
                }
                catch { /* Code was generating to many exceptions around dead objects if the combobox died. Added try catch to catch exception*/}
            }
        }

        private void comboBox_SelectionChanged(object sender, Windows.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // This is null when the selection is cleared. In that case the setting, the image
                // and the action stay as they were.
                var selectedOption = (OptionItem)comboBox.SelectedItem;
                if (selectedOption != null)
                {
                    if (_currentSelectedItem != null)
                    {
                        _currentSelectedItem.IsSelected = false;
                    }

                    // This is assigned before SetCurrentValue, so any CurrentValue notification it
                    // raises finds the combo box already on this item.
                    _currentSelectedItem = selectedOption;
                    _viewModelServices.SetFeatureChangedByUser(_dataBinding.FeatureEnum); //Set this property so Settings will know user caused a feature change. 
                    // This write must stay between setting and clearing the flag. Only this write
                    // is marked as caused by the user.
                    _dataBinding.SetCurrentValue(selectedOption.Data.ValueEnum);
                    _viewModelServices.ClearFeatureChangedByUser(_dataBinding.FeatureEnum);// We changed this so we need to clear this value so Settings won't commit this as a user value change.
                    UpdateSelectedItemImage(selectedOption.Data);
                    if (selectedOption.Data.Action != null)
                    {
                        HandleOptionAction(selectedOption.Data.Action);
                    }
                    // IsSelected is set after the action has run.
                    selectedOption.IsSelected = true;
                }
            }
        }
        
        private void UpdateSelectedItemImage(OptionData selectedItemData)
        {
            // An option without an image leaves the previous image showing.
            if (selectedItemData != null && selectedItemData.Image != null)
            {
                SelectedItemImage = ImageData.GetBitmapImage(selectedItemData.Image.Source, false);
            }
        }
        #endregion
    }
}
