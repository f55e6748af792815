/*
 * Drives the launch experience end to end. Each test gets a fresh AppRun, because xUnit builds a
 * new instance per test and Dispose deletes the run's folder. The test starts the app with
 * "launch" and talks to it only through Screen.Run commands such as "tree", "click N", "select N
 * I", "resume" and "settings". The helpers read the text tree, take the first line holding some
 * text and use its leading number as the element to act on, so every click or select reads a fresh
 * tree first. Launch restarts the app with the same local folder, which is how a test sees what an
 * earlier run stored.
 */
using System;
using System.Linq;
using Obrefen.Printers.Extensions.MetroDCA.Utility;
using Windows.StandIn;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The device experience (App.OnLaunched), through the stand-in Windows, with some of the
    /// printers of stubs/printers installed.
    /// </summary>
    public class LaunchTests : IDisposable
    {
        /// <summary>
        /// Shared by every Launch in one test, so what one run of the app stores in the local
        /// folder is read by the next.
        /// </summary>
        private readonly AppRun _run = new AppRun();
        private Screen _screen;

        /// <summary>
        /// Creating the empty printers folder makes Start pass --printers, so the app sees only
        /// what the test installs rather than everything in stubs/printers.
        /// </summary>
        public LaunchTests()
        {
            // No printer is installed until the test installs one.
            _run.Install();
        }

        public void Dispose()
        {
            _run.Dispose();
        }

        [Fact]
        public void LaunchListsTheAssociatedPrintersWithTheirDriverData()
        {
            // Installs add to the run's printers folder; the third printer is copied in too, and
            // the asserts below require the list to leave it out.
            _run.Install("Obrefen Colour Printer", "Obrefen Mono Printer", "Other Vendor Printer");
            string tree = Launch();
            // The first launch shows only the welcome item in the flip view.
            Assert.Contains("#flipView items=1 selected=0", tree);
            Assert.Contains("FlipViewItem label=\"Welcome\"", tree);

            // The welcome page stored "do not show again" (its box starts checked).
            tree = Launch();
            Assert.Contains("PrinterSelectionPage", tree);
            Assert.Contains("CustomListView items=2", tree);
            Assert.Contains("label=\"Obrefen Colour Printer\"", tree);
            Assert.Contains("label=\"Obrefen Mono Printer\"", tree);
            Assert.DoesNotContain("Other Vendor Printer", tree);
            Assert.Contains("Image source=74 bytes", tree);

            // This printer has four panels and, unlike the Colour printer, no registration link.
            tree = Choose("Obrefen Mono Printer");
            Assert.Contains("#deviceName \"Obrefen Mono Printer\"", tree);
            Assert.Contains("#flipView items=4 selected=0", tree);
            Assert.Contains("label=\"Device\"", tree);
            Assert.Contains("Button \"Product page\"", tree);
            Assert.DoesNotContain("Register your printer", tree);

            Choose("Device");
            // Click answers what the app printed; an opened address shows as one "Launch: " line.
            Assert.Equal("Launch: http://127.0.0.2/\n", Click("Button \"Printer home page\""));
        }

        [Fact]
        public void NoPrinterShowsTheNoQueuesPanel()
        {
            // With the empty printers folder from the constructor, the app finds no printer.
            string tree = Launch();

            Assert.Contains("#flipView items=1 selected=0", tree);
            Assert.Contains("\"No printer that works with this app is installed.", tree);
            Assert.Contains("Button \"Find your printer\"", tree);
            Assert.Contains("#TitleGrid collapsed", tree);
            // The expected link embeds the culture URLBuilder reports, so the assert holds
            // whatever the machine's culture is.
            Assert.Equal("Launch: http://www.printvendor.example/WIN8DE/" + URLBuilder.GetMicrosoftLinkCulture() + "/noQueues1\n",
                Click("Button \"Find your printer\""));
        }

        [Fact]
        public void RefreshAndResumeFindThePrintersInstalledMeanwhile()
        {
            // Starts with no printer installed, so the first page is the no-queues panel with its
            // Refresh button.
            Launch();

            _run.Install("Obrefen Colour Printer");
            // Refresh reads the printers folder again; with one printer the app goes straight to
            // that printer's PanelPage.
            Click("Button \"Refresh\"");
            string tree = _screen.Run("tree");
            Assert.Contains("PanelPage", tree);
            Assert.Contains("\"Obrefen Colour Printer\"", tree);

            // The Colour printer stays installed, so after resume the app finds two printers and
            // shows the selection list.
            _run.Install("Obrefen Mono Printer");
            _screen.Run("resume");
            tree = _screen.Run("tree");
            Assert.Contains("PrinterSelectionPage", tree);
            Assert.Contains("CustomListView items=2", tree);
        }

        [Fact]
        public void FlippingThroughThePanelsChangesTheTitle()
        {
            string tree = OpenPanel("Support");
            Assert.Contains("#deviceName \"Obrefen Colour Printer\"", tree);
            Assert.Contains("#panelName \"Support\"", tree);

            tree = Choose("My printer");
            Assert.Contains("#panelName \"My printer\"", tree);
        }

        [Fact]
        public void PanelLinksAndTheSupportLinkOpenTheirAddresses()
        {
            OpenPanel("Support");
            Assert.Equal("Launch: http://www.support.vendor.example/support/enus.html\n", Click("Button \"Support web site\""));
            // A link of a panel that is not the one shown does nothing.
            Assert.Equal("", Click("Button \"Paper\""));

            Choose("Supplies");
            Assert.Equal("Launch: http://127.0.0.1/support\n", Click("Button \"Paper\""));
            Choose("My printer");
            Assert.Equal("Launch: http://127.0.0.1/register\n", Click("Button \"Register your printer\""));
        }

        [Fact]
        public void TheSettingsPaneOffersThePrivacyPolicyOnce()
        {
            _run.Install("Obrefen Colour Printer");
            Launch();
            // Two resumes must not add the privacy entry twice: "settings" lists exactly one
            // numbered command.
            _screen.Run("resume");
            _screen.Run("resume");

            Assert.Equal("0 Privacy policy\n", _screen.Run("settings"));
            // "settings 0" invokes that command, which opens the policy address.
            Assert.Equal("Launch: http://www.printvendor.example/privacy-policy/\n", _screen.Run("settings 0"));
        }

        [Fact]
        public void DoNotShowAgainIsKeptForTheNextRun()
        {
            _run.Install("Obrefen Colour Printer");
            string tree = Launch();
            Assert.Contains("CheckBox \"Do not show again\" checked", tree);
            // Unchecking the box and continuing leaves the welcome page to be shown on the next
            // run.
            Click("CheckBox \"Do not show again\"");
            Click("Button \"Continue\"");
            Assert.Contains("PanelPage", _screen.Run("tree"));

            tree = Launch();
            Assert.Contains("CheckBox \"Do not show again\" unchecked", tree);
            // Checking the box is stored without pressing Continue, so the next launch goes
            // straight to PanelPage.
            Click("CheckBox \"Do not show again\"");

            Assert.Contains("PanelPage", Launch());
        }

        [Fact]
        public void BackReturnsToThePreviousPage()
        {
            OpenPanel("Supplies");

            Click("#backButton");

            Assert.Contains("PanelPage", _screen.Run("tree"));
        }

        /// <summary>
        /// Installs the Colour printer, goes past the welcome page to the printer's panels and
        /// opens the one with that title; answers the tree.
        /// </summary>
        private string OpenPanel(string title)
        {
            _run.Install("Obrefen Colour Printer");
            Launch();
            // Continue leaves the welcome page; with the Colour printer as the only one installed,
            // this leads straight to its PanelPage.
            Click("Button \"Continue\"");
            return Choose(title);
        }

        /// <summary>
        /// Selects the item with that label in the page's list (printers, panels or flip view);
        /// answers the tree.
        /// </summary>
        private string Choose(string label)
        {
            string tree = _screen.Run("tree");
            // Only item lines count, so the index is the label's position among the items; a label
            // that is absent gives -1.
            string[] items = tree.Split('\n').Where(l => l.Contains("Item label=")).ToArray();
            int index = Array.FindIndex(items, l => l.Contains("Item label=\"" + label + "\""));
            // The list to select in is the element on the first line holding " selected=", so on a
            // page with several lists the first one is used.
            _screen.Run("select " + Number(tree, " selected=") + " " + index);
            return _screen.Run("tree");
        }

        /// <summary>
        /// Starts the app anew (as from the Start menu) and answers the tree of its first page.
        /// </summary>
        private string Launch()
        {
            // Start stops any app already running before starting anew with the same local folder.
            _screen = _run.Start("launch");
            return _screen.Run("tree");
        }

        /// <summary>
        /// Clicks the first element whose tree line holds that text; answers what was printed.
        /// </summary>
        private string Click(string text)
        {
            // Element numbers come from the current tree, so a fresh tree is read before each
            // click.
            return _screen.Run("click " + Number(_screen.Run("tree"), text));
        }

        private static int Number(string tree, string text)
        {
            // First throws when no line holds the text, and int.Parse throws when the first word
            // of that line is not a number.
            string line = tree.Split('\n').First(l => l.Contains(text));
            return int.Parse(line.Trim().Split(' ')[0]);
        }
    }
}
