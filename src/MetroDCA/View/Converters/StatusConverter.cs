/*
 * Picks one member of a status or tray item for a XAML binding, chosen by the text of the
 * converter parameter. DisplayString and Image read a StatusDisplayItem, while TrayName, Size,
 * Type, Color, ColorVisibility and TrayImage read an ExtendedTrayStatus. A null parameter or an
 * unrecognized name yields null, and ConvertBack is not supported.
 */
using System;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml;
using Obrefen.Printers.Extensions.MetroDCA.View.Tiles;


namespace Obrefen.Printers.Extensions.MetroDCA.View.Converters
{
   
    /// <summary>
    /// Converts status and tray items into the value named by the parameter.
    /// </summary>
    public class StatusConverter : IValueConverter
    {        
        /// <summary>
        /// Each name is matched by exact, case-sensitive equality against parameter.ToString(), so
        /// a ConverterParameter of "size" falls through to null. The value is cast with as, so it
        /// must be the item type that the chosen name expects.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, string language)
        {
            if (parameter != null)
            {
                if (parameter.ToString() == "DisplayString")
                {
                    StatusDisplayItem obj = value as StatusDisplayItem;
                    return obj.DisplayString;
                }

                if (parameter.ToString() == "Image")
                {
                    StatusDisplayItem obj = value as StatusDisplayItem;
                    return obj.Image;
                }
                if (parameter.ToString() == "TrayName")
                {
                    ExtendedTrayStatus obj = value as ExtendedTrayStatus;
                    return obj.TrayName;
                }

                if (parameter.ToString() == "Size")
                {
                    ExtendedTrayStatus obj = value as ExtendedTrayStatus;
                    return obj.Size; 
                }

                if (parameter.ToString() == "Type")
                {
                    ExtendedTrayStatus obj = value as ExtendedTrayStatus;
                    return obj.Type;
                }

                if (parameter.ToString() == "Color")
                {
                    ExtendedTrayStatus obj = value as ExtendedTrayStatus;
                    // A null colour becomes an empty string, so a text binding shows nothing.
                    // ColorVisibility below uses the same null test to collapse the colour
                    // element.
                    if(obj.Color != null)
                    {
                         return obj.Color;
                    }
                    else
                    {
                        return "";
                    }
                       
                }

                if (parameter.ToString() == "ColorVisibility")
                {
                    ExtendedTrayStatus obj = value as ExtendedTrayStatus;
					return obj.Color != null ? Visibility.Visible : Visibility.Collapsed;
                }

                if (parameter.ToString() == "TrayImage")
                {
                    ExtendedTrayStatus obj = value as ExtendedTrayStatus;
                    return obj.Image;
                }

            }
            return null;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, string language)
        {
            throw new System.NotSupportedException();
        }

 

    }
}
