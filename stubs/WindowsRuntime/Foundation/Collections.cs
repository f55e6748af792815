// Stand-in for the Windows Runtime: Windows.Foundation.Collections' property set.
namespace Windows.Foundation.Collections
{
    /// <summary>
    /// A set of named values; a name that is not set reads as null.
    /// </summary>
    public interface IPropertySet
    {
        object this[string key] { get; set; }
    }
}
