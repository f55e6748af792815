// Stand-in for the Windows Runtime's XAML framework (no rendering): the application object and its
// window. Application.Start plays Windows for the app (see Windows.StandIn.Screen).
using System;
using System.Threading;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.StandIn;
using Windows.UI.Core;
using Windows.UI.Xaml.Markup;

namespace Windows.UI.Xaml
{
    public delegate void ApplicationInitializationCallback(ApplicationInitializationCallbackParams p);

    public delegate void SuspendingEventHandler(object sender, SuspendingEventArgs e);

    public sealed class ApplicationInitializationCallbackParams
    {
        internal ApplicationInitializationCallbackParams()
        {
        }
    }

    public class Application
    {
        private static Application _current;
        private ResourceDictionary _resources;

        public Application()
        {
            _current = this;
        }

        public static Application Current
        {
            get { return _current; }
        }

        public ResourceDictionary Resources
        {
            get
            {
                if (_resources == null)
                {
                    _resources = new ResourceDictionary();
                }
                return _resources;
            }
            set
            {
                _resources = value;
            }
        }

        public event EventHandler<object> Resuming;

        public event SuspendingEventHandler Suspending;

        /// <summary>
        /// Builds the component's objects from its XAML file (ms-appx:///path under the installed
        /// location).
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.LoadComponent(component, resourceLocator);
        }

        /// <summary>
        /// Runs the app as Windows would, taking the activation from the command line and the
        /// user's commands from standard input (see Windows.StandIn.Screen).
        /// </summary>
        public static void Start(ApplicationInitializationCallback callback)
        {
            Screen.RunConsole(p => { callback(p); return Current; }, Environment.GetCommandLineArgs());
        }

        /// <summary>
        /// Starts the app on its own UI thread with these command-line arguments (e.g. "launch",
        /// or "print-settings queue --printers folder") and returns its screen, whose Run takes
        /// the same commands as standard input would.
        /// </summary>
        public static Screen StartForTest(Func<Application> createApplication, string[] args)
        {
            return Screen.Start(p => createApplication(), args);
        }

        protected virtual void OnLaunched(LaunchActivatedEventArgs args)
        {
        }

        protected virtual void OnActivated(IActivatedEventArgs args)
        {
        }

        internal void Launch(LaunchActivatedEventArgs args)
        {
            OnLaunched(args);
        }

        internal void Activate(IActivatedEventArgs args)
        {
            OnActivated(args);
        }

        internal void RaiseResuming()
        {
            if (Resuming != null)
            {
                Resuming(this, null);
            }
        }
    }

    /// <summary>
    /// The app's one window: its content is the element tree the screen shows.
    /// </summary>
    public sealed class Window
    {
        private static Window _current;
        private UIElement _content;

        internal Window(SynchronizationContext context)
        {
            Dispatcher = new CoreDispatcher(context);
        }

        public static Window Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new Window(null);
                }
                return _current;
            }
            internal set
            {
                _current = value;
            }
        }

        public CoreDispatcher Dispatcher { get; private set; }

        public UIElement Content
        {
            get { return _content; }
            set
            {
                if (_content != null)
                {
                    _content.SetLoaded(false);
                }
                _content = value;
                if (value != null)
                {
                    value.SetLoaded(true);
                }
                LayoutManager.Invalidate();
            }
        }

        /// <summary>
        /// Nothing to do: the stand-in's screen shows the window's content from the start.
        /// </summary>
        public void Activate()
        {
        }
    }
}
