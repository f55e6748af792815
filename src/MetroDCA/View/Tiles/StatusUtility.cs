using System.Globalization;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml.Media.Imaging;
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.ViewModel;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    /// <summary>
    /// Texts and pictures (from /Images/Status/) of the device status: overall alert, toner levels
    /// and paper trays.
    /// </summary>
    public static class StatusUtility
    {
        /// <summary>
        /// The tray level the device status reports for a tray that is not valid.
        /// </summary>
        private const int InvalidTrayLevel = -2;

        /// <summary>
        /// The picture of an alert status, e.g. Status_WARNING.png.
        /// </summary>
        public static BitmapImage GetStatusImage(PrinterStatusData.AlertStatus status)
        {
            return ImageData.GetBitmapImage("Status_" + status + ".png", true);
        }

        /// <summary>
        /// The toner of one colour ("C", "M", "Y" or "K"): "name: level%" (or the unknown text for a
        /// level outside 0..100) and the picture of its level, e.g. Toner_K_50.png.
        /// </summary>
        public static StatusDisplayItem GetTonerForColor(int level, string localizedName, string code)
        {
            StatusDisplayItem item = new StatusDisplayItem();
            if (level < 0 || level > 100)
            {
                item.DisplayString = localizedName + ": " + new ResourceLoader("TextResources").GetString("IDS_UNKNOWN");
            }
            else
            {
                item.DisplayString = localizedName + ": " + level + NumberFormatInfo.CurrentInfo.PercentSymbol;
            }
            item.Image = ImageData.GetBitmapImage("Toner_" + code + "_" + GetLevelName(level) + ".png", true);
            return item;
        }

        /// <summary>
        /// The file name of a tray's picture, by its paper path and level, e.g. Tray_75.png or
        /// Tray_Bypass_OK.png.
        /// </summary>
        public static string GetTrayImageString(ValueEnum trayName, int trayLevel, ValueEnum paperPath)
        {
            string tray = (paperPath == ValueEnum.VAL_TRAY_PAPER_PATH_BYPASS) ? "Tray_Bypass_" : "Tray_";
            return tray + GetLevelName(trayLevel) + ".png";
        }

        /// <summary>
        /// A tray is shown unless the device reported it invalid.
        /// </summary>
        public static bool IsValidTray(LoadedStockData stockData)
        {
            return stockData.TrayLevel != InvalidTrayLevel;
        }

        /// <summary>
        /// -3 and -1 mean OK, 101 an error, any other level outside 0..100 unknown; a level is
        /// rounded down to a quarter (0, 25, 50, 75, 100).
        /// </summary>
        private static string GetLevelName(int level)
        {
            if (level == -3 || level == -1)
            {
                return "OK";
            }
            if (level == 101)
            {
                return "Error";
            }
            if (level < 0 || level > 100)
            {
                return "Unknown";
            }
            return ((level / 25) * 25).ToString();
        }
    }
}
