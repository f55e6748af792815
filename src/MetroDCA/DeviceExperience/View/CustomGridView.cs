/*
 * A grid, a list and a flip view share one override that gives each generated item container an
 * accessible name bound to the item's Title property, so screen readers announce items by title.
 */
using System;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.View
{
    public class CustomGridView : Windows.UI.Xaml.Controls.GridView
    {
        protected override void PrepareContainerForItemOverride(Windows.UI.Xaml.DependencyObject element, Object item)
        {
            // The base call runs first, so the container is fully prepared before the binding is
            // added; the cast assumes every container is a FrameworkElement.
            base.PrepareContainerForItemOverride(element, item);
            var frameworkElement = element as Windows.UI.Xaml.FrameworkElement;
            // Source is the item itself, so Title is read from the item object, not from the
            // container's DataContext.
            frameworkElement.SetBinding(Windows.UI.Xaml.Automation.AutomationProperties.NameProperty, new Windows.UI.Xaml.Data.Binding() { Source = item, Path = new Windows.UI.Xaml.PropertyPath("Title") });
        }
    }

    public class CustomListView : Windows.UI.Xaml.Controls.ListView
    {
        protected override void PrepareContainerForItemOverride(Windows.UI.Xaml.DependencyObject element, Object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var frameworkElement = element as Windows.UI.Xaml.FrameworkElement;
            frameworkElement.SetBinding(Windows.UI.Xaml.Automation.AutomationProperties.NameProperty, new Windows.UI.Xaml.Data.Binding() { Source = item, Path = new Windows.UI.Xaml.PropertyPath("Title") });
        }
    }

    public class CustomFlipView : Windows.UI.Xaml.Controls.FlipView
    {
        protected override void PrepareContainerForItemOverride(Windows.UI.Xaml.DependencyObject element, Object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var frameworkElement = element as Windows.UI.Xaml.FrameworkElement;
            frameworkElement.SetBinding(Windows.UI.Xaml.Automation.AutomationProperties.NameProperty, new Windows.UI.Xaml.Data.Binding() { Source = item, Path = new Windows.UI.Xaml.PropertyPath("Title") });
        }
    }
}
