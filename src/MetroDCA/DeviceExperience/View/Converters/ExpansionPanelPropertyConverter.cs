/*
 * Converts bound view-model values into what the XAML bindings of the device-info expansion panels
 * need, and the ConverterParameter string picks the conversion. For a non-null value the first
 * parameters must match exactly and give visibilities, a URL, or text split around the site name.
 * Later parameters match by substring and read images or sizes from an ExpansionPanel, or from one
 * panel of a DeviceInfoPanel. A null value gives only visibility results or null. The converter
 * works one way, and ConvertBack throws.
 */
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.View.Converters
{
    public class ExpansionPanelPropertyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The parameter is turned into a string before any other check, and the null branch
            // reads it again, so every binding that uses this converter must supply a
            // ConverterParameter.
            string parameterString = parameter.ToString();
            if (null != value)
            {
                // Visibility and InverseVisibility report whether a bound value exists: a present
                // value gives Visible and Collapsed, and the null branch below gives the reverse.
                if (parameterString.Equals("Visibility"))
                {
                    return Visibility.Visible;
                }
                if (parameterString.Equals("InverseVisibility"))
                {
                    return Visibility.Collapsed;
                }
                if (parameterString.Equals("Url"))
                {
                    // Url expects the bound value to be an ExpansionPanel itself, not a
                    // DeviceInfoPanel.
                    var objExpansionPanel = value as ExpansionPanel;
                    return objExpansionPanel.Url;
                }
                if (parameterString.Equals("Content1Visibility"))
                {
                    // Only these two casings of the site name are searched; when either appears,
                    // the plain content is collapsed.
                    return value.ToString().Contains("Obrefen.com") || value.ToString().Contains("obrefen.com") ? Visibility.Collapsed : Visibility.Visible;
                }
                if (parameterString.Equals("ObrefenLinkVisibility"))
                {
                    // Here the bound value must already be a Visibility, and the result is its
                    // opposite, so two elements bound this way show one at a time.
                    return (Visibility)value == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                }
                if (parameterString.Equals("ObrefenLinkText1"))
                {
                    string content = "";
                    if (!string.IsNullOrWhiteSpace(value.ToString()))
                    {
                        content = value.ToString();
                        // The index stays 0 when neither casing is found, so the result is then
                        // empty. Example: "Visit Obrefen.com now" gives "Visit ".
                        int index = 0;
                        if (content.Contains("Obrefen.com"))
                        {
                            index = content.IndexOf("Obrefen.com");
                        }
                        else if (content.Contains("obrefen.com"))
                        {
                            index = content.IndexOf("obrefen.com");
                        }
                        return content.Substring(0, index);
                    }
                    else
                    {
                        return "";
                    }
                }
                if (parameterString.Equals("ObrefenLinkText2"))
                {
                    // Unlike the text before the name, this branch has no blank check, and it
                    // returns the tail of the string from a fixed nine characters past the match
                    // position; when neither casing is found the index stays 0.
                    string content = value.ToString();
                    int index = 0;
                    if (content.Contains("Obrefen.com"))
                    {
                        index = content.IndexOf("Obrefen.com");
                    }
                    else if (content.Contains("obrefen.com"))
                    {
                        index = content.IndexOf("obrefen.com");
                    }
                    return content.Substring(index + 9);
                }
                // Image parameters end with one digit that selects the panel:
                // "LandscapePanelImage2" parses its last character '2' and reads
                // ExpansionPanels[2]. Only one character is read, so indexes above 9 can't be
                // addressed, and a non-digit ending makes int.Parse throw. From here on the
                // matches use Contains, so the order of the checks decides which branch wins.
                if (parameterString.Contains("LandscapePanelImage"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    // An empty slot in the panel list gives a null image.
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.LandscapePanelImage;
                    return retVal;
                }
                if (parameterString.Contains("PortraitPanelImage"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.PortraitPanelImage;
                    return retVal;
                }
                // The overlay branches follow the same digit rule; no Bg name contains its plain
                // counterpart or the reverse, so the order between them doesn't change the result.
                if (parameterString.Contains("LandscapeOverlay1BgImage"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.LandscapeOverlayBgImage1;
                    return retVal;
                }

                if (parameterString.Contains("LandscapeOverlay1Image"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.LandscapeOverlayImage1;
                    return retVal;
                }

                if (parameterString.Contains("PortraitOverlay1BgImage"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.PortraitOverlayBgImage1;
                    return retVal;
                }

                if (parameterString.Contains("PortraitOverlay1Image"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.PortraitOverlayImage1;
                    return retVal;
                }

                if (parameterString.Contains("LandscapeOverlay2BgImage"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.LandscapeOverlayBgImage2;
                    return retVal;
                }

                if (parameterString.Contains("LandscapeOverlay2Image"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.LandscapeOverlayImage2;
                    return retVal;
                }

                if (parameterString.Contains("PortraitOverlay2BgImage"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.PortraitOverlayBgImage2;
                    return retVal;
                }

                if (parameterString.Contains("PortraitOverlay2Image"))
                {
                    DeviceInfoPanel objDeviceInfoPanel = value as DeviceInfoPanel;
                    ExpansionPanel objExpansionPanel = objDeviceInfoPanel.ExpansionPanels[int.Parse(parameterString[parameterString.Length - 1].ToString())];
                    ImageSource retVal = objExpansionPanel == null ? null : objExpansionPanel.PortraitOverlayImage2;
                    return retVal;
                }
                // Size parameters take the value as an ExpansionPanel directly and return its
                // dimension unchanged.
                if (parameterString.Contains("LandscapeWidth"))
                {
                    return (value as ExpansionPanel).LandscapeWidth;
                }
                if (parameterString.Contains("LandscapeHeight"))
                {
                    return (value as ExpansionPanel).LandscapeHeight;
                }
                if (parameterString.Contains("PortraitHeight"))
                {
                    return (value as ExpansionPanel).PortraitHeight;
                }
                if (parameterString.Contains("PortraitWidth"))
                {
                    return (value as ExpansionPanel).PortraitWidth;
                }
            }
            else if (null == value)
            {
                // With no value the visibility pair flips: Visibility targets are hidden and
                // InverseVisibility targets are shown, and every other parameter gets null.
                if (parameter.ToString().Equals("Visibility"))
                {
                    return Visibility.Collapsed;
                }
                if (parameter.ToString().Equals("InverseVisibility"))
                {
                    return Visibility.Visible;
                }
                return null;
            }
            // A non-null value whose parameter matches none of the names above also ends here with
            // null.
            return null;
        }
        /// <summary>
        /// Bindings that use this converter must be one-way, since converting back always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotSupportedException();
        }
    }
}
