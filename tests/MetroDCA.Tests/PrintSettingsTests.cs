/*
 * Drives the printing preferences from end to end. Each test gets an AppRun, starts the
 * "print-settings" screen for a queue, and sends Screen.Run commands ("tree", "click", "select",
 * "type", "save"). The "tree" text has one line per element, and the element's number is the first
 * token on that line. Number finds that number by walking from an anchor line, and the later
 * commands address elements by it. The assertions check summary texts and pictures in the tree and
 * the option names in the ticket text returned by "save".
 */
using System;
using System.IO;
using System.Linq;
using Windows.StandIn;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The printing preferences' start (App.OnActivated from the print dialog), through the
    /// stand-in Windows: the window built from UIData.xml over the model of the queue's ticket, and
    /// the print dialog's save.
    /// </summary>
    public class PrintSettingsTests
    {
        [Fact]
        public void OpenShowsTheMainWindowWithTheTicketsCurrentValuesOnTheSummaries()
        {
            // WithPreferences disposes the run when the lambda returns, so each test begins from a
            // fresh run.
            WithPreferences(screen =>
            {
                string tree = screen.Run("tree");

                Assert.StartsWith("0 PrintPreferencesPage", tree);
                Assert.Contains("ScrollViewer #MainWindowScrollViewer", tree);
                Assert.Contains("ColumnContainer", tree);
                Assert.Contains("TextBlock \"Printing\"", tree);
                Assert.Contains("#Line1Text \"1-Sided\"", tree);
                Assert.Contains("#Line2Text \"Color\"", tree);
                Assert.Contains("Images/Settings/2SidedPrinting_Portrait_1Sided.png", tree);
                Assert.Contains("#Line1Text \"A4 (210 x 297 mm)\"", tree);
                Assert.Contains("#Line4Text \"Plain Paper\"", tree);
                Assert.Contains("#Line1Text \"1 Page per Sheet\"", tree);
                Assert.Contains("#Line2Text \"Portrait\"", tree);
                Assert.Contains("#Line1Text \"1, Collated\"", tree);
                Assert.Contains("#Line2Text \"No Stapling\"", tree);
            });
        }

        [Fact]
        public void SelectingAnOptionChangesTheSummaryAndSaveWritesItIntoTheTicket()
        {
            WithPreferences(screen =>
            {
                // With direction -1 the search walks upward from the "Printing" label to the
                // nearest #TemplateButton above it, which is the button that opens that summary
                // tile.
                screen.Run("click " + Number(screen.Run("tree"), "TextBlock \"Printing\"", "#TemplateButton", -1));
                // Both selects below take their numbers from this single tree, so they rely on
                // element numbers staying the same when a selection changes.
                string tree = screen.Run("tree");
                // "select N 2" picks item index 2 of the list box that follows the label; the
                // summary then reads "2-Sided, Flip on Long Edge".
                screen.Run("select " + Number(tree, "TextBlock \"2-Sided Printing\"", "#TemplateListBox") + " 2");
                screen.Run("select " + Number(tree, "TextBlock \"Color Mode\"", "#TemplateComboBox") + " 2");

                tree = screen.Run("tree");
                Assert.Contains("#Line1Text \"2-Sided, Flip on Long Edge\"", tree);
                Assert.Contains("#Line2Text \"Black and White\"", tree);
                Assert.Contains("Images/Settings/2SidedPrinting_Portrait_2Sided_LongEdge.png", tree);

                // "save" returns the written ticket as text, so the option names can be checked
                // directly.
                string ticket = screen.Run("save");
                Assert.Contains("<psf:Option name=\"psk:TwoSidedLongEdge\" />", ticket);
                Assert.Contains("<psf:Option name=\"psk:Monochrome\" />", ticket);
            });
        }

        [Fact]
        public void CopiesTypedInTheSpinTileAreSavedAndTextThatIsNoNumberGoesBackToTheMinimum()
        {
            WithPreferences(screen =>
            {
                screen.Run("click " + Number(screen.Run("tree"), "TextBlock \"Copies\"", "#TemplateButton", -1));
                // The spin box is found by walking upward from the "Collation" label.
                string spin = Number(screen.Run("tree"), "TextBlock \"Collation\"", "#TemplateSpin", -1);

                screen.Run("type " + spin + " 3");
                Assert.Contains("#Line1Text \"3, Collated\"", screen.Run("tree"));
                Assert.Contains("<psf:Value xsi:type=\"xsd:integer\">3</psf:Value>", screen.Run("save"));

                // Text that does not parse falls back to the minimum of 1, and the summary follows
                // it to "1, Collated".
                screen.Run("type " + spin + " three");
                string tree = screen.Run("tree");
                Assert.Contains("#TemplateSpin text=\"1\"", tree);
                Assert.Contains("#Line1Text \"1, Collated\"", tree);
            });
        }

        [Fact]
        public void APaperWeightWithoutTheProductivityPackIsSavedAsItsWeightAndOpensAsItself()
        {
            using (AppRun run = new AppRun())
            {
                // Install returns the printer's folder; the saved ticket is written back into it
                // further down.
                string printer = run.Install("Obrefen Mono Printer");
                Screen screen = run.Start("print-settings", "Obrefen Mono Printer");
                screen.Run("click " + Number(screen.Run("tree"), "TextBlock \"Paper\"", "#TemplateButton", -1));
                screen.Run("select " + Number(screen.Run("tree"), "TextBlock \"Paper Weight\"", "#TemplateComboBox") + " 3");
                string saved = screen.Run("save");
                // The weight appears escaped (&lt; &gt;) because it sits inside an encoded string
                // value of the ticket.
                Assert.Contains("&lt;media-weight-metric&gt;199&lt;", saved);

                // Overwriting PrintTicket.xml and starting again checks the round trip: saved
                // weight 199 must reopen as the "Heavy" option.
                File.WriteAllText(Path.Combine(printer, "PrintTicket.xml"), saved);
                screen = run.Start("print-settings", "Obrefen Mono Printer");
                Assert.Contains("#Line5Text \"Heavy\"", screen.Run("tree"));
            }
        }

        /// <summary>
        /// Starts the printing preferences of the stand-in's colour printer, as the print dialog
        /// does, with a local folder of its own.
        /// </summary>
        private static void WithPreferences(Action<Screen> use)
        {
            using (AppRun run = new AppRun())
            {
                use(run.Start("print-settings", "Obrefen Colour Printer"));
            }
        }

        /// <summary>
        /// The number of the first element whose line holds the text, counted from the line that
        /// holds the anchor: after it (direction 1) or before it (-1).
        /// </summary>
        private static string Number(string tree, string anchor, string text, int direction = 1)
        {
            string[] lines = tree.Split('\n');
            int i = Array.FindIndex(lines, line => line.Contains(anchor));
            // If the text never occurs in the chosen direction, the index leaves the array and the
            // lookup throws instead of looping forever.
            while (!lines[i].Contains(text))
            {
                i += direction;
            }
            // The first token of the trimmed line is the element number, e.g. "  12 Button
            // #TemplateButton" gives "12".
            return lines[i].Trim().Split(' ').First();
        }
    }
}
