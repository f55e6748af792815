namespace Obrefen.Printers.Extensions.Common.Utility
{
    using System.ComponentModel;

    using Obrefen.Printers.Extensions.Common.Data;

    /// <summary>
    /// A class for holding an option and whether it is currently selected.
    /// </summary>
    public class OptionItem : INotifyPropertyChanged
    {
        #region Private Fields

#pragma warning disable 67

        private OptionData _optionData = null;

        private bool _isSelected = false;

        private bool _isEnabled = true;

        private double _extendedHeight = 0;

        public event PropertyChangedEventHandler PropertyChanged;

#pragma warning restore 67

        #endregion


        #region Constructor

        /// <summary>
        /// Initializes an instance of the OptionItem class.
        /// </summary>
        /// <param name="data">Specified OptionData for this instance.</param>
        /// <param name="isSelected">Specified initial IsSelected for this instance.</param>
        public OptionItem(OptionData data, bool isSelected, bool isEnabled)
        {
            // Assigning through the properties raises PropertyChanged for each one. During
            // construction no handler can be attached yet, so nothing is notified.
            this.Data = data;
            this.IsSelected = isSelected;
            this.IsEnabled = isEnabled;
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Gets the OptionData held by this instance.
        /// </summary>
        public OptionData Data
        {
            get { return this._optionData; }
            set
            {
                // Notifies only on an actual change, so assigning the same value again raises no
                // event.
                if (this._optionData != value)
                {
                    this._optionData = value;
                    this.OnPropertyChanged("Data");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether this instance is selected or not.
        /// </summary>
        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                if (this._isSelected != value)
                {
                    this._isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                if (this._isEnabled != value)
                {
                    this._isEnabled = value;
                    this.OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, this one notifies on every assignment, even when the value
        /// is the same. Bindings on it therefore re-evaluate each time it is set.
        /// </summary>
        public double ExtendedHeight
        {
            get { return this._extendedHeight; }
            set
            {
                this._extendedHeight = value;
                this.OnPropertyChanged("ExtendedHeight");
            }
        }

        #endregion


        /// <summary>
        /// Overrides the ToString function.
        /// </summary>
        /// <returns>Specified DisplayString for this instance.</returns>
        public override string ToString()
        {
            // Data and its DisplayData must be non-null here, or this throws
            // NullReferenceException.
            return this.Data.DisplayData.DisplayString;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local avoids a race where the last subscriber detaches between the null
            // check and the call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A class for binding an OptionItem when it is used in a toggle button - specifically the IsEnabled property
    /// </summary>
    public class ToggleOptionItem : OptionItem
    {
        /// <summary>
        /// Copies the three values once. Later changes to the source item are not reflected, and
        /// ExtendedHeight is not copied, so it starts at 0.
        /// </summary>
        public ToggleOptionItem(OptionItem other) : base(other.Data, other.IsSelected, other.IsEnabled)
        {
        }
    }
}
