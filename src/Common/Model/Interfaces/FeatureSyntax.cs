namespace Obrefen.Printers.Extensions.Common.Model.Interfaces
{
    /// <summary>
    /// The kind of value a feature holds, which decides its feature manager.
    /// </summary>
    public enum FeatureSyntax
    {
        BOOLEAN,
        DIMENSION,
        INTEGER,
        OPTION,
        /// <summary>
        /// Option features: the summary tiles switch on this name.
        /// </summary>
        OBJECT_NAME = OPTION,
        STRING
    }
}
