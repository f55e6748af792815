/*
 * Wraps one SummaryItemData with a display string and a visibility that views can bind to and
 * observe. Both setters store a new value and raise PropertyChanged with the property name only
 * when the value differs, so assigning the same value is silent. Data is set here, and only
 * derived types can replace it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Molecules;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    public class SummaryLineItem : INotifyPropertyChanged
    {
        protected string _displayString;
        protected Visibility _visibility;
        public SummaryLineItem(SummaryItemData data)
        {
            Data = data;
        }

        public string DisplayString
        {
            get
            {
                return _displayString;
            }
            set
            {
                if (_displayString != value)
                {
                    _displayString = value;
                    OnPropertyChanged("DisplayString");
                }
            }
        }

        public Visibility ItemVisibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    OnPropertyChanged("ItemVisibility");
                }
            }
        }

        public SummaryItemData Data
        {
            get;
            protected set;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local before the null check, so a listener removed between
        /// the check and the call cannot cause a null invocation. With no listeners nothing is
        /// raised.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
