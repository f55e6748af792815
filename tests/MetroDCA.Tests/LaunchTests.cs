using System;
using System.IO;
using Obrefen.Printers.Extensions.MetroDCA;
using Windows.StandIn;
using Windows.UI.Xaml;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The device experience's start (App.OnLaunched), through the stand-in Windows.
    /// </summary>
    public class LaunchTests
    {
        [Fact]
        public void FirstLaunchShowsTheWelcomePanel()
        {
            string local = Path.Combine(Path.GetTempPath(), "MetroDCA.Tests." + Guid.NewGuid().ToString("N"));
            Screen screen = Application.StartForTest(() => new App(), new[] { "launch", "--local", local });
            try
            {
                string tree = screen.Run("tree");

                Assert.Contains("ExpandedPanelPage", tree);
                Assert.Contains("#flipView items=1 selected=0", tree);
                Assert.Contains("#TitleGrid collapsed", tree);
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
