// Stand-in for the Windows Runtime's XAML framework (no rendering): the controls and panels the app
// and its views use, holding their values and raising their events when those change.
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace Windows.UI.Xaml.Controls
{
    public enum Orientation
    {
        Vertical = 0,
        Horizontal = 1,
    }

    public class Control : FrameworkElement
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));
        public static readonly DependencyProperty TemplateProperty =
            DependencyProperty.Register("Template", typeof(ControlTemplate), typeof(Control), null);

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public ControlTemplate Template
        {
            get { return (ControlTemplate)GetValue(TemplateProperty); }
            set { SetValue(TemplateProperty, value); }
        }
    }

    /// <summary>
    /// A template of a control, held and not applied (nothing is drawn).
    /// </summary>
    public sealed class ControlTemplate : FrameworkTemplate
    {
    }

    /// <summary>
    /// Shows its Content: an element as its child, or any other object through ContentTemplate
    /// (a fresh tree whose DataContext is the content), or else as text.
    /// </summary>
    [ContentProperty(Name = "Content")]
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), null);
        public static readonly DependencyProperty ContentTemplateProperty =
            DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(ContentControl), null);

        private UIElement _child;

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get { return _child == null ? new UIElement[0] : new[] { _child }; }
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (dp == ContentProperty || dp == ContentTemplateProperty)
            {
                if (_child != null)
                {
                    UIElement old = _child;
                    _child = null;
                    RemoveChild(old);
                }
                object content = Content;
                if (content is UIElement)
                {
                    _child = (UIElement)content;
                }
                else if (content != null && ContentTemplate != null)
                {
                    _child = ContentTemplate.LoadContent() as UIElement;
                    if (_child is FrameworkElement)
                    {
                        ((FrameworkElement)_child).DataContext = content;
                    }
                }
                if (_child != null)
                {
                    AddChild(_child);
                }
            }
        }
    }

    [ContentProperty(Name = "Content")]
    public class UserControl : Control
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(UIElement), typeof(UserControl), null);

        public UIElement Content
        {
            get { return (UIElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get { return Content == null ? new UIElement[0] : new[] { Content }; }
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (dp == ContentProperty)
            {
                ReplaceChild((UIElement)oldValue, (UIElement)newValue);
            }
        }
    }

    public class Page : UserControl
    {
        public static readonly DependencyProperty FrameProperty =
            DependencyProperty.Register("Frame", typeof(Frame), typeof(Page), null);
        public static readonly DependencyProperty BottomAppBarProperty =
            DependencyProperty.Register("BottomAppBar", typeof(AppBar), typeof(Page), null);

        public Frame Frame
        {
            get { return (Frame)GetValue(FrameProperty); }
            internal set { SetValue(FrameProperty, value); }
        }

        public AppBar BottomAppBar
        {
            get { return (AppBar)GetValue(BottomAppBarProperty); }
            set { SetValue(BottomAppBarProperty, value); }
        }

        /// <summary>
        /// The content, then the app bar (which the stand-in's screen shows below the page).
        /// </summary>
        internal override IEnumerable<UIElement> ChildElements
        {
            get
            {
                List<UIElement> children = new List<UIElement>(base.ChildElements);
                if (BottomAppBar != null)
                {
                    children.Add(BottomAppBar);
                }
                return children;
            }
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (dp == BottomAppBarProperty)
            {
                ReplaceChild((UIElement)oldValue, (UIElement)newValue);
            }
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    /// <summary>
    /// Shows one page at a time: Navigate creates the page and hands it the parameter; the pages
    /// navigated away from are kept (as type and parameter) for GoBack.
    /// </summary>
    public class Frame : ContentControl
    {
        private readonly List<KeyValuePair<Type, object>> _backStack = new List<KeyValuePair<Type, object>>();
        private object _parameter;

        public Type CurrentSourcePageType { get; private set; }

        public bool CanGoBack
        {
            get { return _backStack.Count > 0; }
        }

        /// <summary>
        /// Always returns true and only calls OnNavigatedTo on the new page. The platform's Frame
        /// also calls OnNavigatingFrom and OnNavigatedFrom on the page being left.
        /// </summary>
        public bool Navigate(Type sourcePageType, object parameter)
        {
            if (CurrentSourcePageType != null)
            {
                _backStack.Add(new KeyValuePair<Type, object>(CurrentSourcePageType, _parameter));
            }
            Show(sourcePageType, parameter);
            return true;
        }

        /// <summary>
        /// The page being left is discarded here. The platform's Frame keeps it on a forward stack
        /// for GoForward.
        /// </summary>
        public void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("The frame has no page to go back to.");
            }
            KeyValuePair<Type, object> entry = _backStack[_backStack.Count - 1];
            _backStack.RemoveAt(_backStack.Count - 1);
            Show(entry.Key, entry.Value);
        }

        private void Show(Type sourcePageType, object parameter)
        {
            Page page = (Page)Activator.CreateInstance(sourcePageType, true);
            NavigationEventArgs args = new NavigationEventArgs(parameter);
            CurrentSourcePageType = sourcePageType;
            _parameter = parameter;
            page.Frame = this;
            Content = page;
            page.NavigatedTo(args);
        }
    }

    [ContentProperty(Name = "Children")]
    public class Panel : FrameworkElement
    {
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(Panel), null);

        private readonly UIElementCollection _children;

        public Panel()
        {
            _children = new UIElementCollection(this);
        }

        public UIElementCollection Children
        {
            get { return _children; }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get { return _children; }
        }
    }

    /// <summary>
    /// A panel's children: adding one makes the panel its parent, removing one clears it.
    /// </summary>
    public sealed class UIElementCollection : IList<UIElement>
    {
        private readonly List<UIElement> _items = new List<UIElement>();
        private readonly UIElement _owner;

        internal UIElementCollection(UIElement owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public UIElement this[int index]
        {
            get { return _items[index]; }
            set
            {
                RemoveAt(index);
                Insert(index, value);
            }
        }

        public void Add(UIElement item)
        {
            Insert(_items.Count, item);
        }

        public void Insert(int index, UIElement item)
        {
            _items.Insert(index, item);
            _owner.AddChild(item);
        }

        public void RemoveAt(int index)
        {
            UIElement item = _items[index];
            _items.RemoveAt(index);
            _owner.RemoveChild(item);
        }

        public bool Remove(UIElement item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        public void Clear()
        {
            while (_items.Count > 0)
            {
                RemoveAt(_items.Count - 1);
            }
        }

        public bool Contains(UIElement item)
        {
            return _items.Contains(item);
        }

        public int IndexOf(UIElement item)
        {
            return _items.IndexOf(item);
        }

        public void CopyTo(UIElement[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<UIElement> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StackPanel : Panel
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(StackPanel), new PropertyMetadata(Orientation.Vertical));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        internal override bool StacksChildren
        {
            get { return Orientation == Orientation.Vertical; }
        }
    }

    public sealed class RowDefinition : DependencyObject
    {
        public static readonly DependencyProperty HeightProperty =
            DependencyProperty.Register("Height", typeof(GridLength), typeof(RowDefinition), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public GridLength Height
        {
            get { return (GridLength)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }
    }

    public sealed class ColumnDefinition : DependencyObject
    {
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(GridLength), typeof(ColumnDefinition), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public GridLength Width
        {
            get { return (GridLength)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty =
            DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty RowSpanProperty =
            DependencyProperty.RegisterAttached("RowSpan", typeof(int), typeof(Grid), new PropertyMetadata(1));

        private readonly List<RowDefinition> _rowDefinitions = new List<RowDefinition>();
        private readonly List<ColumnDefinition> _columnDefinitions = new List<ColumnDefinition>();

        public IList<RowDefinition> RowDefinitions
        {
            get { return _rowDefinitions; }
        }

        public IList<ColumnDefinition> ColumnDefinitions
        {
            get { return _columnDefinitions; }
        }
    }

    [ContentProperty(Name = "Child")]
    public sealed class Border : FrameworkElement
    {
        public static readonly DependencyProperty ChildProperty =
            DependencyProperty.Register("Child", typeof(UIElement), typeof(Border), null);
        public static readonly DependencyProperty BorderThicknessProperty =
            DependencyProperty.Register("BorderThickness", typeof(Thickness), typeof(Border), null);

        public UIElement Child
        {
            get { return (UIElement)GetValue(ChildProperty); }
            set { SetValue(ChildProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        internal override IEnumerable<UIElement> ChildElements
        {
            get { return Child == null ? new UIElement[0] : new[] { Child }; }
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (dp == ChildProperty)
            {
                ReplaceChild((UIElement)oldValue, (UIElement)newValue);
            }
        }
    }

    [ContentProperty(Name = "Text")]
    public sealed class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(""));
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(TextBlock), null);
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register("FontSize", typeof(double), typeof(TextBlock), new PropertyMetadata(11.0));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }
    }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public sealed class TextChangedEventArgs : RoutedEventArgs
    {
        internal TextChangedEventArgs()
        {
        }
    }

    public sealed class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata(""));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public event TextChangedEventHandler TextChanged;

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            // This stub raises TextChanged synchronously, inside the Text setter. The platform's
            // TextBox raises TextChanged asynchronously after the text has changed.
            if (dp == TextProperty && TextChanged != null)
            {
                TextChanged(this, new TextChangedEventArgs { OriginalSource = this });
            }
        }
    }

    public sealed class PasswordBox : Control
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(PasswordBox), new PropertyMetadata(""));
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(PasswordBox), null);

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        /// <summary>
        /// Held only (0: no limit); the stand-in's typing does not cut the text.
        /// </summary>
        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public event RoutedEventHandler PasswordChanged;

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (dp == PasswordProperty && PasswordChanged != null)
            {
                PasswordChanged(this, new RoutedEventArgs { OriginalSource = this });
            }
        }
    }

    public sealed class Image : FrameworkElement
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(Image), null);

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
    }

    public class AppBar : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(AppBar), null);

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public event EventHandler<object> Opened;

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            // Only the opening case raises an event here. Setting IsOpen to false raises nothing,
            // while the platform's AppBar raises Closed.
            if (dp == IsOpenProperty && (bool)newValue && Opened != null)
            {
                Opened(this, null);
            }
        }
    }

    /// <summary>
    /// This stub only holds its content. The platform's ScrollViewer also has scroll offsets,
    /// extents and methods that scroll.
    /// </summary>
    public sealed class ScrollViewer : ContentControl
    {
    }

    public class Button : Primitives.ButtonBase
    {
    }

    public class CheckBox : Primitives.ToggleButton
    {
    }
}

namespace Windows.UI.Xaml.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(global::System.Windows.Input.ICommand), typeof(ButtonBase), null);
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(ButtonBase), null);

        public global::System.Windows.Input.ICommand Command
        {
            get { return (global::System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public event RoutedEventHandler Click;

        /// <summary>
        /// What a tap does: Click, then the command with its parameter.
        /// </summary>
        internal virtual void PerformClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs { OriginalSource = this });
            }
            // CanExecute is checked only at tap time here, and IsEnabled never changes with it.
            // The platform's ButtonBase follows CanExecuteChanged and disables itself while
            // CanExecute is false.
            global::System.Windows.Input.ICommand command = Command;
            if (command != null && command.CanExecute(CommandParameter))
            {
                command.Execute(CommandParameter);
            }
        }
    }

    public class ToggleButton : ButtonBase
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton), new PropertyMetadata(false));

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public event RoutedEventHandler Checked;

        public event RoutedEventHandler Unchecked;

        /// <summary>
        /// A tap toggles IsChecked (raising Checked or Unchecked) before Click.
        /// </summary>
        internal override void PerformClick()
        {
            IsChecked = IsChecked != true;
            base.PerformClick();
        }

        internal override void OnValueChanged(DependencyProperty dp, object oldValue, object newValue)
        {
            base.OnValueChanged(dp, oldValue, newValue);
            if (dp == IsCheckedProperty)
            {
                bool? value = (bool?)newValue;
                // A null IsChecked raises no event here. The platform's ToggleButton raises
                // Indeterminate in that case.
                RoutedEventHandler handler = value == true ? Checked : value == false ? Unchecked : null;
                if (handler != null)
                {
                    handler(this, new RoutedEventArgs { OriginalSource = this });
                }
            }
        }
    }
}
