/*
 * A list box whose generated ListBoxItem containers take the IsEnabled flag of their OptionItem,
 * so unavailable options stay visible but cannot be selected.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Data;

namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    internal class ExtendedListBox : ListBox
    {

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
			ListBoxItem tcItem = element as ListBoxItem;
            OptionItem oi = item as OptionItem;

            // Items that are not OptionItem leave the container's IsEnabled untouched.
            if (tcItem != null && oi != null)
            {
                tcItem.IsEnabled = oi.IsEnabled;
            }
            
            base.PrepareContainerForItemOverride(element, item);
	}   
    } 

}
