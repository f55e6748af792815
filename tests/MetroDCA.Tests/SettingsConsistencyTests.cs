/*
 * Checks that the printing preferences keep dependent settings consistent as the user changes
 * them: booklet against pages per sheet, the finishing combinations, the tray against the paper
 * type, the two-sided picture against the orientation, constraints, and state rules. Each test
 * opens a summary tile with Open, changes list or combo selections with Select, and reads the
 * refreshed tree. The helpers find elements by chaining text searches through Line, so an element
 * can be named as "the combo box after the nth match of a label". Some tests edit an installed
 * printer's files and start the screen again to check how it opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Windows.StandIn;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The printing preferences keep the settings consistent as the user changes them: the
    /// handlers (booklet and pages per sheet, finishing, tray, pictures), the constraints and the
    /// state rules, through the stand-in Windows.
    /// </summary>
    public class SettingsConsistencyTests : IDisposable
    {
        /// <summary>
        /// The default queue for most tests.
        /// </summary>
        private const string ColourPrinter = "Obrefen Colour Printer";
        /// <summary>
        /// A second queue, used for the advanced finishing cases and for printers with changed
        /// files.
        /// </summary>
        private const string FinishingPrinter = "Obrefen Finishing Printer";

        /// <summary>
        /// A new AppRun for each test instance, ended in Dispose.
        /// </summary>
        private readonly AppRun _run = new AppRun();
        private Screen _screen;

        public void Dispose()
        {
            _run.Dispose();
        }

        [Fact]
        public void BookletAndPagesPerSheetStayInStep()
        {
            Open(ColourPrinter, "TextBlock \"Layout\"");

            // Picks item 2 of the list box after the first "Booklet" label and returns the new
            // tree.
            string tree = Select(1, "TextBlock \"Booklet\"", "#TemplateListBox", 2);
            Assert.Contains("#Line3Text \"Booklet, Creased\"", tree);
            // While the booklet is on, the pages per sheet combo box shows no selection (-1).
            Assert.Contains("#TemplateComboBox items=3 selected=-1", Line(tree, "TextBlock \"Pages per Sheet\"", "#TemplateComboBox"));

            tree = Select(1, "TextBlock \"Pages per Sheet\"", "#TemplateComboBox", 1);
            Assert.Contains("#Line1Text \"2 Pages per Sheet\"", tree);
            // Choosing two pages per sheet turns the booklet back to item 0.
            Assert.Contains("selected=0", Line(tree, "TextBlock \"Booklet\"", "#TemplateListBox"));

            Select(1, "TextBlock \"Booklet\"", "#TemplateListBox", 1);
            // Going through item 1 and back to item 0 returns the summary to one page per sheet.
            tree = Select(1, "TextBlock \"Booklet\"", "#TemplateListBox", 0);
            Assert.Contains("#Line1Text \"1 Page per Sheet\"", tree);
        }

        [Fact]
        public void BasicFinishingKeepsOneFinishingAndLabelsTheFolds()
        {
            string tree = Open(ColourPrinter, "TextBlock \"Finishing\"");
            Assert.Contains("#headerButton \"Crease\"", tree);
            Assert.Contains("TextBlock \"C Tri-Fold\"", tree);

            Select(1, "TextBlock \"Stapling\"", "#TemplateComboBox", 1);
            // Uses the second "Finishing" text in the tree. Picking item 4 there clears the
            // stapling chosen just before and sets two holes.
            tree = Select(2, "TextBlock \"Finishing\"", "#TemplateListBox", 4);

            Assert.Contains("#Line2Text \"No Stapling\"", tree);
            Assert.Contains("#Line3Text \"2 Holes\"", tree);
            Assert.Contains("Images/Settings/Finishing_Hp2.png", tree);

            // Stapling again while the holes are set gives the "Multiple Finishing" summary.
            tree = Select(1, "TextBlock \"Stapling\"", "#TemplateComboBox", 1);
            Assert.Contains("#Line1Text \"Multiple Finishing\"", tree);

            // A printer that also folds half sheets at the top binding opens as well.
            string xcp = Path.Combine(_run.Install(ColourPrinter), "DriverProperties", "product.xcp");
            string fold = "<value>bi-fold-multiple-sheets-print-outside</value>";
            // The half-sheet fold value is added right after the existing bi-fold value.
            File.WriteAllText(xcp, File.ReadAllText(xcp).Replace(fold, fold + "<value>z-fold-half-sheet-top-bind</value>"));
            tree = Open(ColourPrinter, "TextBlock \"Finishing\"");
            Assert.Contains("TextBlock \"C Tri-Fold\"", tree);
        }

        [Fact]
        public void AdvancedFinishingClearsTheOtherFinishings()
        {
            Open(FinishingPrinter, "TextBlock \"Finishing\"");

            string tree = Select(1, "#headerButton \"1 Staple\"", "#TemplateComboBox", 1);
            Assert.Contains("#Line1Text \"1 Staple\"", tree);

            // Item 3 of the finishing list selects the advanced finishing mode before the hole
            // punch choice below.
            Select(2, "TextBlock \"Finishing\"", "#TemplateListBox", 3);
            // Picking two holes clears the staple, shown both by the summary and by the staple
            // combo going back to item 0.
            tree = Select(1, "#headerButton \"2 Holes\"", "#TemplateComboBox", 1);

            Assert.Contains("#Line1Text \"No Stapling\"", tree);
            Assert.Contains("#Line2Text \"2 Holes\"", tree);
            Assert.Contains("selected=0", Line(tree, "#headerButton \"1 Staple\"", "#TemplateComboBox"));
        }

        [Fact]
        public void MultipleFinishingPlacesTheFinishingsOnTheBindingEdge()
        {
            Open(FinishingPrinter, "TextBlock \"Finishing\"");

            Select(2, "TextBlock \"Finishing\"", "#TemplateListBox", 5);
            Select(1, "#headerButton \"Multiple Finishing\"", "#TemplateComboBox", 5);
            // Three texts: the "Multiple Finishing" header, then the next "Hole Punch" label after
            // it, then the combo box after that.
            Select(1, "#headerButton \"Multiple Finishing\"", "TextBlock \"Hole Punch\"", "#TemplateComboBox", 1);
            string tree = Select(1, "TextBlock \"Binding Edge\"", "#TemplateComboBox", 2);

            Assert.Contains("#Line1Text \"Multiple Finishing\"", tree);
            // Moving the binding edge to item 2 moves the two staples to option 3, and the save
            // writes psk:StapleDualTop.
            Assert.Contains("selected=3", Line(tree, "#headerButton \"2 Staples\"", "#TemplateComboBox"));
            Assert.Contains("<psf:Option name=\"psk:StapleDualTop\" />", _screen.Run("save"));

            // One staple and the half-sheet fold follow the edge to its corner and side.
            Select(1, "#headerButton \"Multiple Finishing\"", "#TemplateComboBox", 1);
            Select(1, "#headerButton \"Multiple Finishing\"", "TextBlock \"Folding\"", "#TemplateComboBox", 1);
            tree = Select(1, "TextBlock \"Binding Edge\"", "#TemplateComboBox", 1);
            // With item 1 of the binding edge, the single staple and the fold both move to option
            // 2.
            Assert.Contains("selected=2", Line(tree, "#headerButton \"Multiple Finishing\"", "#TemplateComboBox"));
            Assert.Contains("selected=2", Line(tree, "#headerButton \"Folding\"", "#TemplateComboBox"));
        }

        [Fact]
        public void ChoosingAPaperTypeSetsTheTrayToAutomatic()
        {
            Open(ColourPrinter, "TextBlock \"Paper\"");
            // The tray section is expanded through its header button before its list can be
            // selected.
            _screen.Run("click " + Number(_screen.Run("tree"), 1, "#HeaderButton \"Paper Tray\""));
            string tree = Select(1, "TextBlock \"Paper Tray\"", "#TemplateListBox", 1);
            Assert.Contains("#Line2Text \"Tray 1\"", tree);

            tree = Select(1, "TextBlock \"Paper Type\"", "#TemplateComboBox", 1);

            // A paper type choice resets the tray to item 0, and the summary's tray line shows
            // "Automatically Select" and is collapsed.
            Assert.Contains("#Line2Text \"Automatically Select\" collapsed", tree);
            Assert.Contains("selected=0", Line(tree, "TextBlock \"Paper Tray\"", "#TemplateListBox"));
        }

        [Fact]
        public void TheTwoSidedPictureFollowsTheOrientation()
        {
            Open(ColourPrinter, "TextBlock \"Layout\"");

            string tree = Select(1, "TextBlock \"Orientation\"", "#TemplateListBox", 1);

            Assert.Contains("2SidedPrinting_Landscape_1Sided.png", tree);

            // A printer without an orientation feature opens with the portrait pictures.
            string printer = _run.Install(FinishingPrinter);
            foreach (string file in new[] { "PrintCapabilities.xml", "PrintTicket.xml" })
            {
                string path = Path.Combine(printer, file);
                // Singleline lets . match line breaks, and the lazy .*? stops at the first closing
                // tag, so only the PageOrientation feature is removed from both files.
                File.WriteAllText(path, Regex.Replace(File.ReadAllText(path), "<psf:Feature name=\"psk:PageOrientation\">.*?</psf:Feature>", "", RegexOptions.Singleline));
            }
            tree = Open(FinishingPrinter, "TextBlock \"Layout\"");
            Assert.Contains("2SidedPrinting_Portrait_1Sided.png", tree);
        }

        [Fact]
        public void ThePrintersDefaultPaperIsPicturedByThePaperHandler()
        {
            string tree = Open(FinishingPrinter, "TextBlock \"Paper\"");

            // The printer-default paper picture is the Image that follows the "Paper Size" label.
            Assert.Contains("Paper_Mimic_Lyr_PrnDef.png", Line(tree, "TextBlock \"Paper Size\"", "Image"));
            Assert.Contains("#Line4Text \"Printer Default\"", tree);
        }

        [Fact]
        public void ConstraintsRemoveAndGreyOutValues()
        {
            string tree = Open(ColourPrinter, "TextBlock \"Finishing\"");
            Assert.Contains("#headerButton \"2 Holes\"", tree);
            // "3 Holes" is missing from the tree altogether: that constraint removes the value
            // instead of greying it out.
            Assert.DoesNotContain("\"3 Holes\"", tree);

            // Clicking the "Layout" label itself opens that tile, and Open(null, ...) keeps the
            // current screen.
            _screen.Run("click " + Number(tree, 1, "TextBlock \"Layout\""));
            Select(1, "TextBlock \"Orientation\"", "#TemplateListBox", 1);
            tree = Open(null, "TextBlock \"Finishing\"");

            // After landscape is chosen, two holes stays listed but disabled.
            Assert.Contains("#headerButton \"2 Holes\" disabled", tree);
        }

        [Fact]
        public void ABookletForcesTwoSidedPrintingUntilItIsTurnedOff()
        {
            Open(ColourPrinter, "TextBlock \"Layout\"");

            string tree = Select(1, "TextBlock \"Booklet\"", "#TemplateListBox", 2);
            // Turning the booklet on forces two-sided long-edge printing.
            Assert.Contains("#Line1Text \"2-Sided, Flip on Long Edge\"", tree);

            tree = Select(1, "TextBlock \"Booklet\"", "#TemplateListBox", 0);
            // Turning it off returns the summary to one-sided printing.
            Assert.Contains("#Line1Text \"1-Sided\"", tree);
        }

        [Fact]
        public void StateRulesHideAndDisableTiles()
        {
            Open(ColourPrinter, "TextBlock \"Layout\"");

            string tree = Select(1, "TextBlock \"Orientation\"", "#TemplateListBox", 1);
            // Landscape collapses a list box template, and going back to portrait clears the
            // collapse on the template after the orientation label.
            Assert.Contains("VMListBoxTemplate collapsed", tree);
            tree = Select(1, "TextBlock \"Orientation\"", "#TemplateListBox", 0);
            Assert.DoesNotContain("collapsed", Line(tree, "TextBlock \"Orientation\"", "VMListBoxTemplate"));

            Select(1, "TextBlock \"Booklet\"", "#TemplateListBox", 2);
            tree = Open(null, "TextBlock \"Printing\"");
            // With a booklet on, the two-sided list box is disabled.
            Assert.Contains("disabled", Line(tree, "TextBlock \"2-Sided Printing\"", "#TemplateListBox"));
        }

        /// <summary>
        /// Starts the printing preferences of the queue (unless null) and opens the summary tile
        /// with that text; returns the tree.
        /// </summary>
        private string Open(string queue, string summary)
        {
            // A null queue keeps the screen that is already running, so settings changed earlier
            // in the test stay in effect.
            if (queue != null)
            {
                _screen = _run.Start("print-settings", queue);
            }
            _screen.Run("click " + Number(_screen.Run("tree"), 1, summary));
            return _screen.Run("tree");
        }

        /// <summary>
        /// Selects item index of the element found after the texts (from the nth match of the
        /// first); returns the tree.
        /// </summary>
        private string Select(int nth, params object[] textsAndIndex)
        {
            // The last argument is the item index and the others must be strings, or Cast throws;
            // e.g. (1, "TextBlock \"Booklet\"", "#TemplateListBox", 2) sends "select N 2".
            string[] texts = textsAndIndex.Take(textsAndIndex.Length - 1).Cast<string>().ToArray();
            _screen.Run("select " + Number(_screen.Run("tree"), nth, texts) + " " + textsAndIndex.Last());
            return _screen.Run("tree");
        }

        private static string Number(string tree, int nth, params string[] texts)
        {
            // The first token of the trimmed line is the element number.
            return Line(tree, nth, texts).Trim().Split(' ')[0];
        }

        private static string Line(string tree, params string[] texts)
        {
            return Line(tree, 1, texts);
        }

        /// <summary>
        /// The line holding the last text, each text searched from the line of the one before
        /// (the first from its nth match).
        /// </summary>
        private static string Line(string tree, int nth, params string[] texts)
        {
            string[] lines = tree.Split('\n');
            int at = -1;
            for (int t = 0; t < texts.Length; t++)
            {
                // Only the first text is searched nth times, each time from the line after the
                // last match; e.g. nth 2 skips its first occurrence. Each later text is searched
                // once, starting after the previous match.
                for (int count = 0; count < (t == 0 ? nth : 1); count++)
                {
                    at = Array.FindIndex(lines, at + 1, l => l.Contains(texts[t]));
                    // A missing text fails with its name, instead of an index error on lines[-1].
                    Assert.True(at >= 0, "Not in the tree: " + texts[t]);
                }
            }
            return lines[at];
        }
    }
}
