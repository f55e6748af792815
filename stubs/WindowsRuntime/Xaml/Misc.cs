// Stand-in for the Windows Runtime's XAML framework (no rendering): automation names, navigation
// arguments, pointer input, and the XAML namespaces the app names only in `using` lines.
namespace Windows.UI.Xaml.Automation
{
    public sealed class AutomationProperties : DependencyObject
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.RegisterAttached("Name", typeof(string), typeof(AutomationProperties), new PropertyMetadata(""));

        public static string GetName(DependencyObject element)
        {
            return (string)element.GetValue(NameProperty);
        }
    }
}

namespace Windows.UI.Xaml.Automation.Peers
{
    /// <summary>
    /// Keeps the namespace in the assembly's metadata (a namespace without types is not there).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Windows.UI.Xaml.Documents
{
    /// <summary>
    /// Keeps the namespace in the assembly's metadata (a namespace without types is not there).
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Windows.UI.Xaml.Navigation
{
    public sealed class NavigationEventArgs
    {
        internal NavigationEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; private set; }
    }
}

namespace Windows.UI.Xaml.Input
{
    public delegate void PointerEventHandler(object sender, PointerRoutedEventArgs e);

    public sealed class PointerRoutedEventArgs : RoutedEventArgs
    {
        internal PointerRoutedEventArgs()
        {
        }

        public bool Handled { get; set; }
    }
}
