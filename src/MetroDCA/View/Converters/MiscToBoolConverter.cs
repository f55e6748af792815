using System;
using Windows.UI.Xaml.Data;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Converters
{
    /// <summary>
    /// Returns an OptionItem's IsEnabled, or whether text is non-empty. Every case not listed below
    /// gives true.
    /// </summary>
    public class MiscToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Converts source OptionItem object to boolean which says whether item is enabled or not.
        /// </summary>
        /// <param name="value">source Option Item object</param>
        /// <param name="targetType">type of object source value should be converted to</param>
        /// <param name="parameter">additional string parameter: "IsEnabled" or "NullText"</param>
        /// <param name="language"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value != null)
            {
                // This is an exact type match, so a type derived from OptionItem goes to the
                // NullText branch instead.
                if (value.GetType() == typeof(OptionItem))
                {
                    OptionItem oi = value as OptionItem;
                    if (oi != null)
                    {
                        if (parameter.ToString() == "IsEnabled")
                        {
                            return oi.IsEnabled;
                        }
                    }
                }
                else if (parameter.ToString() == "NullText")
                {
                    // Only an empty string counts as "no text". Whitespace gives true.
                    return !(value.ToString() == "");
                }
            }
            else
            {
                if (parameter.ToString() == "NullText")
                {
                    // A null value counts as "no text" for NullText. For any other parameter it
                    // falls through to true.
                    return false;
                }
            }

            return true;

        }

        public object ConvertBack(object value, Type targetType, object parameter,
           string language)
        {
            throw new NotImplementedException();
        }
    }
}
