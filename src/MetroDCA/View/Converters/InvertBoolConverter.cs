/*
 * Negates a bound bool. A null or non-bool value makes the cast throw, and converting back is not
 * supported.
 */
using Windows.UI.Xaml.Data;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Converters
{
    public class InvertBoolConverter : IValueConverter
    {

        public object Convert(object value, System.Type targetType, object parameter, string language)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, string language)


        {
            throw new System.NotSupportedException();
        }
    }
}
