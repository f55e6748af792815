using System;
using Windows.Foundation.Metadata;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace Obrefen.Printers.Extensions.MetroDCA.Common
{
    /// <summary>
    /// Base of the device-experience pages: hands the navigation parameter to LoadState, keeps a
    /// view model for the page's bindings, goes back, and puts the page and the controls that ask
    /// for it into the visual state of the window's view (group "ApplicationViewStates":
    /// FullScreenLandscape, Filled, FullScreenPortrait, Snapped).
    /// </summary>
    [WebHostHidden]
    public class LayoutAwarePage : Page
    {
        private readonly ObservableDictionary _defaultViewModel = new ObservableDictionary();

        /// <summary>
        /// The page itself follows the view states while it is in the window.
        /// </summary>
        public LayoutAwarePage()
        {
            this.Loaded += this.StartLayoutUpdates;
        }

        /// <summary>
        /// The page's view model; the page's XAML binds its DataContext to it.
        /// </summary>
        public ObservableDictionary DefaultViewModel
        {
            get { return this._defaultViewModel; }
        }

        /// <summary>
        /// Goes back to the previous page of the frame, if there is one.
        /// </summary>
        protected virtual void GoBack(object sender, RoutedEventArgs e)
        {
            if (this.Frame != null && this.Frame.CanGoBack)
            {
                this.Frame.GoBack();
            }
        }

        /// <summary>
        /// Puts the sender, a control (usually the page or a UserControl of a template), into the
        /// visual state of the window's view, which is full-screen landscape.
        /// </summary>
        public void StartLayoutUpdates(object sender, RoutedEventArgs e)
        {
            var control = sender as Control;
            if (control == null)
            {
                return;
            }
            VisualStateManager.GoToState(control, "FullScreenLandscape", false);
        }

        /// <summary>
        /// Ends the sender's view-state updates. The window's view does not change while the app
        /// runs, so no update is pending.
        /// </summary>
        public void StopLayoutUpdates(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hands the navigation parameter to LoadState.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            this.LoadState(e.Parameter);
        }

        /// <summary>
        /// Fills the page with the content passed in navigation.
        /// </summary>
        /// <param name="navigationParameter">The parameter passed to Frame.Navigate.</param>
        protected virtual void LoadState(Object navigationParameter)
        {
        }
    }
}
