// Stand-in for the Windows Runtime's XAML framework (no rendering): data binding. A binding reads
// its path from its source (DataContext, Source, RelativeSource Self or ElementName), follows the
// source's PropertyChanged and collection changes, and a two-way one writes changes back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;

namespace Windows.UI.Xaml.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, string language);

        object ConvertBack(object value, Type targetType, object parameter, string language);
    }

    /// <summary>
    /// Only OneWay and TwoWay exist here. The platform's enum also has OneTime, with the value 2.
    /// </summary>
    public enum BindingMode
    {
        OneWay = 1,
        TwoWay = 3,
    }

    public enum RelativeSourceMode
    {
        None = 0,
        Self = 2,
    }

    public sealed class RelativeSource : DependencyObject
    {
        public RelativeSourceMode Mode { get; set; }
    }

    public class BindingBase : DependencyObject
    {
    }

    public class Binding : BindingBase
    {
        public Binding()
        {
            Mode = BindingMode.OneWay;
        }

        public PropertyPath Path { get; set; }

        public object Source { get; set; }

        public RelativeSource RelativeSource { get; set; }

        public string ElementName { get; set; }

        public BindingMode Mode { get; set; }

        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }
    }

    /// <summary>
    /// A source collection as a view (what CollectionViewSource.View gives): its items, and its
    /// changes as they happen.
    /// </summary>
    public interface ICollectionView : IEnumerable, INotifyCollectionChanged
    {
    }

    public sealed class CollectionViewSource : DependencyObject
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(object), typeof(CollectionViewSource), null);

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public ICollectionView View { get; private set; }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            if (dp == SourceProperty)
            {
                View = newValue is IEnumerable ? new CollectionView((IEnumerable)newValue) : null;
            }
        }

        /// <summary>
        /// The view enumerates the source directly and attaches CollectionChanged handlers to the
        /// source itself, so handlers get the source as sender. Unlike the platform's collection
        /// view, it has no current item and no groups.
        /// </summary>
        private sealed class CollectionView : ICollectionView
        {
            private readonly IEnumerable _source;

            internal CollectionView(IEnumerable source)
            {
                _source = source;
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged
            {
                add
                {
                    if (_source is INotifyCollectionChanged)
                    {
                        ((INotifyCollectionChanged)_source).CollectionChanged += value;
                    }
                }
                remove
                {
                    if (_source is INotifyCollectionChanged)
                    {
                        ((INotifyCollectionChanged)_source).CollectionChanged -= value;
                    }
                }
            }

            public IEnumerator GetEnumerator()
            {
                return _source.GetEnumerator();
            }
        }
    }

    /// <summary>
    /// One binding on one target property: resolves the path, listens along it, and sets the
    /// target (and, two-way, the source).
    /// </summary>
    internal sealed class BindingExpression
    {
        private readonly DependencyObject _target;
        private readonly DependencyProperty _property;
        private readonly List<Action> _unsubscribe = new List<Action>();
        private object _leafObject;
        private string _leafMember;
        private object _leafIndex;
        private bool _resolved;

        internal BindingExpression(DependencyObject target, DependencyProperty property, Binding binding)
        {
            _target = target;
            _property = property;
            Binding = binding;
        }

        internal Binding Binding { get; private set; }

        internal bool IsUpdatingTarget { get; private set; }

        /// <summary>
        /// Whether the source depends on where the target is in the tree (DataContext or
        /// ElementName), so that the binding is read again when that changes.
        /// </summary>
        internal bool UsesDataContext
        {
            get { return Binding.Source == null && Binding.RelativeSource == null; }
        }

        internal void Attach()
        {
            Refresh();
        }

        internal void Detach()
        {
            foreach (Action unsubscribe in _unsubscribe)
            {
                unsubscribe();
            }
            _unsubscribe.Clear();
        }

        /// <summary>
        /// Reads the source again and sets the target.
        /// </summary>
        internal void Refresh()
        {
            Detach();
            object value = Resolve();
            if (_resolved && Binding.Converter != null)
            {
                value = Binding.Converter.Convert(value, _property.PropertyType, Binding.ConverterParameter, "");
            }
            else if (!_resolved)
            {
                value = _property.DefaultValue;
            }
            try
            {
                value = Markup.XamlLoader.ConvertValue(value, _property.PropertyType);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                value = _property.DefaultValue;
            }
            IsUpdatingTarget = true;
            try
            {
                _target.SetValueCore(_property, value);
            }
            finally
            {
                IsUpdatingTarget = false;
            }
        }

        /// <summary>
        /// Writes a value of the target back to the end of the path (two-way).
        /// </summary>
        internal void UpdateSource(object value)
        {
            if (!_resolved || _leafObject == null)
            {
                return;
            }
            if (Binding.Converter != null)
            {
                // ConvertBack gets typeof(object) as its target type here. The platform passes the
                // type of the bound source property.
                value = Binding.Converter.ConvertBack(value, typeof(object), Binding.ConverterParameter, "");
            }
            if (_leafIndex != null)
            {
                PropertyInfo indexer = FindIndexer(_leafObject.GetType(), _leafIndex.GetType());
                if (indexer != null)
                {
                    indexer.SetValue(_leafObject, Markup.XamlLoader.ConvertValue(value, indexer.PropertyType), new[] { _leafIndex });
                }
                return;
            }
            DependencyObject dependencyObject = _leafObject as DependencyObject;
            DependencyProperty dp = dependencyObject == null ? null : DependencyProperty.Find(_leafObject.GetType(), _leafMember);
            if (dp != null)
            {
                dependencyObject.SetValue(dp, Markup.XamlLoader.ConvertValue(value, dp.PropertyType));
                return;
            }
            PropertyInfo property = _leafObject.GetType().GetProperty(_leafMember);
            if (property != null && property.CanWrite)
            {
                property.SetValue(_leafObject, Markup.XamlLoader.ConvertValue(value, property.PropertyType));
            }
        }

        private object Resolve()
        {
            _resolved = false;
            _leafObject = null;
            object current;
            if (Binding.Source != null)
            {
                current = Binding.Source;
                CollectionViewSource viewSource = current as CollectionViewSource;
                if (viewSource != null)
                {
                    Listen(viewSource, CollectionViewSource.SourceProperty);
                    current = viewSource.View;
                }
            }
            else if (Binding.RelativeSource != null && Binding.RelativeSource.Mode == RelativeSourceMode.Self)
            {
                current = _target;
            }
            else if (Binding.ElementName != null)
            {
                current = FindElement(Binding.ElementName);
            }
            else
            {
                DependencyObject holder = _property == FrameworkElement.DataContextProperty ? _target.InheritanceParent : _target;
                current = holder == null ? null : holder.GetValue(FrameworkElement.DataContextProperty);
            }
            string path = Binding.Path == null ? "" : Binding.Path.Path;
            List<string> steps = SplitPath(path);
            if (steps.Count == 0)
            {
                _resolved = Binding.Source != null || Binding.RelativeSource != null || Binding.ElementName != null || current != null;
                return current;
            }
            for (int i = 0; i < steps.Count; i++)
            {
                if (current == null)
                {
                    return null;
                }
                bool found;
                current = Step(current, steps[i], out found);
                if (!found)
                {
                    return null;
                }
            }
            _resolved = true;
            return current;
        }

        private object FindElement(string name)
        {
            for (DependencyObject element = _target; element != null; element = element.InheritanceParent)
            {
                object found;
                if (element.NameScope != null && element.NameScope.TryGetValue(name, out found))
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The path's steps: "A.B[2].C" gives A, B, [2], C.
        /// </summary>
        private static List<string> SplitPath(string path)
        {
            List<string> steps = new List<string>();
            int start = 0;
            for (int i = 0; i <= path.Length; i++)
            {
                if (i == path.Length || path[i] == '.' || path[i] == '[')
                {
                    if (i > start)
                    {
                        steps.Add(path.Substring(start, i - start).Trim());
                    }
                    if (i < path.Length && path[i] == '[')
                    {
                        int end = path.IndexOf(']', i);
                        steps.Add(path.Substring(i, end - i + 1));
                        i = end;
                    }
                    start = i + 1;
                }
            }
            steps.RemoveAll(s => s.Length == 0);
            return steps;
        }

        private object Step(object source, string step, out bool found)
        {
            found = true;
            _leafObject = source;
            _leafIndex = null;
            _leafMember = step;
            if (step.StartsWith("["))
            {
                string key = step.Substring(1, step.Length - 2).Trim();
                ListenCollection(source);
                ListenProperty(source, "Item[]");
                int index;
                IList list = source as IList;
                if (list != null && int.TryParse(key, out index))
                {
                    _leafIndex = index;
                    found = index >= 0 && index < list.Count;
                    return found ? list[index] : null;
                }
                IDictionary dictionary = source as IDictionary;
                if (dictionary != null)
                {
                    _leafIndex = key;
                    found = dictionary.Contains(key);
                    return found ? dictionary[key] : null;
                }
                PropertyInfo indexer = int.TryParse(key, out index) ? FindIndexer(source.GetType(), typeof(int)) : null;
                _leafIndex = indexer != null ? (object)index : key;
                indexer = indexer ?? FindIndexer(source.GetType(), typeof(string));
                if (indexer == null)
                {
                    found = false;
                    return null;
                }
                try
                {
                    return indexer.GetValue(source, new[] { _leafIndex });
                }
                catch (TargetInvocationException)
                {
                    found = false;
                    return null;
                }
            }
            DependencyObject dependencyObject = source as DependencyObject;
            DependencyProperty dp = dependencyObject == null ? null : DependencyProperty.Find(source.GetType(), step);
            if (dp != null)
            {
                Listen(dependencyObject, dp);
                return dependencyObject.GetValue(dp);
            }
            PropertyInfo property = source.GetType().GetProperty(step, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.GetIndexParameters().Length == 0)
            {
                ListenProperty(source, step);
                try
                {
                    return property.GetValue(source);
                }
                catch (TargetInvocationException)
                {
                    found = false;
                    return null;
                }
            }
            IDictionary<string, object> map = source as IDictionary<string, object>;
            if (map != null)
            {
                ListenProperty(source, step);
                ListenCollection(source);
                object value;
                found = map.TryGetValue(step, out value);
                _leafIndex = step;
                return value;
            }
            found = false;
            return null;
        }

        private static PropertyInfo FindIndexer(Type type, Type keyType)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] parameters = property.GetIndexParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType == keyType)
                {
                    return property;
                }
            }
            return null;
        }

        private void Listen(DependencyObject source, DependencyProperty dp)
        {
            Action<DependencyObject, DependencyProperty> handler = (o, changed) =>
            {
                if (changed == dp)
                {
                    Refresh();
                }
            };
            source.PropertyValueChanged += handler;
            _unsubscribe.Add(() => source.PropertyValueChanged -= handler);
        }

        private void ListenProperty(object source, string name)
        {
            INotifyPropertyChanged notifier = source as INotifyPropertyChanged;
            if (notifier == null)
            {
                return;
            }
            PropertyChangedEventHandler handler = (o, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                {
                    Refresh();
                }
            };
            notifier.PropertyChanged += handler;
            _unsubscribe.Add(() => notifier.PropertyChanged -= handler);
        }

        private void ListenCollection(object source)
        {
            INotifyCollectionChanged notifier = source as INotifyCollectionChanged;
            if (notifier == null)
            {
                return;
            }
            NotifyCollectionChangedEventHandler handler = (o, e) => Refresh();
            notifier.CollectionChanged += handler;
            _unsubscribe.Add(() => notifier.CollectionChanged -= handler);
        }
    }
}
