using System;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.Common;
using Obrefen.Printers.Extensions.Common.Utility;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Converters
{
    /// <summary>
    /// Converts a ComboBox item's style into a "disabled" style when value is false.
    /// </summary>
    public class DisabledComboBoxTileStyleConverter : IValueConverter
    {
        /// <summary>
        /// Method to Convert policy (feature state) of false goes to dim items
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, string language)
        {
            if (value != null)
            {
                // A bool selects a text style: true gives ComboBoxTextStyle and false gives
                // DisabledComboBoxTextStyle.
                if (value.GetType() == typeof(bool))
                {
                    if ((bool)value)
                    {
                        return (Application.Current.Resources["ComboBoxTextStyle"] as Style);
                    }
                    else
                    {
                        return (Application.Current.Resources["DisabledComboBoxTextStyle"] as Style);
                    }
                }
                // The type must match exactly, so a type derived from OptionItem falls through. An
                // enabled item gets a brush of the "Text" colour resource, and a disabled one gets the
                // disabled foreground brush.
                if (value.GetType() == typeof(OptionItem))
                {
                    OptionItem optionItem = (OptionItem)value;
                    if (optionItem.IsEnabled)
                    {
                        return new SolidColorBrush((Windows.UI.Color)Application.Current.Resources["Text"]);
                    }
                    else
                    {
                        return (Application.Current.Resources["ComboBoxItemDisabledForegroundThemeBrush"] as SolidColorBrush);
                    }
                }
            }

            // A null value or any other type yields true rather than a style.
            return true;

        }



        public object ConvertBack(object value, System.Type targetType, object parameter,  string language)
        {
            throw new System.NotSupportedException();
        }

    }
}
