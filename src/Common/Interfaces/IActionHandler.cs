using Obrefen.Printers.Extensions.Common.Data;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// Routes actions to the takers registered for their requests.
    /// </summary>
    public interface IActionHandler
    {
        void RegisterActionTaker(ActionRequest request, IActionTaker actionTaker);

        bool TakeAction(ActionData action);
    }
}
