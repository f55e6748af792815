// Stand-in for the Windows Runtime's XAML framework (no rendering): dependency properties and the
// value store of every XAML object, with DataContext inherited from the parent element.
using System.Collections.Generic;
using Windows.UI.Core;
using Windows.UI.Xaml.Data;

namespace Windows.UI.Xaml
{
    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public object DefaultValue { get; private set; }
    }

    /// <summary>
    /// A named property of a XAML type, whose values live in each object's value store.
    /// </summary>
    public sealed class DependencyProperty
    {
        private static readonly Dictionary<string, DependencyProperty> _registered = new Dictionary<string, DependencyProperty>();
        private readonly PropertyMetadata _metadata;

        private DependencyProperty(string name, global::System.Type propertyType, global::System.Type ownerType, PropertyMetadata metadata)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
            _metadata = metadata;
        }

        internal string Name { get; private set; }

        internal global::System.Type PropertyType { get; private set; }

        internal global::System.Type OwnerType { get; private set; }

        /// <summary>
        /// DataContext's value is inherited from the parent element when not set.
        /// </summary>
        internal bool Inherits { get; set; }

        public static DependencyProperty Register(string name, global::System.Type propertyType, global::System.Type ownerType, PropertyMetadata typeMetadata)
        {
            return Add(new DependencyProperty(name, propertyType, ownerType, typeMetadata));
        }

        public static DependencyProperty RegisterAttached(string name, global::System.Type propertyType, global::System.Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Add(new DependencyProperty(name, propertyType, ownerType, defaultMetadata));
        }

        /// <summary>
        /// The property of that name declared on the type or one of its bases (or, for an
        /// attached property, on the owner type); null when there is none.
        /// </summary>
        internal static DependencyProperty Find(global::System.Type type, string name)
        {
            for (global::System.Type t = type; t != null; t = t.BaseType)
            {
                global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                DependencyProperty property;
                lock (_registered)
                {
                    if (_registered.TryGetValue(t.FullName + "." + name, out property))
                    {
                        return property;
                    }
                }
            }
            return null;
        }

        internal object DefaultValue
        {
            get
            {
                if (_metadata != null && _metadata.DefaultValue != null)
                {
                    return _metadata.DefaultValue;
                }
                return PropertyType.IsValueType && global::System.Nullable.GetUnderlyingType(PropertyType) == null ? global::System.Activator.CreateInstance(PropertyType) : null;
            }
        }

        private static DependencyProperty Add(DependencyProperty property)
        {
            lock (_registered)
            {
                _registered[property.OwnerType.FullName + "." + property.Name] = property;
            }
            return property;
        }
    }

    /// <summary>
    /// An object with a store of dependency property values: local values, then the values of
    /// its style, then (for inherited properties) the parent's, then the default.
    /// </summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();
        private Dictionary<DependencyProperty, object> _styleValues;
        private Dictionary<DependencyProperty, object> _animatedValues;
        private Dictionary<DependencyProperty, BindingExpression> _bindings;
        private readonly CoreDispatcher _dispatcher = Window.Current.Dispatcher;

        /// <summary>
        /// The names of the XAML scope this object was loaded in (FindName, storyboard targets).
        /// </summary>
        internal Dictionary<string, object> NameScope { get; set; }

        /// <summary>
        /// Where an unset inherited value (DataContext) comes from: the parent element, or the
        /// element whose resources hold this object.
        /// </summary>
        internal virtual DependencyObject InheritanceParent
        {
            get { return ResourceOwner; }
        }

        internal DependencyObject ResourceOwner { get; set; }

        /// <summary>
        /// The dispatcher of the UI thread this object was created on.
        /// </summary>
        public CoreDispatcher Dispatcher
        {
            get { return _dispatcher; }
        }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (_animatedValues != null && _animatedValues.TryGetValue(dp, out value))
            {
                return value;
            }
            if (_values.TryGetValue(dp, out value))
            {
                return value;
            }
            if (_styleValues != null && _styleValues.TryGetValue(dp, out value))
            {
                return value;
            }
            if (dp.Inherits && InheritanceParent != null)
            {
                return InheritanceParent.GetValue(dp);
            }
            return dp.DefaultValue;
        }

        /// <summary>
        /// Sets the local value. A one-way binding on the property is replaced; a two-way one
        /// stays and writes every change back to its source.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            BindingExpression binding;
            if (_bindings != null && _bindings.TryGetValue(dp, out binding) && !binding.IsUpdatingTarget && binding.Binding.Mode != BindingMode.TwoWay)
            {
                binding.Detach();
                _bindings.Remove(dp);
            }
            SetValueCore(dp, value);
        }

        internal bool HasLocalValue(DependencyProperty dp)
        {
            return _values.ContainsKey(dp);
        }

        internal void SetValueCore(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            _values[dp] = value;
            Changed(dp, old, value);
        }

        /// <summary>
        /// Replaces the values that come from a style.
        /// </summary>
        internal void SetStyleValues(Dictionary<DependencyProperty, object> values)
        {
            List<DependencyProperty> touched = new List<DependencyProperty>(values.Keys);
            if (_styleValues != null)
            {
                touched.AddRange(_styleValues.Keys);
            }
            Dictionary<DependencyProperty, object> olds = new Dictionary<DependencyProperty, object>();
            foreach (DependencyProperty dp in touched)
            {
                olds[dp] = GetValue(dp);
            }
            _styleValues = values;
            foreach (KeyValuePair<DependencyProperty, object> old in olds)
            {
                Changed(old.Key, old.Value, GetValue(old.Key));
            }
        }

        /// <summary>
        /// The value a storyboard holds on the property (above the local value) until stopped.
        /// </summary>
        internal void SetAnimatedValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            if (_animatedValues == null)
            {
                _animatedValues = new Dictionary<DependencyProperty, object>();
            }
            _animatedValues[dp] = value;
            Changed(dp, old, value);
        }

        internal void ClearAnimatedValue(DependencyProperty dp)
        {
            if (_animatedValues != null && _animatedValues.ContainsKey(dp))
            {
                object old = GetValue(dp);
                _animatedValues.Remove(dp);
                Changed(dp, old, GetValue(dp));
            }
        }

        internal void SetBindingExpression(DependencyProperty dp, BindingExpression expression)
        {
            if (_bindings == null)
            {
                _bindings = new Dictionary<DependencyProperty, BindingExpression>();
            }
            BindingExpression old;
            if (_bindings.TryGetValue(dp, out old))
            {
                old.Detach();
            }
            _bindings[dp] = expression;
            expression.Attach();
        }

        /// <summary>
        /// Re-reads the bindings that take their source from DataContext (called when the
        /// inherited DataContext may have changed).
        /// </summary>
        internal virtual void RefreshDataContextBindings()
        {
            if (_bindings == null)
            {
                return;
            }
            foreach (BindingExpression binding in new List<BindingExpression>(_bindings.Values))
            {
                if (binding.UsesDataContext)
                {
                    binding.Refresh();
                }
            }
        }

        /// <summary>
        /// Raised when a dependency property's effective value changes.
        /// </summary>
        internal event global::System.Action<DependencyObject, DependencyProperty> PropertyValueChanged;

        private void Changed(DependencyProperty dp, object oldValue, object newValue)
        {
            if (Equals(oldValue, newValue))
            {
                return;
            }
            OnValueChanged(dp, oldValue, newValue);
            BindingExpression binding;
            if (_bindings != null && _bindings.TryGetValue(dp, out binding) && !binding.IsUpdatingTarget && binding.Binding.Mode == BindingMode.TwoWay)
            {
                binding.UpdateSource(GetValue(dp));
            }
            if (PropertyValueChanged != null)
            {
                PropertyValueChanged(this, dp);
            }
        }

        internal virtual void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
        }
    }
}
