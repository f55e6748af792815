// Stand-in for the Windows Runtime's XAML framework (no rendering): the user's screen and hands.
// It starts the app as Windows would (activation from the command line), runs its one UI thread,
// and carries out the user's commands on it: print the element tree, click, select, type, the
// print dialog's save, the settings pane, resume.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Windows.ApplicationModel.Activation;
using Windows.Devices.Printers.Extensions;
using Windows.UI.ApplicationSettings;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Imaging;

namespace Windows.StandIn
{
    /// <summary>
    /// A started app and its user. Commands (one a line): tree, click N, select N I, type N text,
    /// save, settings, settings N, resume, quit. N numbers the elements as "tree" prints them.
    /// </summary>
    public sealed class Screen
    {
        private readonly UIThread _uiThread = new UIThread();
        private Application _application;
        private PrintTaskConfiguration _configuration;
        private PrinterWebServer _printerWebServer;

        private Screen()
        {
        }

        /// <summary>
        /// Plays Windows from the console: starts the app, then runs the commands read from
        /// standard input until "quit" or its end.
        /// </summary>
        internal static void RunConsole(Func<ApplicationInitializationCallbackParams, Application> create, string[] args)
        {
            Screen screen = Start(create, args);
            try
            {
                string line;
                while ((line = Console.In.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim().Length > 0)
                    {
                        screen.Execute(line.Trim());
                    }
                }
            }
            finally
            {
                screen.Stop();
            }
        }

        /// <summary>
        /// Starts the app on a new UI thread with the activation the arguments give: "launch", or
        /// "print-settings queue"; "--printers folder" (default: stubs/printers above the current
        /// folder) and "--local folder" set where the printers and the app's local data are.
        /// Returns once the app is idle.
        /// </summary>
        internal static Screen Start(Func<ApplicationInitializationCallbackParams, Application> create, string[] args)
        {
            List<string> arguments = args.ToList();
            string printers = Option(arguments, "--printers") ?? FindPrinters();
            string local = Option(arguments, "--local");
            if (printers != null)
            {
                Host.PrintersFolder = Path.GetFullPath(printers);
            }
            if (local != null)
            {
                Host.LocalFolder = Path.GetFullPath(local);
            }
            int printSettings = arguments.IndexOf("print-settings");
            // Windows offers its code pages (such as Windows-1252) to every app.
            global::System.Text.Encoding.RegisterProvider(global::System.Text.CodePagesEncodingProvider.Instance);
            Screen screen = new Screen();
            screen._printerWebServer = PrinterWebServer.Start(Host.PrintersFolder);
            screen._uiThread.Invoke(() =>
            {
                LayoutManager.Reset();
                Window.Current = new Window(SynchronizationContext.Current);
                screen._application = create(new ApplicationInitializationCallbackParams());
                if (printSettings >= 0)
                {
                    object printer = new PrinterDevice(Path.Combine(Host.PrintersFolder, arguments[printSettings + 1]));
                    screen._configuration = new PrintTaskConfiguration(printer);
                    screen._application.Activate(new PrintTaskSettingsActivatedEventArgs(screen._configuration));
                }
                else
                {
                    screen._application.Launch(new LaunchActivatedEventArgs(ApplicationExecutionState.NotRunning));
                }
            });
            screen._uiThread.WaitIdle();
            return screen;
        }

        /// <summary>
        /// Runs one command on the UI thread, waits until the app is idle again and returns what
        /// was printed meanwhile (the command's output, launched URIs, message dialogs).
        /// </summary>
        public string Run(string command)
        {
            TextWriter output = Host.Output;
            StringWriter captured = new StringWriter();
            Host.Output = captured;
            try
            {
                Execute(command);
            }
            finally
            {
                Host.Output = output;
            }
            return captured.ToString();
        }

        /// <summary>
        /// Ends the UI thread and the printers' web server.
        /// </summary>
        public void Stop()
        {
            _uiThread.Stop();
            _printerWebServer.Stop();
        }

        private void Execute(string command)
        {
            string[] words = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words[0] == "save" && _configuration == null)
            {
                Host.Output.WriteLine("No print dialog is open.");
                return;
            }
            if (words[0] == "save")
            {
                Task<object> saved = null;
                _uiThread.Invoke(() => saved = _configuration.RaiseSaveRequested());
                _uiThread.WaitFor(saved);
                _uiThread.WaitIdle();
                PrinterDevice printer = saved.Result as PrinterDevice;
                Host.Output.WriteLine(printer == null ? "Saved: nothing" : printer.PrintTicket.ToString());
                return;
            }
            _uiThread.Invoke(() => Perform(words));
            _uiThread.WaitIdle();
        }

        private void Perform(string[] words)
        {
            TextWriter output = Host.Output;
            switch (words[0])
            {
                case "tree":
                    int number = 0;
                    Print(Window.Current.Content, 0, ref number, output);
                    return;
                case "click":
                    Click(words.Length > 1 ? Element(words[1]) : null, output);
                    return;
                case "select":
                    Selector selector = (words.Length > 1 ? Element(words[1]) : null) as Selector;
                    int index = words.Length > 2 ? Number(words[2]) : -1;
                    if (selector == null || !IsEnabled(selector) || index < 0 || index >= selector.Items.Count)
                    {
                        output.WriteLine("Cannot select that item.");
                        return;
                    }
                    selector.SelectedIndex = index;
                    return;
                case "type":
                    TypeText(words.Length > 1 ? Element(words[1]) : null, words.Length > 2 ? words[2] : "", output);
                    return;
                case "settings":
                    IList<SettingsCommand> commands = SettingsPane.GetForCurrentView().RaiseCommandsRequested();
                    if (words.Length == 1)
                    {
                        for (int i = 0; i < commands.Count; i++)
                        {
                            output.WriteLine(i + " " + commands[i].Label);
                        }
                    }
                    else if (Number(words[1]) >= 0 && Number(words[1]) < commands.Count)
                    {
                        SettingsCommand chosen = commands[Number(words[1])];
                        chosen.Invoked(chosen);
                    }
                    else
                    {
                        output.WriteLine("No settings command " + words[1] + ".");
                    }
                    return;
                case "resume":
                    _application.RaiseResuming();
                    return;
            }
            output.WriteLine("Unknown command: " + string.Join(" ", words));
        }

        /// <summary>
        /// A tap: a button clicks (a toggle button toggles first); anything else gets a pointer
        /// press and release, passed up to its parents until one handles it.
        /// </summary>
        private static void Click(UIElement element, TextWriter output)
        {
            if (element == null || !IsEnabled(element))
            {
                output.WriteLine("Not clickable.");
                return;
            }
            ButtonBase button = element as ButtonBase;
            if (button != null)
            {
                button.PerformClick();
                return;
            }
            PointerRoutedEventArgs pressed = new PointerRoutedEventArgs { OriginalSource = element };
            for (UIElement e = element; e != null && !pressed.Handled; e = e.ParentObject as UIElement)
            {
                e.RaisePointerPressed(pressed);
            }
            PointerRoutedEventArgs released = new PointerRoutedEventArgs { OriginalSource = element };
            for (UIElement e = element; e != null && !released.Handled; e = e.ParentObject as UIElement)
            {
                e.RaisePointerReleased(released);
            }
        }

        /// <summary>
        /// Types the text into a text box (or password box), then leaves it (LostFocus). As on
        /// Windows, the user's typing keeps a one-way binding on the text box's text.
        /// </summary>
        private static void TypeText(UIElement element, string text, TextWriter output)
        {
            if (element is TextBox && IsEnabled(element))
            {
                element.SetValueCore(TextBox.TextProperty, text);
            }
            else if (element is PasswordBox && IsEnabled(element))
            {
                ((PasswordBox)element).Password = text;
            }
            else
            {
                output.WriteLine("Cannot type into that element.");
                return;
            }
            element.RaiseLostFocus();
        }

        private static bool IsEnabled(UIElement element)
        {
            for (UIElement e = element; e != null; e = e.ParentObject as UIElement)
            {
                if ((e is Control && !((Control)e).IsEnabled) || !e.IsHitTestVisible)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The element with that number in the order "tree" prints.
        /// </summary>
        private static UIElement Element(string number)
        {
            int counter = 0;
            return Find(Window.Current.Content, Number(number), ref counter);
        }

        private static int Number(string text)
        {
            int number;
            return int.TryParse(text, out number) ? number : -1;
        }

        private static UIElement Find(UIElement element, int wanted, ref int counter)
        {
            if (element == null || wanted < 0)
            {
                return null;
            }
            if (counter++ == wanted)
            {
                return element;
            }
            if (element.Visibility == Visibility.Collapsed)
            {
                return null;
            }
            foreach (UIElement child in element.ChildElements)
            {
                UIElement found = Find(child, wanted, ref counter);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static void Print(UIElement element, int depth, ref int number, TextWriter output)
        {
            if (element == null)
            {
                return;
            }
            output.WriteLine(new string(' ', depth * 2) + number++ + " " + Describe(element));
            if (element.Visibility == Visibility.Collapsed)
            {
                return;
            }
            foreach (UIElement child in element.ChildElements)
            {
                Print(child, depth + 1, ref number, output);
            }
        }

        /// <summary>
        /// Type, #name, text or content, items and the selected one, state.
        /// </summary>
        private static string Describe(UIElement element)
        {
            List<string> parts = new List<string> { element.GetType().Name };
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement != null && !string.IsNullOrEmpty(frameworkElement.Name))
            {
                parts.Add("#" + frameworkElement.Name);
            }
            string label = AutomationProperties.GetName(element);
            if (!string.IsNullOrEmpty(label))
            {
                parts.Add("label=\"" + label + "\"");
            }
            if (element is TextBlock)
            {
                parts.Add("\"" + ((TextBlock)element).Text + "\"");
            }
            else if (element is TextBox)
            {
                parts.Add("text=\"" + ((TextBox)element).Text + "\"");
            }
            else if (element is PasswordBox)
            {
                parts.Add("password=\"" + new string('*', ((PasswordBox)element).Password.Length) + "\"");
            }
            else if (element is ContentControl && ((ContentControl)element).ContentTemplate == null && ((ContentControl)element).Content != null && !(((ContentControl)element).Content is UIElement))
            {
                parts.Add("\"" + ((ContentControl)element).Content + "\"");
            }
            if (element is Image && ((Image)element).Source is BitmapImage)
            {
                BitmapImage image = (BitmapImage)((Image)element).Source;
                parts.Add("source=" + (image.Data != null ? image.Data.Length + " bytes" : image.UriSource));
            }
            if (element is ToggleButton)
            {
                bool? isChecked = ((ToggleButton)element).IsChecked;
                parts.Add(isChecked == null ? "indeterminate" : isChecked.Value ? "checked" : "unchecked");
            }
            if (element is ItemsControl)
            {
                parts.Add("items=" + ((ItemsControl)element).Items.Count);
            }
            if (element is Selector)
            {
                parts.Add("selected=" + ((Selector)element).SelectedIndex);
            }
            if (element is AppBar)
            {
                parts.Add(((AppBar)element).IsOpen ? "open" : "closed");
            }
            if (element is Control && !((Control)element).IsEnabled)
            {
                parts.Add("disabled");
            }
            if (element.Visibility == Visibility.Collapsed)
            {
                parts.Add("collapsed");
            }
            return string.Join(" ", parts).Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Option(List<string> arguments, string name)
        {
            int index = arguments.IndexOf(name);
            return index >= 0 && index + 1 < arguments.Count ? arguments[index + 1] : null;
        }

        private static string FindPrinters()
        {
            for (DirectoryInfo folder = new DirectoryInfo(Directory.GetCurrentDirectory()); folder != null; folder = folder.Parent)
            {
                string printers = Path.Combine(folder.FullName, "stubs", "printers");
                if (Directory.Exists(printers))
                {
                    return printers;
                }
            }
            return null;
        }

        /// <summary>
        /// The app's UI thread: a queue of work that every await on it returns to. After the
        /// queue empties it runs the layout passes. An exception the app leaves unhandled there
        /// ends the app, as on Windows: the next wait rethrows it.
        /// </summary>
        private sealed class UIThread : SynchronizationContext
        {
            private const int QuietMilliseconds = 150;
            private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
            private volatile bool _busy;
            private long _activity;
            private Exception _failure;

            internal UIThread()
            {
                new Thread(Loop) { IsBackground = true, Name = "UI thread" }.Start();
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref _activity);
                try
                {
                    _queue.Add(() => d(state));
                }
                catch (InvalidOperationException)
                {
                    // The app was stopped: work that its other threads still post is dropped.
                }
            }

            /// <summary>
            /// Runs the work on the UI thread and waits for it (rethrowing its exception).
            /// </summary>
            internal void Invoke(Action action)
            {
                Exception thrown = null;
                using (ManualResetEventSlim done = new ManualResetEventSlim())
                {
                    Post(state =>
                    {
                        try
                        {
                            action();
                        }
                        catch (Exception e)
                        {
                            thrown = e;
                        }
                        done.Set();
                    }, null);
                    done.Wait();
                }
                if (thrown != null)
                {
                    throw new InvalidOperationException("The app failed: " + thrown.Message, thrown);
                }
                ThrowFailure();
            }

            /// <summary>
            /// Waits until the queue is empty and nothing has been posted for a short while
            /// (work on other threads, such as file or network reads, posts its continuations).
            /// </summary>
            internal void WaitIdle()
            {
                while (true)
                {
                    while (_queue.Count > 0 || _busy)
                    {
                        Thread.Sleep(5);
                    }
                    long seen = Interlocked.Read(ref _activity);
                    Thread.Sleep(QuietMilliseconds);
                    if (_queue.Count == 0 && !_busy && Interlocked.Read(ref _activity) == seen)
                    {
                        break;
                    }
                }
                ThrowFailure();
            }

            internal void WaitFor(Task task)
            {
                while (!task.IsCompleted)
                {
                    ThrowFailure();
                    task.Wait(50);
                }
            }

            internal void Stop()
            {
                _queue.CompleteAdding();
            }

            private void ThrowFailure()
            {
                Exception failure = Interlocked.Exchange(ref _failure, null);
                if (failure != null)
                {
                    throw new InvalidOperationException("The app failed: " + failure.Message, failure);
                }
            }

            private void Loop()
            {
                SetSynchronizationContext(this);
                foreach (Action work in _queue.GetConsumingEnumerable())
                {
                    _busy = true;
                    try
                    {
                        work();
                        if (_queue.Count == 0)
                        {
                            LayoutManager.Run();
                        }
                    }
                    catch (Exception e)
                    {
                        Interlocked.CompareExchange(ref _failure, e, null);
                    }
                    finally
                    {
                        Interlocked.Increment(ref _activity);
                        _busy = false;
                    }
                }
            }
        }
    }
}
