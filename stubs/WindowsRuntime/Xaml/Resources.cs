// Stand-in for the Windows Runtime's XAML framework (no rendering): resource dictionaries, styles
// and setters, and the data and control templates (held as XAML, created on demand).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Windows.UI.Xaml.Markup;

namespace Windows.UI.Xaml
{
    /// <summary>
    /// Resources by key.
    /// </summary>
    public class ResourceDictionary : DependencyObject, IEnumerable<KeyValuePair<object, object>>
    {
        private readonly Dictionary<object, object> _entries = new Dictionary<object, object>();

        public object this[object key]
        {
            get
            {
                object value;
                if (!TryGet(key, out value))
                {
                    throw new KeyNotFoundException("No resource with the key '" + key + "'.");
                }
                return value;
            }
            set
            {
                Add(key, value);
            }
        }

        public void Add(object key, object value)
        {
            _entries[key] = value;
            DependencyObject dependencyObject = value as DependencyObject;
            if (dependencyObject != null && !(dependencyObject is UIElement))
            {
                dependencyObject.ResourceOwner = ResourceOwner;
                dependencyObject.RefreshDataContextBindings();
            }
        }

        internal bool TryGet(object key, out object value)
        {
            return _entries.TryGetValue(key, out value);
        }

        internal override void RefreshDataContextBindings()
        {
            foreach (object value in _entries.Values)
            {
                DependencyObject dependencyObject = value as DependencyObject;
                if (dependencyObject != null && !(dependencyObject is UIElement))
                {
                    dependencyObject.ResourceOwner = ResourceOwner;
                    dependencyObject.RefreshDataContextBindings();
                }
            }
        }

        public IEnumerator<KeyValuePair<object, object>> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SetterBase : DependencyObject
    {
    }

    [ContentProperty(Name = "Value")]
    public sealed class Setter : SetterBase
    {
        public DependencyProperty Property { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// Property values for elements of a type; setting an element's Style gives it these values
    /// (below its own local values).
    /// </summary>
    [ContentProperty(Name = "Setters")]
    public sealed class Style : DependencyObject
    {
        private readonly List<SetterBase> _setters = new List<SetterBase>();

        public Type TargetType { get; set; }

        public IList<SetterBase> Setters
        {
            get { return _setters; }
        }

        internal Dictionary<DependencyProperty, object> Values()
        {
            Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
            foreach (SetterBase setterBase in _setters)
            {
                Setter setter = setterBase as Setter;
                if (setter != null && setter.Property != null)
                {
                    values[setter.Property] = XamlLoader.ConvertValue(setter.Value, setter.Property.PropertyType);
                }
            }
            return values;
        }
    }

    /// <summary>
    /// A piece of XAML kept as markup; each use creates a fresh tree from it.
    /// </summary>
    public class FrameworkTemplate : DependencyObject
    {
        internal XamlTemplateContent Content { get; set; }
    }

    [ContentProperty(Name = "Content")]
    public sealed class DataTemplate : FrameworkTemplate
    {
        /// <summary>
        /// A new tree of the template's elements, with its own name scope.
        /// </summary>
        public DependencyObject LoadContent()
        {
            return Content == null ? null : Content.Create();
        }
    }

    /// <summary>
    /// The markup of a template and where it was written (its XAML scope's component and the
    /// resources visible there).
    /// </summary>
    internal sealed class XamlTemplateContent
    {
        internal XElement Element { get; set; }

        internal XamlLoader Loader { get; set; }

        internal List<object> Ancestors { get; set; }

        internal DependencyObject Create()
        {
            return (DependencyObject)Loader.CreateTemplateContent(this);
        }
    }
}
