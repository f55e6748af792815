namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// Told when the state of a state id it listens to changes.
    /// </summary>
    public interface IStateChangeListener
    {
        void OnStateChanged(string stateId, StateEnum eState);
    }
}
