/*
 * Holds one loaded paper stock for display in a list: the raw device record, its size, type and
 * color display strings, and two images. Everything except IsSelected is fixed at construction.
 * The owning tile sets and clears the selection flag. ColorVisibility lets a bound view hide the
 * color text.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Imaging;

namespace Obrefen.Printers.Extensions.MetroDCA.View.Tiles
{
    public class LoadedStock

    {
        public LoadedStock(global::Obrefen.Printers.Extensions.Common.ViewModel.LoadedStockData stockData,
            string size,
            string type,
            string color,
            BitmapImage baseImage,
            BitmapImage overlayImage)
        {
            StockData = stockData;
            Size = size;
            Type = type;
            Color = color;
            BaseImage = baseImage;
            OverlayImage = overlayImage;
            IsSelected = false;
        }

        public global::Obrefen.Printers.Extensions.Common.ViewModel.LoadedStockData StockData
        {
            get;
            private set;
        }

        public string Size
        {
            get;
            private set;
        }

        public string Type
        {
            get;
            private set;
        }

        public string Color
        {
            get;
            private set;
        }

        public BitmapImage BaseImage
        {
            get;
            private set;
        }

        public BitmapImage OverlayImage
        {
            get;
            private set;
        }

        public bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Collapsed when Color is null or empty and Visible otherwise, so a stock with no color
        /// string shows no color label.
        /// </summary>
        public Windows.UI.Xaml.Visibility ColorVisibility
        {
            get
            {
                if (Color == null)
                    return Windows.UI.Xaml.Visibility.Collapsed;

                if (Color.Length <= 0)
                {
                    return Windows.UI.Xaml.Visibility.Collapsed;
                }
                else
                {
                    return Windows.UI.Xaml.Visibility.Visible;
                }

            }
        }
        /// <summary>
        /// Orders the fields as size, color, type, so an empty color gives, for example, "A4, ,
        /// Plain".
        /// </summary>
        public override string ToString()
        {

            return Size + ", " + Color + ", " + Type;
        }
    }
}
