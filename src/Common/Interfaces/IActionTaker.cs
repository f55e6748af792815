using Obrefen.Printers.Extensions.Common.Data;

namespace Obrefen.Printers.Extensions.Common.Interfaces
{
    /// <summary>
    /// Carries out the actions registered for it with the ActionCenter.
    /// </summary>
    public interface IActionTaker
    {
        bool TakeAction(ActionData actionData);
    }
}
