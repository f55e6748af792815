/*
 * Presents secure print as an on/off switch plus a password, keeping both in step with their two
 * data bindings. Setting SecurePrintOn or Password writes the new value to the matching binding
 * and rechecks the password, while CurrentValue changes on the on/off binding flow back through
 * SetOnOffValue into SecurePrintOn. A password is invalid only when secure print is on and it is
 * shorter than the binding's minimum length; then CapabilitiesString holds a localized message
 * with the minimum and maximum, and the template's IsValid flag is cleared. BuildPresentation
 * stores the panel and calls BuildUI, which adds the template with this tile as its DataContext.
 */
using System;
using System.ComponentModel;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    class VMSecurePrintTile : VMTileBase, ISecurePrintTile
    {
        #region Variable Declarations

        private bool _securePrintOn;
        private string _password;
        private String _capabilitiesString = "";

        private SecurePrintMoleculeData _data;
        /// <summary>
        /// Its Range supplies the password length limits: Item1 is the minimum, Item2 the maximum.
        /// </summary>
        private StringFeatureDataBinding _passwordDataBinding;
        private OptionFeatureDataBinding _onOffDataBinding;

        private VMSecurePrintTemplate _securePrintControl = null;
        #endregion

        #region Constructors

        public VMSecurePrintTile(SecurePrintMoleculeData data, OptionFeatureDataBinding onOffDataBinding, StringFeatureDataBinding passwordDataBinding,
                                        IViewModelServices viewModelServices)
            : base(viewModelServices)
        {
            this._data = data;
            this._passwordDataBinding = passwordDataBinding;
            this._onOffDataBinding = onOffDataBinding;

            // Subscribed before Initialize, so later on/off binding changes update SecurePrintOn.
            this._onOffDataBinding.PropertyChanged += OnOffDataBinding_PropertyChanged;

            Initialize();
        }

        #endregion

        #region ISecurePrintTile Members

        public bool SecurePrintOn
        {
            get
            {
                return this._securePrintOn;
            }
            set
            {
                if (this._securePrintOn != value)
                {
                    this._securePrintOn = value;

                    // Writing the binding can come back through OnOffDataBinding_PropertyChanged,
                    // but SetOnOffValue then assigns the same value and the equality check stops
                    // the loop.
                    this._onOffDataBinding.SetCurrentValue(this._securePrintOn ? this._data.TrueOptionData.ValueEnum :
                                                                                    this._data.FalseOptionData.ValueEnum);

                    // Turning secure print on or off can change validity, since length is only
                    // enforced while it is on.
                    this.HandlePasswordChange();

                    this.OnPropertyChanged("SecurePrintOn");
                }
            }
        }

        public string Password
        {
            get
            {
                return this._password;
            }
            set
            {
                if (this._password != value)
                {
                    this._password = value;

                    this._passwordDataBinding.SetCurrentValue(this._password);

                    this.HandlePasswordChange();

                    this.OnPropertyChanged("Password");
                }
            }
        }

        public string Label { get; private set; }

        /// <summary>
        /// Taken from the binding's Range.Item2 in Initialize.
        /// </summary>
        public int MaxPasswordLength { get; private set; }

        public override bool IsValid()
        {
            return IsPasswordValid();
        }

        public string CapabilitiesString
        {
            get
            {
                return this._capabilitiesString;
            }
            private set
            {
                if (this._capabilitiesString != value)
                {
                    this._capabilitiesString = value;
                    this.OnPropertyChanged("CapabilitiesString");
                }
            }
        }
        #endregion

        #region ITile Members

        public void BuildUI()
        {
            this._viewModelServices.GetStringRequestManager().UpdateDisplayString(_data.Label);
            this.Label = this._data.Label.DisplayString;

            _securePrintControl = new VMSecurePrintTemplate();

            _securePrintControl.DataContext = this;

            // Repeated here because calls made before the template existed could only set
            // CapabilitiesString, not the template's IsValid.
            HandlePasswordChange();

            this._panel.Children.Add(_securePrintControl);
        }
        #endregion

        #region DataBinding Handlers
        public void OnOffDataBinding_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentValue")
            {
                this.ProcessOnOffValueChange();
            }
        }

        private void ProcessOnOffValueChange()
        {
            this.SetOnOffValue();
        }
        #endregion

        #region Class Methods

        private void SetOnOffValue()
        {
            this.SecurePrintOn = this._onOffDataBinding.CurrentValue == this._data.TrueOptionData.ValueEnum;
        }

        private void Initialize()
        {
            // Password is assigned while SecurePrintOn is still false, so this first check always
            // passes; SetOnOffValue then rechecks if secure print turns on.
            this.Password = this._passwordDataBinding.CurrentValue;
            this.MaxPasswordLength = this._passwordDataBinding.Range.Item2;

            this.SetOnOffValue();
        }

        private void HandlePasswordChange()
        {
            // Example: minimum 4 with secure print on, "12" is invalid and "1234" valid; with it
            // off any length is valid.
            if (IsPasswordValid())
            {
                CapabilitiesString = "";
                if (this._securePrintControl != null)
                {                    
                    this._securePrintControl.IsValid = true;
                }
            }
            else
            {
                ResourceLoader loader = new ResourceLoader("TextResources");
                // IDS_PASSCODE_ERROR_STRING is formatted with the minimum as argument 0 and the
                // maximum as argument 1.
                CapabilitiesString = String.Format(loader.GetString("IDS_PASSCODE_ERROR_STRING"),
                    this._passwordDataBinding.Range.Item1, this._passwordDataBinding.Range.Item2);

                if (this._securePrintControl != null)
                {                    
                    this._securePrintControl.IsValid = false;
                }
            }
        }

        private bool IsPasswordValid()
        {
            // Without a password binding there is nothing to check, so the tile counts as valid.
            if (this._passwordDataBinding == null)
            {
                return true;
            }

            bool isInvalidLength = this.SecurePrintOn && this.Password.Length < this._passwordDataBinding.Range.Item1;

            return !isInvalidLength;
        }
        #endregion

        /// <summary>
        /// The panel must be stored before BuildUI, which adds the template to it.
        /// </summary>
        public override void BuildPresentation(Panel panel)
        {
            this._panel = panel;

            BuildUI();
        }


        public bool GetIsValid()
        {
            return IsValid();
        }

        public void Activate()
        {
        }
    }
}
