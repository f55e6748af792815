using System.Xml.Linq;

using ObbeNo.DataModelIdsClr;

namespace Obrefen.Printers.Extensions.MetroDCA.Model.Interfaces
{
    /**
     * @interface IAnnotationUtility
     * 
     * @brief This Class holds the methods required to get the Annotation PrintTicket Entry 
     *        that can be used while creating the PrintTicket 
     */
    internal interface IAnnotationUtility
    {
        /**
         * @returns XElement
         * @brief Returns the Annotation PrintTicket entry
         */
        XElement GetAnnotationPrintTicketEntry();
    }
}
