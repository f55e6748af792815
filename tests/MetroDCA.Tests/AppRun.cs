using System;
using System.IO;
using System.Linq;
using Obrefen.Printers.Extensions.MetroDCA;
using Windows.StandIn;
using Windows.UI.Xaml;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The app as a test runs it: a temporary folder for its local data and, once the test installs
    /// printers, its own printers folder (otherwise stubs/printers). Dispose stops the app and
    /// deletes the folder.
    /// </summary>
    public sealed class AppRun : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "MetroDCA.Tests." + Guid.NewGuid().ToString("N"));

        private Screen _screen;

        public string Local
        {
            get { return Path.Combine(_folder, "local"); }
        }

        private string Printers
        {
            get { return Path.Combine(_folder, "printers"); }
        }

        /// <summary>
        /// Copies these printers of stubs/printers into the run's printers folder (made even when
        /// none is given); answers the folder of the last.
        /// </summary>
        public string Install(params string[] queues)
        {
            string stubs = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stubs, "stubs", "printers")))
            {
                stubs = Path.GetDirectoryName(stubs.TrimEnd(Path.DirectorySeparatorChar));
            }
            string to = Printers;
            Directory.CreateDirectory(to);
            foreach (string queue in queues)
            {
                string from = Path.Combine(stubs, "stubs", "printers", queue);
                to = Path.Combine(Printers, queue);
                foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    string copy = Path.Combine(to, Path.GetRelativePath(from, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy);
                }
            }
            return to;
        }

        /// <summary>
        /// Starts the app anew as Windows would with these arguments ("launch" or "print-settings
        /// queue"); answers its screen.
        /// </summary>
        public Screen Start(params string[] args)
        {
            Stop();
            args = args.Concat(new[] { "--local", Local }).ToArray();
            if (Directory.Exists(Printers))
            {
                args = args.Concat(new[] { "--printers", Printers }).ToArray();
            }
            _screen = Application.StartForTest(() => new App(), args);
            return _screen;
        }

        public void Stop()
        {
            if (_screen != null)
            {
                _screen.Stop();
                _screen = null;
            }
        }

        public void Dispose()
        {
            Stop();
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }
    }
}
