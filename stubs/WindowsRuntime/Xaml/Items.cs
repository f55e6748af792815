// Stand-in for the Windows Runtime's XAML framework (no rendering): items controls and selectors.
// Each item gets a container (prepared through the overridable PrepareContainerForItemOverride,
// showing the item through ItemTemplate); selecting raises SelectionChanged.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Markup;

namespace Windows.UI.Xaml.Controls
{
    /// <summary>
    /// The items of an items control: its own, or a copy of ItemsSource kept in step with it.
    /// </summary>
    public sealed class ItemCollection : ObservableCollection<object>
    {
        internal ItemCollection()
        {
        }

        internal void ResetTo(IEnumerable items)
        {
            Items.Clear();
            if (items != null)
            {
                foreach (object item in items)
                {
                    Items.Add(item);
                }
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public sealed class ItemContainerGenerator
    {
        private readonly ItemsControl _owner;

        internal ItemContainerGenerator(ItemsControl owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The container made for the item; null when there is none.
        /// </summary>
        public DependencyObject ContainerFromItem(object item)
        {
            // This stub makes a container for every item as soon as the item is added, so one is
            // found even before the control is loaded or laid out. The platform generates
            // containers during layout, and ListView and GridView virtualize them, so there this
            // gives null for items that are not realized.
            int index = _owner.Items.IndexOf(item);
            return index >= 0 && index < _owner.Containers.Count ? _owner.Containers[index] : null;
        }
    }

    [ContentProperty(Name = "Items")]
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(ItemsControl), null);
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(ItemsControl), null);

        private readonly ItemCollection _items = new ItemCollection();
        private readonly List<DependencyObject> _containers = new List<DependencyObject>();
        private readonly ItemContainerGenerator _generator;

        public ItemsControl()
        {
            _generator = new ItemContainerGenerator(this);
            _items.CollectionChanged += ItemsCollectionChanged;
            // The theme's default template: setting Template to null and back re-applies it, which
            // prepares the item containers again.
            Template = new ControlTemplate();
        }

        public ItemCollection Items
        {
            get { return _items; }
        }

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public ItemContainerGenerator ItemContainerGenerator
        {
            get { return _generator; }
        }

        internal List<DependencyObject> Containers
        {
            get { return _containers; }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get
            {
                foreach (DependencyObject container in _containers)
                {
                    if (container is UIElement)
                    {
                        yield return (UIElement)container;
                    }
                }
            }
        }

        protected virtual DependencyObject GetContainerForItemOverride()
        {
            // A plain items control gets a ContentControl for each item in this stub, whereas the
            // platform's ItemsControl wraps each item in a ContentPresenter.
            return new ContentControl();
        }

        /// <summary>
        /// Gives the container the item as its DataContext and shows the item in it through
        /// ItemTemplate.
        /// </summary>
        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            if (element == item)
            {
                return;
            }
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
            {
                frameworkElement.DataContext = item;
            }
            ContentControl contentControl = element as ContentControl;
            if (contentControl != null)
            {
                contentControl.ContentTemplate = ItemTemplate;
                contentControl.Content = item;
            }
        }

        internal virtual void OnItemsChanged()
        {
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (dp == ItemsSourceProperty)
            {
                INotifyCollectionChanged oldSource = oldValue as INotifyCollectionChanged;
                if (oldSource != null)
                {
                    oldSource.CollectionChanged -= SourceCollectionChanged;
                }
                INotifyCollectionChanged newSource = newValue as INotifyCollectionChanged;
                if (newSource != null)
                {
                    newSource.CollectionChanged += SourceCollectionChanged;
                }
                _items.ResetTo(newValue as IEnumerable);
            }
            else if (dp == ItemTemplateProperty || dp == TemplateProperty)
            {
                RebuildContainers();
            }
        }

        private void SourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    _items.Insert(e.NewStartingIndex + i, e.NewItems[i]);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    _items.RemoveAt(e.OldStartingIndex);
                }
            }
            else
            {
                _items.ResetTo(ItemsSource as IEnumerable);
            }
        }

        private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    AddContainer(e.NewStartingIndex + i, e.NewItems[i]);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    RemoveContainer(e.OldStartingIndex);
                }
            }
            else
            {
                RebuildContainers();
                return;
            }
            OnItemsChanged();
        }

        private void RebuildContainers()
        {
            while (_containers.Count > 0)
            {
                RemoveContainer(_containers.Count - 1);
            }
            for (int i = 0; i < _items.Count; i++)
            {
                AddContainer(i, _items[i]);
            }
            OnItemsChanged();
        }

        private void AddContainer(int index, object item)
        {
            DependencyObject container = item is UIElement ? (DependencyObject)item : GetContainerForItemOverride();
            PrepareContainerForItemOverride(container, item);
            _containers.Insert(index, container);
            if (container is UIElement)
            {
                AddChild((UIElement)container);
            }
        }

        private void RemoveContainer(int index)
        {
            DependencyObject container = _containers[index];
            _containers.RemoveAt(index);
            if (container is UIElement)
            {
                RemoveChild((UIElement)container);
            }
        }
    }

    public class ListBox : Selector
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListBoxItem();
        }
    }

    public class ComboBox : Selector
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ComboBoxItem();
        }
    }

    /// <summary>
    /// Shows one item at a time, so it selects the first item as soon as there are items.
    /// </summary>
    public class FlipView : Selector
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new FlipViewItem();
        }

        internal override void OnItemsChanged()
        {
            base.OnItemsChanged();
            if (SelectedItem == null && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }
    }

    public class GridView : Selector
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewItem();
        }
    }

    public class ListView : Selector
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListViewItem();
        }
    }

    public class ListBoxItem : ContentControl
    {
    }

    public class ComboBoxItem : ContentControl
    {
    }

    public class FlipViewItem : ContentControl
    {
    }

    public class GridViewItem : ContentControl
    {
    }

    public class ListViewItem : ContentControl
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> AddedItems { get; private set; }

        public IList<object> RemovedItems { get; private set; }
    }
}

namespace Windows.UI.Xaml.Controls.Primitives
{
    /// <summary>
    /// An items control with one selected item: SelectedItem and SelectedIndex follow each other,
    /// and a change raises SelectionChanged. An item that is not among the items is not selected;
    /// removing the selected item clears the selection.
    /// </summary>
    public class Selector : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(Selector), null);
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(Selector), new PropertyMetadata(-1));

        private bool _syncing;

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public event SelectionChangedEventHandler SelectionChanged;

        internal override void OnItemsChanged()
        {
            object selected = SelectedItem;
            if (selected != null && !Items.Contains(selected))
            {
                SelectedItem = null;
            }
            else
            {
                Sync(SelectedIndexProperty, Items.IndexOf(selected));
            }
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (_syncing)
            {
                return;
            }
            if (dp == SelectedItemProperty)
            {
                if (newValue != null && !Items.Contains(newValue))
                {
                    Sync(SelectedItemProperty, oldValue);
                    return;
                }
                Sync(SelectedIndexProperty, Items.IndexOf(newValue));
                RaiseSelectionChanged(oldValue, newValue);
            }
            else if (dp == SelectedIndexProperty)
            {
                int index = (int)newValue;
                if (index < -1 || index >= Items.Count)
                {
                    Sync(SelectedIndexProperty, oldValue);
                    return;
                }
                object old = SelectedItem;
                object item = index < 0 ? null : Items[index];
                Sync(SelectedItemProperty, item);
                RaiseSelectionChanged(old, item);
            }
        }

        private void Sync(DependencyProperty dp, object value)
        {
            _syncing = true;
            try
            {
                SetValueCore(dp, value);
            }
            finally
            {
                _syncing = false;
            }
        }

        private void RaiseSelectionChanged(object oldItem, object newItem)
        {
            if (SelectionChanged != null && oldItem != newItem)
            {
                List<object> removed = new List<object>();
                List<object> added = new List<object>();
                if (oldItem != null)
                {
                    removed.Add(oldItem);
                }
                if (newItem != null)
                {
                    added.Add(newItem);
                }
                SelectionChanged(this, new SelectionChangedEventArgs(removed, added));
            }
        }
    }
}
