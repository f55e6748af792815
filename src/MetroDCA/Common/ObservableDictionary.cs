using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Obrefen.Printers.Extensions.MetroDCA.Common
{
    /// <summary>
    /// A page's view model: named values that the page's bindings read by name ("Device",
    /// "Panels"). Setting a value through the indexer tells those bindings that it changed.
    /// </summary>
    public sealed class ObservableDictionary : Dictionary<string, object>, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after a value was set; the property name is the key.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public new object this[string key]
        {
            get
            {
                return base[key];
            }
            set
            {
                base[key] = value;
                var eventHandler = this.PropertyChanged;
                if (eventHandler != null)
                {
                    eventHandler(this, new PropertyChangedEventArgs(key));
                }
            }
        }
    }
}
