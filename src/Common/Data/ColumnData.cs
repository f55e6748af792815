/*
 * Holds one layout column's width, alignment and optional vertical spacing; setVerticalSpacing
 * parses text into the spacing and clears it for null or empty input, while non-numeric text makes
 * int.Parse throw.
 */
using Obrefen.Printers.Extensions.Common.Localization;
using System;
using Obrefen.Printers.Extensions.Common.Logging;

namespace Obrefen.Printers.Extensions.Common.Data
{
    public class ColumnData
    {
        public string Width { get; set; }
        public int? VerticalSpacing { get; set; }
        public string HorizontalAlignment { get; set; }

        public void setVerticalSpacing(string val){
            if (!String.IsNullOrEmpty(val))
            {
                VerticalSpacing = int.Parse(val);
            }
            else
            {
                VerticalSpacing = null;
            }
        }
    }
}
