/*
 * Holds toner level values. Black is required. Cyan, magenta and yellow are nullable and stay null
 * when the constructor gets only black, so null means no value was supplied.
 */
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.ViewModel.Interfaces;
using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.Common.ViewModel
{
    public class TonerData
    {
        public int? Cyan;
        public int Black;
        public int? Magenta;
        public int? Yellow;

        public TonerData(int black, int? cyan = null, int? magenta = null, int? yellow = null)
        {
            Black = black;
            Cyan = cyan;
            Magenta = magenta;
            Yellow = yellow;
        }
    }
}
