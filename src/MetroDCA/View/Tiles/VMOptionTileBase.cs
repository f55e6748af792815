namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    using global::Obrefen.Printers.Extensions.Common.Data;
    using global::Obrefen.Printers.Extensions.Common.Interfaces;
    using global::Obrefen.Printers.Extensions.Common.Molecules;
    using global::Obrefen.Printers.Extensions.Common.Utility;
    using global::Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using Utility;
    using Windows.UI.Xaml.Controls;
    using ObbeNo;
    using ObbeNo.DataModelIdsClr;

    /// <summary>
    /// Base for option tiles. It builds the option list from the molecule data and the printer
    /// binding, keeps each option's enabled state and the control lock in step with ValueStates,
    /// and listens for image changes.
    /// </summary>
    abstract class VMOptionTileBase : VMTileBase, IOptionTile, IImageRequestListener
    {
        #region Member Variables
        protected OptionMoleculeData _moleculeData = null;
        protected OptionFeatureDataBinding _dataBinding = null;
        protected OptionItem _currentSelectedItem = null;

        protected ObservableCollection<OptionItem> _supportedOptions = new ObservableCollection<OptionItem>();
        protected bool _onlyOneValueEnabledAndSelected = false;

        protected bool _isEnabled = true; // Tile enabled state
        protected bool _isControlEnabled = true; // Control enabled state
        #endregion

        #region Constructors and Destructors

        public VMOptionTileBase(OptionMoleculeData data, OptionFeatureDataBinding dataBinding, IViewModelServices viewModelServices)
            : base(viewModelServices)
        {
            _moleculeData = data;
            _dataBinding = dataBinding;

            // Subscribed before the options are built and before BuildUI. Notifications may
            // therefore arrive while the derived control does not exist yet.
            dataBinding.PropertyChanged += DataBinding_PropertyChanged;

            // NOTE: the viewmodel services should be initialized by the time this constructor runs
            //			or else nothing will work.
            InitializeOptions();
        }

        #endregion

        #region Public Properties

        public ObservableCollection<OptionItem> SupportedOptions
        {
            get
            {
                return _supportedOptions;
            }
            private set
            {
                _supportedOptions = value;
                OnPropertyChanged("SupportedOptions");
            }
        }

        public override bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Setting the same value returns without recalculating or notifying.
                if (_isEnabled != value)
                {
                    _isEnabled = value;

                    // Determine and update the IsControlEnabled property
                    CalculateIsControlEnabled();

                    // Determine if Available Validation Status changed due to IsEnabled change from False to True
                    OnValueStatesChanged();
                }
            }
        }

        public bool IsControlEnabled
        {
            get { return _isControlEnabled; }

            protected set
            {
                if (_isControlEnabled != value)
                {
                    _isControlEnabled = value;

                    OnPropertyChanged("IsControlEnabled");

                    // Raise the property change notification for the control IsEnabled
                    // since the above calculated value of IsControlEnabled influences the IsEnabled state visuals
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public FeatureEnum Feature
        {
            get { return _dataBinding.FeatureEnum; }
        }

        #endregion

        #region Public Interface

        // Implement this method in Derived classes
        public abstract void BuildUI();

        // Implement this method in derived classes
        protected abstract void UpdateControlSelectedItem();

        public virtual void DataBinding_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                UpdateControlSelectedItem();
            }
            else if (e.PropertyName == "ValueStates")
            {
                OnValueStatesChanged();
            }
        }

        public override bool IsValid()
        {
            return true;
        }
        #endregion

        #region Protected Interface

        /// <summary>
        /// Initialize the _supportedOptions set based on what options are supported/available in the molecule data
        /// and the options currently supported by the printer.
        /// </summary>
        private void InitializeOptions()
        {
            // Before this function is called the data bindings are updated.
            // Get the most up to date value here so we can go ahead and
            // select it in our collection.
            var selectedValue = _dataBinding.CurrentValue;

            // A working copy of the printer's supported values. Each matched molecule option is
            // removed from it. For example, the printer supports A, B and C and the molecule lists
            // A and B, so C is left as a value the molecule data does not describe.
            List<ValueEnum> valuesNotInMoleculeData = new List<ValueEnum>(_dataBinding.SupportedOptions);

            List<ImageRequest> imageRequests = new List<ImageRequest>();
            foreach (var option in _moleculeData.Options)
            {
                // check if this option is supported by the printer
                if (IsSupported(option))
                {
                    // request the labels and image files for this option
                    _viewModelServices.GetStringRequestManager().UpdateDisplayString(option.DisplayData, _dataBinding.GetFeatureIdentifierClr(), option.ValueEnum, DisplayContext.UNSPECIFIED);
                    if (option.Image != null && option.Image.Request != ImageRequest.NONE)
                    {
                        option.Image.Source = _viewModelServices.GetImageRequestManager().GetImageFilename(option.Image, option.ValueEnum);

                        // Each image request is registered only once, even when several options
                        // share it.
                        if (imageRequests.Contains(option.Image.Request) == false)
                        {
                            imageRequests.Add(option.Image.Request);
                        }
                    }

                    // add the option to the collection
                    if (option.IsForSummaryPurposesOnly == false)
                    {
                        // The item starts selected if it matches the current value, and enabled if
                        // the binding does not restrict it.
                        var optionItem = new OptionItem(option, option.ValueEnum == selectedValue, !_dataBinding.IsOptionRestricted(option.ValueEnum));
                        _supportedOptions.Add(optionItem);                        
                    }

                    // remove the option from the set of Values so we know we caught it and can ignore it. 
                    valuesNotInMoleculeData.Remove(option.ValueEnum);
                }
            }

            // Only add the dynamic values if they are allowed.
            if (_moleculeData.AllowDynamicValues)
            {
                // Leftover values get their label from the binding. Every one of them is given the
                // same DynamicValueImage instance.
                if (valuesNotInMoleculeData.Count > 0)
                {
                    foreach (var valueEnum in valuesNotInMoleculeData)
                    {
                        // Create a new option and add it to our supported options collection.
                        var option = new OptionData();

                        // Update the string for the optiondata.featureName                        
                        _viewModelServices.GetStringRequestManager().UpdateDisplayString(_moleculeData.FeatureName);
                        option.FeatureName = _moleculeData.FeatureName;
                        option.ValueEnum = valueEnum;

                        option.DisplayData = new StringData();
                        option.DisplayData.BaseString = _dataBinding.GetDisplayString(valueEnum);
                        option.DisplayData.Request = StringRequest.BASE_STRING;
                        _viewModelServices.GetStringRequestManager().UpdateDisplayString(option.DisplayData);

                        //Finally, add an image if Image is specified for this control
                        if (_moleculeData.DynamicValueImage != null)
                        {
                            option.Image = _moleculeData.DynamicValueImage;
                        }

                        var optionItem = new OptionItem(option, valueEnum == selectedValue, !_dataBinding.IsOptionRestricted(valueEnum));
                        _supportedOptions.Add(optionItem);
                    }
                }
            }
            else
            {
                // When dynamic values are not allowed, leftover values are only logged and never
                // shown.
                foreach (var valueEnum in valuesNotInMoleculeData)
                {
                    Logger.CreateInstance().LogMessage("Option not displayed. Feature = " + _dataBinding.FeatureEnum + " -- Value = " + valueEnum);
                }
            }

            // Enabled states and the control lock are recomputed here, after the list is complete.
            UpdateValueStates();

            // register for image changes
            foreach (ImageRequest imageRequest in imageRequests)
            {
                // Listeners are registered after the list exists, so an image change always finds
                // its options.
                _viewModelServices.GetImageRequestManager().RegisterImageRequestListener(imageRequest, this);
            }

            OnPropertyChanged("SupportedOptions");
        }

        protected OptionItem GetCurrentValueAsItemInCollection()
        {
            var currentValue = _dataBinding.CurrentValue;
            // Returns the first option with the current value. Returns null when that value is not
            // listed, for example when it is summary-only or unsupported.
            foreach (var option in _supportedOptions)
            {
                if (option.Data.ValueEnum == currentValue)
                {
                    return option;
                }
            }
            return null;
        }

        /// <summary>
        /// Check if this option is supported by the printer.
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        protected bool IsSupported(OptionData option)
        {
            return _dataBinding.IsValueSupported(option.ValueEnum);
        }

        protected void HandleOptionAction(ActionData action)
        {
            _viewModelServices.GetActionCenter().TakeAction(action);
        }

        // Determines if options are restricted and updates the Available state in the optionviewmodel
        protected void UpdateValueStates()
        {
            var hasChange = false;

            // For each value update restricted state
            foreach (var option in _supportedOptions)
            {
                var priorEnabledValue = option.IsEnabled;
                var enabledValue = !GetIsOptionRestricted(option.Data.ValueEnum);
                option.IsEnabled = enabledValue;

                //Check and record to see if any of the Option items has changed their Enabled status
                if (priorEnabledValue != enabledValue)
                {
                    hasChange = true;
                }
            }

            // Computed after every option's state has been updated, so the control lock sees the
            // final states.
            _onlyOneValueEnabledAndSelected = IsValueForced();

            // Update the IsControlEnabled value
            CalculateIsControlEnabled();

            // Raise the property change notification for the overall tile (this) status IsEnabled (available)
            // in case it has affected that
            if (hasChange)
            {
                // Raised only when at least one option's enabled state flipped.
                OnPropertyChanged("IsEnabled");
            }
        }

        // Flags the case where there is only one available choice in the selectable set of OptionItems
        //  and the option being presented is the current value (i.e. not restricted to non-choice once selected)
        protected bool IsValueForced()
        {
            // This counts ValueStates from the binding, not the displayed list. For example, with
            // states A restricted, B free and C restricted, and current value B, the count is 1 of
            // 3, so this returns true and the control locks. A feature with a single state is
            // never forced. If the one free value is not the current value, this returns false, so
            // the user can still pick it.
            int enabledOptionsCount = 0;
            // This placeholder is overwritten whenever any state is unrestricted.
            var enabledOption = ValueEnum.VALUE_UNAVAILABLE;
            // For each value update restricted state
            foreach (var option in _dataBinding.ValueStates)
            {
                if (!option.IsRestricted)
                {
                    enabledOptionsCount++;
                    enabledOption = option.Value;
                }
            }

            // If there is only one enabled option count of total options must be more than 1
            //  and the one enabled option must be the current selected option
            if ((enabledOptionsCount == 1) && (_dataBinding.ValueStates.Count > 1) && enabledOption == _dataBinding.CurrentValue)
            {
                return true;
            }

            return false;
        }

        // Calculate if the control is to be enabled or not.
        protected void CalculateIsControlEnabled()
        {
            // Determine if this control can and should be enabled
            // User should not be able to manipulate this Tile in cases of restriction/forced item
            if (_isEnabled && !_onlyOneValueEnabledAndSelected)
            {
                IsControlEnabled = true;
            }
            else
            {
                IsControlEnabled = false;
            }
        }

        //Is the given Options value restricted?  This method gets called by the UpdateValueStates method.
        protected bool GetIsOptionRestricted(ValueEnum optionValue)
        {
            // Check to see if the tile is disabled first.
            if (!_isEnabled)
            {
                return true;
            }

            foreach (var option in _dataBinding.ValueStates)
            {
                if (option.Value == optionValue)
                {
                    return option.IsRestricted;
                }
            }

            // If we get here the option wasn't found - not restricted by default
            return false;
        }

        protected virtual void OnValueStatesChanged()
        {
            UpdateValueStates();
        }

        public override void BuildPresentation(Windows.UI.Xaml.Controls.Panel panel)
        {
            // The panel must be stored before BuildUI, because derived tiles add their templates
            // to it.
            _panel = panel;
            this.BuildUI();
        }
        #endregion

        #region IImageRequestListener Implementation

        public void ProcessImageRequestValueChanged(ImageRequest request)
        {
            // Each option whose image uses this request is given a new OptionData carrying the
            // refreshed Source. Options with other requests are left untouched.
            foreach (var option in SupportedOptions)
            {
                if (option.Data.Image != null && option.Data.Image.Request == request)
                {
                    var newOption = new OptionData(option.Data);
                    newOption.Image.Source = _viewModelServices.GetImageRequestManager().GetImageFilename(option.Data.Image, option.Data.ValueEnum);
                    option.Data = newOption;
                }
            }
        }

        #endregion
    }
}
