/*
 * Edits a numeric passcode whose allowed length comes from the bound string feature's range. The
 * Password setter accepts only digits up to the maximum length, pushes accepted values into the
 * data binding and recomputes the error message. A refused edit puts the old value back into the
 * control. The constructor reads the stored value and maximum length before any control exists,
 * and BuildPresentation later creates the control and applies the current validity to it.
 */
using System;
using System.Text;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;
using Windows.UI.Xaml.Controls;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.View.Templates;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.Common.Molecules;
using Windows.ApplicationModel.Resources;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    internal class VMPasswordTile : VMTileBase, IPasswordTile
    {
        private string _password;
        private PasswordMoleculeData _data;
        StringFeatureDataBinding _passwordDataBinding;
        VMPasswordTemplate _passwordControl;
        private string _capabilitiesString = "";
        public VMPasswordTile(PasswordMoleculeData data, StringFeatureDataBinding passwordDataBinding, global::Obrefen.Printers.Extensions.Common.Interfaces.IViewModelServices viewModelServices)
            : base(viewModelServices)
        {
            _data = data;
            _passwordDataBinding = passwordDataBinding;
            Initialize();
        }
        public string Password
        {
            get
            {
                return _password;
            }
            // With range (4, 8), for example, "123a" or "123456789" is refused. When a control
            // exists, the old value is written back so the box shows what was last accepted.
            // Before the control exists, a refused stored value would leave _password null.
            set
            {
                if (_password != value)
                {
                    if (IsPasswordContentAcceptable(value))
                    {
                        _password = value;
                        _passwordDataBinding.SetCurrentValue(_password);
                        HandlePasswordChange();
                        OnPropertyChanged("Password");
                    }
                    else if (_passwordControl != null)
                    {
                        _passwordControl.SetPassword(_password);
                    }
                    else if (_password == null)
                    {
                        // A stored passcode that is refused counts as none.
                        _password = "";
                        _passwordDataBinding.SetCurrentValue(_password);
                    }
                }
            }
        }

        public string Label
        {
            get;
            private set;
        }
        /// <summary>
        /// The upper bound of the feature's length range, read once in Initialize.
        /// </summary>
        public int MaxPasswordLength
        {
            get;
            private set;
        }

        public override bool IsValid()
        {
            return IsPasswordValid();
        }


        public string CapabilitiesString
        {
            get
            {
                return _capabilitiesString;
            }
            private set
            {
                if (_capabilitiesString != value)
                {
                    _capabilitiesString = value;
                    OnPropertyChanged("CapabilitiesString");
                }
            }
        }
        public void BuildUI()
        {
            _viewModelServices.GetStringRequestManager().UpdateDisplayString(_data.Label);
            Label = _data.Label.DisplayString;

            _passwordControl = new VMPasswordTemplate();
            _passwordControl.DataContext = this;
            HandlePasswordChange();
            _panel.Children.Add(_passwordControl);
        }

        /// <summary>
        /// Runs from the constructor, so assigning Password here goes through the setter's checks
        /// while _passwordControl is still null.
        /// </summary>
        private void Initialize()
        {
            Password = _passwordDataBinding.CurrentValue;
            MaxPasswordLength = _passwordDataBinding.Range.Item2;
        }

        /// <summary>
        /// An empty CapabilitiesString means the passcode is valid. Otherwise the message is built
        /// from the text resources: a range such as (4, 4) uses the single-length text, and (4, 8)
        /// uses the text with both bounds. The control's IsValid flag is set only once the control
        /// exists.
        /// </summary>
        private void HandlePasswordChange()
        {
            if (IsPasswordValid())
            {
                CapabilitiesString = "";
                if (_passwordControl != null)
                {
                    _passwordControl.IsValid = true;
                }
            }
            else
            {
                ResourceLoader resourceLoader = new ResourceLoader("TextResources");
                if (_passwordDataBinding.Range.Item1==_passwordDataBinding.Range.Item2)
                {
                    CapabilitiesString = String.Format(resourceLoader.GetString("IDS_PASSCODE_ERROR_STRING_SINGLE_VALUE"), _passwordDataBinding.Range.Item1);
                }
                else
                {
                    CapabilitiesString = String.Format(resourceLoader.GetString("IDS_PASSCODE_ERROR_STRING"), _passwordDataBinding.Range.Item1, _passwordDataBinding.Range.Item2);
                }
                if (_passwordControl != null)
                {
                    _passwordControl.IsValid = false;
                }
            }
        }

        /// <summary>
        /// Only the minimum length is checked here; the setter enforces the maximum and the
        /// digits-only rule before a value is stored. With range (4, 8), "12" is invalid and "1234"
        /// is valid. No binding counts as valid.
        /// </summary>
        private bool IsPasswordValid()
        {
            if (_passwordDataBinding == null)
            {
                return true;
            }
            bool result = (Password.Length < _passwordDataBinding.Range.Item1) ;
            return !result;
        }

        /// <summary>
        /// Checks the maximum length first, then that every character is one of 0 to 9. An empty
        /// string passes, since the minimum length is left to IsPasswordValid.
        /// </summary>
        private bool IsPasswordContentAcceptable(string password)
        {
            if (password.Length > _passwordDataBinding.Range.Item2)
            {
                return false;
            }

            foreach (char c in password)
            {
                if (!"0123456789".Contains(c.ToString()))
                {
                    return false;
                }
            }

            return true;
        }

        public override void BuildPresentation(Panel panel)
        {
            _panel = panel;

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
