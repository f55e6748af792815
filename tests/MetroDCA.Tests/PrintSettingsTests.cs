using System;
using System.IO;
using Obrefen.Printers.Extensions.MetroDCA;
using Windows.StandIn;
using Windows.UI.Xaml;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The printing preferences' start (App.OnActivated from the print dialog), through the
    /// stand-in Windows.
    /// </summary>
    public class PrintSettingsTests
    {
        [Fact]
        public void PrintSettingsShowsThePreferencesPageWithTheMainWindow()
        {
            string local = Path.Combine(Path.GetTempPath(), "MetroDCA.Tests." + Guid.NewGuid().ToString("N"));
            Screen screen = Application.StartForTest(() => new App(), new[] { "print-settings", "Obrefen Colour Printer", "--local", local });
            try
            {
                string tree = screen.Run("tree");

                Assert.StartsWith("0 PrintPreferencesPage", tree);
                Assert.Contains("ScrollViewer #MainWindowScrollViewer", tree);
                Assert.Contains("ColumnContainer", tree);
            }
            finally
            {
                screen.Stop();
                if (Directory.Exists(local))
                {
                    Directory.Delete(local, true);
                }
            }
        }
    }
}
