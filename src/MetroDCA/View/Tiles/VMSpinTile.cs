/*
 * Presents one integer feature as a spin text box bound to an IntegerFeatureDataBinding.
 * Initialize takes the minimum and maximum from the binding's Range and the starting value, and
 * BuildUI hands those limits to the VMSpinTemplate, loads the label and optional image, and adds
 * the template to the panel. Text typed into the box is parsed and written to the binding, and
 * CurrentValue notifications from the binding flow back into CurrentValue. Empty text on losing
 * focus and text that fails to parse are both replaced by MinValue.
 */
using System;
using System.ComponentModel;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Molecules;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Obrefen.Printers.Extensions.Common.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    class VMSpinTile : VMTileBase, ISpinTile
    {
        #region Property Declarations

        private int _currentValue;
        private int _minValue;
        private int _maxValue;

        private BitmapImage _selectedImage;
        private SpinMoleculeData _data;
        private IntegerFeatureDataBinding _dataBinding;

        #endregion

        #region Constructors

        public VMSpinTile(SpinMoleculeData data, IntegerFeatureDataBinding dataBinding, IViewModelServices viewModelServices)
            : base(viewModelServices)
        {
            this._data = data;
            this._dataBinding = dataBinding;

            this._dataBinding.PropertyChanged += DataBinding_PropertyChanged;

            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Setting writes to the binding; a notification that comes back assigns the same value, so
        /// the equality check ends the round trip.
        /// </summary>
        public int CurrentValue
        {
            get
            {
                return this._currentValue;
            }
            set
            {
                if (this._currentValue != value)
                {
                    this._currentValue = value;

                    this._dataBinding.CurrentValue = this._currentValue;

                    this.OnPropertyChanged("CurrentValue");
                }
            }
        }

        public int MinValue
        {
            get
            {
                return this._minValue;
            }
        }

        public int MaxValue
        {
            get
            {
                return this._maxValue;
            }
        }

        public BitmapImage SelectedImage
        {
            get
            {
                return this._selectedImage;
            }
            private set
            {
                this._selectedImage = value;
                this.OnPropertyChanged("SelectedImage");
            }
        }
        public string Label { get; private set; }

        /// <summary>
        /// Set to true in Initialize.
        /// </summary>
        public override bool IsEnabled { get; set; }

        public bool IsSynced { get; set; }
        #endregion

        #region ITile Members

        public void BuildUI()
        {
            this._viewModelServices.GetStringRequestManager().UpdateDisplayString(_data.Label);
            this.Label = this._data.Label.DisplayString;
            VMSpinTemplate spinMoleculeControl = new VMSpinTemplate();
            // The template receives the limits before its DataContext is set.
            spinMoleculeControl.MinValue = this._minValue;
            spinMoleculeControl.MaxValue = this._maxValue;
            spinMoleculeControl.DataContext = this;

            // Hook events
            spin = spinMoleculeControl.TemplateSpin;
            spin.TextChanged += new TextChangedEventHandler(spin_TextChanged);
            spin.LostFocus += new RoutedEventHandler(spin_LostFocus);

            // Image
            this.imageData = this._data.Image;

            if (this._data.Image != null)
            {
                this.SelectedImage = global::Obrefen.Printers.Extensions.Common.Data.ImageData.GetBitmapImage(this._data.Image.Source, false);
            }

            this._panel.Children.Add(spinMoleculeControl);
        }
        #endregion


        private void spin_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty text is allowed while typing but replaced with MinValue once the box loses
            // focus.
            if (spin.Text == "")
            {
                spin.Text = this.MinValue.ToString();
            }
        }
        private void spin_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text is skipped so the user can clear the box before typing a new number.
            if (spin.Text != "")
            {
                try
                {
                    // Any CurrentValue notification raised by the binding comes back through
                    // DataBinding_PropertyChanged and updates CurrentValue.
                    this._dataBinding.CurrentValue = Convert.ToInt32(spin.Text);
                }
                catch (Exception)
                {
                    // Convert.ToInt32 throws for non-numeric text or values outside the int range;
                    // example: "abc" becomes MinValue's text, which raises TextChanged again and
                    // writes MinValue.
                    spin.Text = this.MinValue.ToString();
                }
            }
        }
        #region DataBinding Handlers

        public void DataBinding_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                this.ProcessCurrentValueChange();
            }
        }

        private void ProcessCurrentValueChange()
        {
            this.SetCurrentValue();
        }
        #endregion

        #region Class Methods		
        private void SetCurrentValue()
        {
            this.CurrentValue = this._dataBinding.CurrentValue;
        }

        private void Initialize()
        {
            // Range.Item1 is the minimum and Range.Item2 the maximum.
            this._minValue = this._dataBinding.Range.Item1;
            this._maxValue = this._dataBinding.Range.Item2;

            // The backing field is set directly, so construction neither raises a notification nor
            // writes back to the binding.
            this._currentValue = this._dataBinding.CurrentValue;
            this.IsEnabled = true;
        }



        public global::Obrefen.Printers.Extensions.Common.Data.ImageData imageData = null;
        private TextBox spin = null;

        public override void BuildPresentation(Panel panel)
        {
            // The panel must be stored before BuildUI, which adds the template to it.
            this._panel = panel;

            BuildUI();
        }
        #endregion
    }
}
