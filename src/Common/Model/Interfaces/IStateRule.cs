namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// A rule that gives its state id its action state while it applies.
    /// </summary>
    public interface IStateRule
    {
        string StateId { get; }

        StateEnum ActionState { get; }

        /// <summary>
        /// Returns the action state when the rule applies, UNRESTRICTED otherwise.
        /// </summary>
        StateEnum Evaluate();
    }
}
