namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// The state that state rules give a state id. UNRESTRICTED means no rule applies.
    /// </summary>
    public enum StateEnum
    {
        UNRESTRICTED,
        DISABLED,
        ENABLED,
        HIDDEN,
        INVALID,
        REQUIRED,
        SYNCED
    }
}
