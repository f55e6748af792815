// Stand-in for the Windows Runtime's XAML framework (no rendering): the XAML type metadata the app
// provides (IXamlMetadataProvider) and the content-property attribute the loader reads.
using System;

namespace Windows.UI.Xaml.Markup
{
    public interface IXamlType
    {
        Type UnderlyingType { get; }

        object ActivateInstance();
    }

    public interface IXamlMetadataProvider
    {
        IXamlType GetXamlType(string fullName);
    }

    public struct XmlnsDefinition
    {
    }

    /// <summary>
    /// The property that a XAML element's child elements (or text) set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public string Name;
    }
}
