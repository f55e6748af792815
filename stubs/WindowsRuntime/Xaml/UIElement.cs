// Stand-in for the Windows Runtime's XAML framework (no rendering): UIElement and FrameworkElement,
// the element tree (Parent, Loaded / Unloaded while in the window's tree), plain sizes, and the
// layout passes that raise LayoutUpdated.
using System;
using System.Collections.Generic;
using System.Threading;
using Windows.Foundation;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;

namespace Windows.UI.Xaml
{
    /// <summary>
    /// Imitates XAML's element classes without rendering. AddChild and RemoveChild keep each
    /// element's parent, refresh the inherited DataContext bindings and raise Loaded or Unloaded
    /// for subtrees that enter or leave the window's tree. Property changes, tree changes and
    /// Arrange only mark layout as due. LayoutManager then raises LayoutUpdated on each listening
    /// element once the UI thread's queue has emptied, for at most ten passes in a row.
    /// </summary>
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs
    {
        public RoutedEventArgs()
        {
        }

        public object OriginalSource { get; internal set; }
    }

    public enum Visibility
    {
        Visible = 0,
        Collapsed = 1,
    }

    public enum FlowDirection
    {
        LeftToRight = 0,
        RightToLeft = 1,
    }

    public enum HorizontalAlignment
    {
        /// <summary>
        /// The real enum also has Left (0) and Center (1); they are absent in this stub, while
        /// Right and Stretch keep their real values.
        /// </summary>
        Right = 2,
        Stretch = 3,
    }

    public enum VerticalAlignment
    {
        /// <summary>
        /// The real enum also has Center (1); it is absent in this stub, while Top, Bottom and
        /// Stretch keep their real values.
        /// </summary>
        Top = 0,
        Bottom = 2,
        Stretch = 3,
    }

    public class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));
        public static readonly DependencyProperty IsHitTestVisibleProperty =
            DependencyProperty.Register("IsHitTestVisible", typeof(bool), typeof(UIElement), new PropertyMetadata(true));

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public bool IsHitTestVisible
        {
            get { return (bool)GetValue(IsHitTestVisibleProperty); }
            set { SetValue(IsHitTestVisibleProperty, value); }
        }

        /// <summary>
        /// Always an empty size in this stub. A real element reports the size its last Measure
        /// worked out.
        /// </summary>
        public Size DesiredSize
        {
            get { return new Size(); }
        }

        public event PointerEventHandler PointerPressed;

        public event PointerEventHandler PointerReleased;

        /// <summary>
        /// This stub never raises PointerEntered or PointerExited. A real element raises them as
        /// the pointer moves in and out of it.
        /// </summary>
        public event PointerEventHandler PointerEntered;

        public event PointerEventHandler PointerExited;

        public event RoutedEventHandler LostFocus;

        /// <summary>
        /// The element that holds this one (panel, content owner, items control); null at a root.
        /// </summary>
        internal DependencyObject ParentObject { get; private set; }

        internal override DependencyObject InheritanceParent
        {
            get { return ParentObject ?? base.InheritanceParent; }
        }

        internal bool IsLoadedInWindow { get; private set; }

        /// <summary>
        /// The elements this one holds, in order (what VisualTreeHelper walks).
        /// </summary>
        internal virtual IEnumerable<UIElement> ChildElements
        {
            get { return new UIElement[0]; }
        }

        /// <summary>
        /// Nothing to measure: ActualHeight is worked out whenever it is read.
        /// </summary>
        public void Measure(Size availableSize)
        {
        }

        /// <summary>
        /// Places nothing in this stub and only marks a layout pass as due. The real call positions
        /// the element within the rectangle.
        /// </summary>
        public void Arrange(Rect finalRect)
        {
            LayoutManager.Invalidate();
        }

        /// <summary>
        /// Does nothing in this stub, which tracks no pointer capture. The real call releases every
        /// capture the element holds.
        /// </summary>
        public void ReleasePointerCaptures()
        {
        }

        internal void AddChild(UIElement child)
        {
            if (child.ParentObject != null && child.ParentObject != this)
            {
                throw new global::System.InvalidOperationException("Element is already the child of another element.");
            }
            child.ParentObject = this;
            child.OnInheritedDataContextChanged();
            if (IsLoadedInWindow)
            {
                child.SetLoaded(true);
            }
            LayoutManager.Invalidate();
        }

        internal void RemoveChild(UIElement child)
        {
            if (child.ParentObject != this)
            {
                return;
            }
            child.ParentObject = null;
            child.OnInheritedDataContextChanged();
            if (child.IsLoadedInWindow)
            {
                child.SetLoaded(false);
            }
            LayoutManager.Invalidate();
        }

        /// <summary>
        /// Takes one child (if any) out and puts the other (if any) in its place.
        /// </summary>
        internal void ReplaceChild(UIElement oldChild, UIElement newChild)
        {
            if (oldChild != null)
            {
                RemoveChild(oldChild);
            }
            if (newChild != null)
            {
                AddChild(newChild);
            }
        }

        /// <summary>
        /// Marks this subtree as in (or out of) the window's tree, raising Loaded or Unloaded.
        /// </summary>
        internal void SetLoaded(bool loaded)
        {
            if (IsLoadedInWindow == loaded)
            {
                return;
            }
            IsLoadedInWindow = loaded;
            if (loaded)
            {
                OnLoadedChanged(true);
            }
            foreach (UIElement child in new List<UIElement>(ChildElements))
            {
                child.SetLoaded(loaded);
            }
            if (!loaded)
            {
                OnLoadedChanged(false);
            }
        }

        internal virtual void OnLoadedChanged(bool loaded)
        {
        }

        /// <summary>
        /// The DataContext this element would inherit may have changed: re-read the bindings that
        /// use it, here and below.
        /// </summary>
        internal void OnInheritedDataContextChanged()
        {
            RefreshDataContextBindings();
            FrameworkElement element = this as FrameworkElement;
            if (element != null && element.HasResources)
            {
                element.Resources.RefreshDataContextBindings();
            }
            foreach (UIElement child in new List<UIElement>(ChildElements))
            {
                if (child.HasLocalValue(FrameworkElement.DataContextProperty))
                {
                    child.RefreshDataContextBindings();
                }
                else
                {
                    child.OnInheritedDataContextChanged();
                }
            }
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            LayoutManager.Invalidate();
        }

        internal void RaisePointerPressed(PointerRoutedEventArgs e)
        {
            if (PointerPressed != null)
            {
                PointerPressed(this, e);
            }
        }

        internal void RaisePointerReleased(PointerRoutedEventArgs e)
        {
            if (PointerReleased != null)
            {
                PointerReleased(this, e);
            }
        }

        internal void RaiseLostFocus()
        {
            if (LostFocus != null)
            {
                LostFocus(this, new RoutedEventArgs { OriginalSource = this });
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), null);
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MarginProperty =
            DependencyProperty.Register("Margin", typeof(Thickness), typeof(FrameworkElement), null);
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(FrameworkElement), new PropertyMetadata(""));
        public static readonly DependencyProperty TagProperty =
            DependencyProperty.Register("Tag", typeof(object), typeof(FrameworkElement), null);
        public static readonly DependencyProperty StyleProperty =
            DependencyProperty.Register("Style", typeof(Style), typeof(FrameworkElement), null);
        /// <summary>
        /// The real FlowDirection is inherited by child elements. This stub does not mark it as
        /// inherited, so a child keeps the LeftToRight default whatever its parent's direction is.
        /// </summary>
        public static readonly DependencyProperty FlowDirectionProperty =
            DependencyProperty.Register("FlowDirection", typeof(FlowDirection), typeof(FrameworkElement), null);
        public static readonly DependencyProperty HorizontalAlignmentProperty =
            DependencyProperty.Register("HorizontalAlignment", typeof(HorizontalAlignment), typeof(FrameworkElement), new PropertyMetadata(HorizontalAlignment.Stretch));
        public static readonly DependencyProperty VerticalAlignmentProperty =
            DependencyProperty.Register("VerticalAlignment", typeof(VerticalAlignment), typeof(FrameworkElement), new PropertyMetadata(VerticalAlignment.Stretch));

        private ResourceDictionary _resources;
        private event EventHandler<object> _layoutUpdated;

        static FrameworkElement()
        {
            DataContextProperty.Inherits = true;
        }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public object Tag
        {
            get { return GetValue(TagProperty); }
            set { SetValue(TagProperty, value); }
        }

        public Style Style
        {
            get { return (Style)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        public FlowDirection FlowDirection
        {
            get { return (FlowDirection)GetValue(FlowDirectionProperty); }
            set { SetValue(FlowDirectionProperty, value); }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalAlignmentProperty); }
            set { SetValue(HorizontalAlignmentProperty, value); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalAlignmentProperty); }
            set { SetValue(VerticalAlignmentProperty, value); }
        }

        public DependencyObject Parent
        {
            get { return ParentObject; }
        }

        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null)
                {
                    _resources = new ResourceDictionary();
                    _resources.ResourceOwner = this;
                }
                return _resources;
            }
            set
            {
                _resources = value;
                if (value != null)
                {
                    value.ResourceOwner = this;
                    value.RefreshDataContextBindings();
                }
            }
        }

        internal bool HasResources
        {
            get { return _resources != null; }
        }

        /// <summary>
        /// The set Height, or else what the visible children take; 0 when collapsed.
        /// </summary>
        public double ActualHeight
        {
            // Unlike the real value, which comes from layout, this stub works it out on each read.
            // For example, children 20 and 30 high, each with a top margin of 5, give 25 + 35 = 60
            // in a vertical stack panel and max(25, 35) = 35 elsewhere.
            get
            {
                if (Visibility == Visibility.Collapsed)
                {
                    return 0;
                }
                if (!double.IsNaN(Height))
                {
                    return Height;
                }
                double height = 0;
                foreach (UIElement child in ChildElements)
                {
                    FrameworkElement element = child as FrameworkElement;
                    if (element == null)
                    {
                        continue;
                    }
                    double childHeight = element.ActualHeight + element.Margin.Top + element.Margin.Bottom;
                    height = StacksChildren ? height + childHeight : global::System.Math.Max(height, childHeight);
                }
                return height;
            }
        }

        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        /// <summary>
        /// Raised after each layout pass of the stand-in's screen.
        /// </summary>
        public event EventHandler<object> LayoutUpdated
        {
            add
            {
                _layoutUpdated += value;
                LayoutManager.Subscribe(this);
            }
            remove
            {
                _layoutUpdated -= value;
                if (_layoutUpdated == null)
                {
                    LayoutManager.Unsubscribe(this);
                }
            }
        }

        public void SetBinding(DependencyProperty dp, BindingBase binding)
        {
            SetBindingExpression(dp, new BindingExpression(this, dp, (Binding)binding));
        }

        /// <summary>
        /// The object of that x:Name in the XAML name scope this element belongs to (or the
        /// nearest one above it).
        /// </summary>
        public object FindName(string name)
        {
            for (DependencyObject element = this; element != null; element = element is UIElement ? ((UIElement)element).ParentObject : null)
            {
                object found;
                if (element.NameScope != null && element.NameScope.TryGetValue(name, out found))
                {
                    return found;
                }
            }
            return null;
        }

        internal void RaiseLayoutUpdated()
        {
            EventHandler<object> handler = _layoutUpdated;
            if (handler != null)
            {
                handler(this, null);
            }
        }

        /// <summary>
        /// Unloaded is raised at once; Loaded, as on Windows, once the UI thread has finished its
        /// current work (so after the page's OnNavigatedTo), if the element is still in the tree.
        /// </summary>
        internal override void OnLoadedChanged(bool loaded)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (loaded && context != null)
            {
                context.Post(state => RaiseLoaded(), null);
            }
            else if (loaded)
            {
                RaiseLoaded();
            }
            else if (Unloaded != null)
            {
                Unloaded(this, new RoutedEventArgs { OriginalSource = this });
            }
        }

        private void RaiseLoaded()
        {
            if (IsLoadedInWindow && Loaded != null)
            {
                Loaded(this, new RoutedEventArgs { OriginalSource = this });
            }
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (dp == DataContextProperty)
            {
                OnInheritedDataContextChanged();
            }
            else if (dp == StyleProperty)
            {
                Style style = (Style)newValue;
                SetStyleValues(style == null ? new Dictionary<DependencyProperty, object>() : style.Values());
            }
        }

        /// <summary>
        /// Whether the children are laid out one below another (a vertical stack panel).
        /// </summary>
        internal virtual bool StacksChildren
        {
            get { return false; }
        }
    }

    /// <summary>
    /// The stand-in's layout passes: after the tree or a size changes, the host runs a pass when
    /// its UI thread is idle, which raises LayoutUpdated on every element that listens.
    /// </summary>
    internal static class LayoutManager
    {
        private static readonly List<FrameworkElement> _subscribers = new List<FrameworkElement>();
        private static bool _dirty;

        internal static void Subscribe(FrameworkElement element)
        {
            lock (_subscribers)
            {
                if (!_subscribers.Contains(element))
                {
                    _subscribers.Add(element);
                }
            }
            _dirty = true;
        }

        internal static void Unsubscribe(FrameworkElement element)
        {
            lock (_subscribers)
            {
                _subscribers.Remove(element);
            }
        }

        internal static void Invalidate()
        {
            _dirty = true;
        }

        /// <summary>
        /// Forgets the listeners of a previous app run.
        /// </summary>
        internal static void Reset()
        {
            lock (_subscribers)
            {
                _subscribers.Clear();
            }
        }

        /// <summary>
        /// Runs layout passes while something changed (at most a few in a row). Returns whether
        /// any pass ran.
        /// </summary>
        internal static bool Run()
        {
            bool ran = false;
            for (int pass = 0; pass < 10 && _dirty; pass++)
            {
                _dirty = false;
                ran = true;
                List<FrameworkElement> subscribers;
                lock (_subscribers)
                {
                    subscribers = new List<FrameworkElement>(_subscribers);
                }
                foreach (FrameworkElement element in subscribers)
                {
                    element.RaiseLayoutUpdated();
                }
            }
            _dirty = false;
            return ran;
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength)
            : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }

    public enum GridUnitType
    {
        Auto = 0,
        Pixel = 1,
        Star = 2,
    }

    public struct GridLength
    {
        public GridLength(double pixels)
            : this(pixels, GridUnitType.Pixel)
        {
        }

        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public static GridLength Auto
        {
            get { return new GridLength(1, GridUnitType.Auto); }
        }

        public double Value { get; private set; }

        public GridUnitType GridUnitType { get; private set; }
    }

    public sealed class PropertyPath
    {
        public PropertyPath(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
