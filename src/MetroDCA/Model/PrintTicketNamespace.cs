/*
 * Lists print ticket namespace kinds, with implicit values zero through five.
 */
using System.Xml.Linq;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    internal enum PrintTicketNamespace
    {
        PSK,
        NS0000,
        XSI,
        XSD,
        PSF,
        PSKV11
    };
}
