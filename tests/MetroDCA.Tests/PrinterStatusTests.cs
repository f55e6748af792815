/*
 * Checks the printing preferences against the printer served by the test platform. Each test
 * starts the app with "print-settings" for the Colour printer in its own AppRun, which is disposed
 * at the end. The status arrives from the network after the page is shown, so the tests poll the
 * tree with WaitFor until a known status image appears before they assert or click. Run installs
 * no printer, so the app reads stubs/printers unchanged; the unreachable test instead installs a
 * copy that it can edit.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Windows.StandIn;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The printer's status over bidi and its web page (the stand-in printer serves its
    /// StatusPage.xml at its presentation URL's address), in the printing preferences.
    /// </summary>
    public class PrinterStatusTests
    {
        private const string Printer = "Obrefen Colour Printer";

        [Fact]
        public void StatusSummaryShowsTheOverallTonerAndTrayImagesFromThePrinter()
        {
            Run(screen =>
            {
                // The black toner image is awaited as the sign that the status has been applied to
                // the page.
                string tree = WaitFor(screen, "Toner_K_0.png");

                Assert.Contains("Status/Status_WARNING.png", tree);
                Assert.Contains("Status/Toner_C_75.png", tree);
                Assert.Contains("Status/Tray_75.png", tree);
                Assert.Contains("Status/Tray_Bypass_OK.png", tree);
            });
        }

        [Fact]
        public void ExtendedStatusListsAlertsTonerInCmykOrderAndTrayLevels()
        {
            Run(screen =>
            {
                // Opens the extended status from the summary only after the status has arrived.
                screen.Run("click " + Number(WaitFor(screen, "Toner_K_0.png"), "label=\"Printer Status\""));
                string tree = screen.Run("tree");

                Assert.Contains("\"Black toner is low.\"", tree);
                Assert.Contains("\"Tray 2 is nearly empty.\"", tree);
                Assert.DoesNotContain("scanner", tree);
                // IndexOf gives -1 for missing text, so toner[0] > 0 checks that cyan is shown,
                // and the rising positions check the cyan, magenta, yellow, black order; the tree
                // is passed as the failure message.
                int[] toner = new[] { "\"Cyan: 80%\"", "\"Magenta: 55%\"", "\"Yellow: 30%\"", "\"Black: 15%\"" }.Select(t => tree.IndexOf(t)).ToArray();
                Assert.True(toner[0] > 0 && toner[0] < toner[1] && toner[1] < toner[2] && toner[2] < toner[3], tree);
                Assert.Contains("\"Tray 1: 75%\"", tree);
                Assert.Contains("\"Bypass tray: OK\"", tree);
            });
        }

        [Fact]
        public void ChoosingLoadedPaperSetsSizeTypeAndColour()
        {
            Run(screen =>
            {
                screen.Run("click " + Number(WaitFor(screen, "Toner_K_0.png"), "TextBlock \"Paper\""));
                // Selects the second of the three templates in the loaded-paper list; "save"
                // answers the resulting print ticket XML.
                screen.Run("select " + Number(screen.Run("tree"), "ListBox #TemplateListBox items=3") + " 1");
                string saved = screen.Run("save");

                Assert.Contains("<psf:Option name=\"psk:NorthAmericaLetter\">", saved);
                Assert.Contains("<psf:Option name=\"psk:CardStock\" />", saved);
                Assert.Contains("<psf:Option name=\"psk:Yellow\" />", saved);
            });
        }

        [Fact]
        public void UnreachablePrinterSaysTheStatusIsNotAvailable()
        {
            using (AppRun run = new AppRun())
            {
                // No status page, so nothing answers at the printer's address (one no other run of
                // the stand-in serves).
                string folder = run.Install(Printer);
                // Install answers this printer's copied folder, so editing it leaves
                // stubs/printers unchanged and also makes Start pass --printers.
                File.Delete(Path.Combine(folder, "StatusPage.xml"));
                string bidi = Path.Combine(folder, "Bidi.xml");
                File.WriteAllText(bidi, File.ReadAllText(bidi).Replace("http://127.0.0.1/", "http://127.0.0.9/"));
                Screen screen = run.Start("print-settings", Printer);
                // Waits for the message instead of the toner image, which never arrives here.
                string tree = WaitFor(screen, "\"Printer status is not available\"");

                screen.Run("click " + Number(tree, "TextBlock \"Paper\""));

                // Checks the tree taken before the click, which is the status summary.
                Assert.DoesNotContain("Toner_", tree);
                Assert.DoesNotContain("Paper in the Printer", screen.Run("tree"));
            }
        }

        /// <summary>
        /// Opens the printer's preferences.
        /// </summary>
        private static void Run(Action<Screen> test)
        {
            using (AppRun run = new AppRun())
            {
                // The using block makes AppRun stop the app and delete its folder even when the
                // test throws.
                test(run.Start("print-settings", Printer));
            }
        }

        /// <summary>
        /// The tree once it shows the text (the status arrives from the network), or after 10 s.
        /// </summary>
        private static string WaitFor(Screen screen, string text)
        {
            string tree = screen.Run("tree");
            // The last tree is returned even when the text never appears, so the caller's asserts
            // fail with that tree instead of WaitFor throwing.
            for (int i = 0; i < 100 && !tree.Contains(text); i++)
            {
                Thread.Sleep(100);
                tree = screen.Run("tree");
            }
            return tree;
        }

        /// <summary>
        /// The element number of the first tree line holding the text.
        /// </summary>
        private static string Number(string tree, string text)
        {
            // Answers the number as text, ready to append to a command; First throws when no line
            // holds the text.
            return tree.Split('\n').First(line => line.Contains(text)).Trim().Split(' ')[0];
        }
    }
}
