/*
 * A Page subclass implementing IPrintPreferencesPage that gives print preferences pages a common
 * base type; it declares no members of its own.
 */
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.Utility;
using Obrefen.Printers.Extensions.MetroDCA.View.Converters;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel;
using Obrefen.Printers.Extensions.MetroDCA.ViewModel.Interfaces;

namespace Obrefen.Printers.Extensions.MetroDCA.View
{
    public class PrintPreferencesPageBase : Page, IPrintPreferencesPage
    {
    }
}
