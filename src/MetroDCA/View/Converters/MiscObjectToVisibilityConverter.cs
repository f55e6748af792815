using System;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;

/**
* Converters are used to convert between ViewModel and View. They convert and validate available values.
* E.g.: validate user input when merging data to XAML controls.
* External resource for converters: http://msdn.microsoft.com/en-us/library/ms771350(v=vs.95).aspx
*/
namespace Obrefen.Printers.Extensions.MetroDCA.View.Converters
{
    /// <summary>
    /// Shows or hides an element from a bool, but only when the converter parameter is "IsEnabled".
    /// </summary>
    public class MiscObjectToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a boolean value to a Visibility object when the parameter is "IsEnabled".
        /// </summary>
        /// <param name="value">value we convert</param>
        /// <param name="targetType">type of value we convert to</param>
        /// <param name="parameter">additional converter parameter</param>
        /// <param name="language"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The parameter must be non-null, since ToString is called on it. Any other parameter,
            // or a null value, gives Visible.
            if (value != null && parameter.ToString().Equals("IsEnabled"))
            {
                // Value must be a bool here, or the cast throws.
                return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
            }
            else
                return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
          string language)
        {
            throw new NotImplementedException();
        }
    }
}
