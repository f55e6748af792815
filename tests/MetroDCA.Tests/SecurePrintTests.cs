/*
 * Covers secure print, the passcode, the private API settings and the annotations in the printing
 * preferences. xUnit creates one instance per test, so each test owns one AppRun and calls Dispose
 * on it afterwards. A test that needs changed printer files calls CopyPrinter before Start, so the
 * screen opens over the edited files. OpenSummary clicks the summary tile above a label, and
 * Number reads the first number on the first matching tree line. The tests then type, click or
 * select by that number. They check the HTML-decoded "save" text, the tree, UserProperties.xml in
 * the run's local folder, or console output captured through Host.Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Windows.StandIn;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// Secure print, the passcode, the private API settings and annotations in the printing
    /// preferences, through the stand-in Windows.
    /// </summary>
    public class SecurePrintTests : IDisposable
    {
        /// <summary>
        /// Every test uses this queue, and the user's files for it live in _run.Local joined with
        /// this name.
        /// </summary>
        private const string Queue = "Obrefen Colour Printer";
        /// <summary>
        /// A new AppRun for each test instance, ended in Dispose.
        /// </summary>
        private readonly AppRun _run = new AppRun();
        /// <summary>
        /// Set by Start; a test must call Start before using it.
        /// </summary>
        private Screen _screen;

        [Fact]
        public void SaveWritesTheApiSettingsFromTheTicketAndTheXcapAndTheInstalledOptionsCount()
        {
            // Appends a ParameterInit holding HTML-encoded API settings XML just before the
            // ticket's closing tag, and adds an installed option that holds jobs for
            // authentication by user id.
            CopyPrinter(ticket => ticket.Replace("</psf:PrintTicket>",
                "<psf:ParameterInit name=\"ns0000:JobObrefenPublicDocSettings\"><psf:Value xsi:type=\"xsd:string\">"
                + WebUtility.HtmlEncode("<ObrefenPublicDocSettings><print-quality-level>high</print-quality-level></ObrefenPublicDocSettings>")
                + "</psf:Value></psf:ParameterInit></psf:PrintTicket>"),
                "<Option Name=\"installable-hold-for-authentication-actual\">user-id</Option>");
            Start();

            // Decoding turns the escaped API settings back into XML, so the tag assertions below
            // can match them as plain substrings.
            string saved = WebUtility.HtmlDecode(_screen.Run("save"));
            // The save above happens before the job type is changed, so the saved text holds the
            // values the screen opened with; the selection only matters for the tree check at the
            // end.
            OpenSummary("Job Type");
            _screen.Run("select " + Number(_screen.Run("tree"), "ExtendedListBox") + " 1");

            Assert.Contains("<print-quality-level>high</print-quality-level>", saved);
            Assert.Contains("<job-type-api>normal-print</job-type-api>", saved);
            Assert.Contains("<creator-version-attributes xml:space=\"preserve\">ModernUI 6.159.5.3V 2015.07.30</creator-version-attributes>", saved);
            // Held for authentication by user id: no passcode extension for secure print.
            Assert.DoesNotContain("VMPasswordTemplate", _screen.Run("tree"));
        }

        [Fact]
        public void TheSecurePrintTileSavesTheValidPasscodeEncrypted()
        {
            Start();
            string tree = OpenSummary("Job Type");

            // The tree was read before this click, and its numbers are reused for the password
            // box, which relies on the click not renumbering elements.
            _screen.Run("click " + Number(tree, "CheckBox \"Secure Print\""));
            _screen.Run("type " + Number(tree, "PasswordBox password=") + " 1234");
            string saved = WebUtility.HtmlDecode(_screen.Run("save"));

            // The API settings carry the passcode in encrypted form, while the JobPasscodeString
            // parameter keeps the typed digits.
            Assert.Contains("<job-password>41595751</job-password>", saved);
            Assert.Matches("JobPasscode\">\\s*<psf:Option name=\"psk:On\"", saved);
            Assert.Matches("JobPasscodeString\">\\s*<psf:Value xsi:type=\"xsd:string\">1234<", saved);
            // The encrypted passcode is also kept per queue in UserProperties.xml, which is how a
            // later start can offer it again.
            Assert.Contains("<String Name=\"DefaultSecurePrintPasswordMin4Max10\">41595751</String>",
                File.ReadAllText(Path.Combine(_run.Local, Queue, "UserProperties.xml")));
        }

        [Fact]
        public void AnInvalidPasscodeShowsItsErrorAndIsNotSaved()
        {
            Start();
            string tree = OpenSummary("Job Type");

            _screen.Run("click " + Number(tree, "CheckBox \"Secure Print\""));
            _screen.Run("type " + Number(tree, "PasswordBox password=") + " 12");
            tree = _screen.Run("tree");
            string saved = WebUtility.HtmlDecode(_screen.Run("save"));

            // The regex requires the error TextBlock on the line right after a password box that
            // shows two masked characters.
            Assert.Matches("PasswordBox password=\"\\*\\*\"\r?\n *\\d+ TextBlock #CapabilitiesText \"The passcode must be 4 to 10 digits long.\"\r?\n", tree);
            // An empty job-password element shows that the refused passcode was not written.
            Assert.Contains("<job-password></job-password>", saved);
        }

        [Fact]
        public void ThePasscodeTileTakesDigitsUpToTheMaximumLength()
        {
            Start();
            OpenSummary("Job Type");
            // Item 1 of the job type list brings up the #PasscodeBox tile used in this test and
            // the letter test.
            _screen.Run("select " + Number(_screen.Run("tree"), "ExtendedListBox") + " 1");
            int passcode = Number(_screen.Run("tree"), "PasswordBox #PasscodeBox");

            _screen.Run("type " + passcode + " 5678");
            // The box still shows four masked characters afterwards, and the saved value differs
            // from the one for 1234, so the eleven-digit entry does not replace 5678.
            _screen.Run("type " + passcode + " 56789012345");
            string tree = _screen.Run("tree");
            string saved = WebUtility.HtmlDecode(_screen.Run("save"));

            Assert.Contains("PasswordBox #PasscodeBox password=\"****\"", tree);
            Assert.Contains("<job-password>455D535D</job-password>", saved);
        }

        [Fact]
        public void APasscodeWithALetterIsRefused()
        {
            // The passcode saved before holds a letter: "12a4", encrypted.
            Directory.CreateDirectory(Path.Combine(_run.Local, Queue));
            // Seeds the stored passcode before Start, so the screen opens with it; the empty box
            // shows that it is refused on load.
            File.WriteAllText(Path.Combine(_run.Local, Queue, "UserProperties.xml"),
                "<Properties><String Name=\"DefaultSecurePrintPasswordMin4Max10\">41590551</String></Properties>");
            Start();
            OpenSummary("Job Type");
            _screen.Run("select " + Number(_screen.Run("tree"), "ExtendedListBox") + " 1");
            Assert.Contains("PasswordBox #PasscodeBox password=\"\"", _screen.Run("tree"));

            // Typing a letter is refused as well: the box stays empty and nothing is saved.
            _screen.Run("type " + Number(_screen.Run("tree"), "PasswordBox #PasscodeBox") + " 12a4");

            Assert.Contains("PasswordBox #PasscodeBox password=\"\"", _screen.Run("tree"));
            Assert.Contains("<job-password></job-password>", WebUtility.HtmlDecode(_screen.Run("save")));
        }

        [Fact]
        public void OpeningWithSecurePrintOnAndAShortPasscodeWarns()
        {
            // String.Replace switches every plain psk:Off option in the ticket to psk:On and adds
            // a two-digit passcode string; null skips the installed option.
            CopyPrinter(ticket => ticket.Replace("<psf:Option name=\"psk:Off\"/>", "<psf:Option name=\"psk:On\"/>")
                .Replace("</psf:PrintTicket>", "<psf:ParameterInit name=\"psk11:JobPasscodeString\"><psf:Value xsi:type=\"xsd:string\">12</psf:Value></psf:ParameterInit></psf:PrintTicket>"), null);
            // Host.Output is swapped for a StringWriter so that the warning written during Start
            // can be read afterwards.
            TextWriter output = Host.Output;
            StringWriter start = new StringWriter();
            Host.Output = start;
            try
            {
                Start();
            }
            finally
            {
                // Restored in finally, so a failing Start does not leave later code writing into
                // this test's writer.
                Host.Output = output;
            }

            Assert.Contains("Secure Print is on, but the passcode is not valid. Enter a new passcode.", start.ToString());
        }

        [Fact]
        public void TheDriversAnnotationsAreOfferedAndTheChosenOneSaved()
        {
            Start();
            string tree = OpenSummary("Watermark");

            // Item 2 is "Confidential", the third entry in the order asserted below.
            _screen.Run("select " + Number(tree, "ExtendedComboBox") + " 2");
            string saved = WebUtility.HtmlDecode(_screen.Run("save"));

            // [^#]* lets only text without an element id lie between the four entries, so they
            // must appear in this order.
            Assert.Matches("TextBlock \"None\"[^#]*TextBlock \"Draft\"[^#]*TextBlock \"Confidential\"[^#]*TextBlock \"Copy\"", tree);
            Assert.Contains("<annotation-col-api><annotation-element-col-api><value><type-api>type-text</type-api><text-api>Confidential</text-api>", saved);
        }

        [Fact]
        public void TheUsersAnnotationStoreReplacesTheDrivers()
        {
            Directory.CreateDirectory(Path.Combine(_run.Local, Queue));
            // A single definition in the user's AnnotationStore file in the queue's local folder.
            File.WriteAllText(Path.Combine(_run.Local, Queue, "AnnotationStore"),
                "<AnnotationStore><AnnotationDefinition><annotation-col-api><annotation-name-api>Internal</annotation-name-api>"
                + "<annotation-element-col-api><value><type-api>type-text</type-api></value></annotation-element-col-api>"
                + "</annotation-col-api></AnnotationDefinition></AnnotationStore>");
            Start();

            string tree = OpenSummary("Watermark");

            // Two items instead of the driver's list, one of them "Internal", shows that the
            // user's store is used in place of the driver's.
            Assert.Contains("ExtendedComboBox #TemplateComboBox items=2", tree);
            Assert.Contains("TextBlock \"Internal\"", tree);
        }

        public void Dispose()
        {
            // xUnit calls this after each test; it ends the run this instance owns.
            _run.Dispose();
        }

        private void Start()
        {
            _screen = _run.Start("print-settings", Queue);
        }

        /// <summary>
        /// Installs the sample printer with its ticket changed and an installed option added (if
        /// any).
        /// </summary>
        private void CopyPrinter(Func<string, string> changeTicket, string installedOption)
        {
            // Install returns the printer folder; the ticket is read, changed by the caller's
            // function and written back in place.
            string printer = _run.Install(Queue);
            string ticket = Path.Combine(printer, "PrintTicket.xml");
            File.WriteAllText(ticket, changeTicket(File.ReadAllText(ticket)));
            if (installedOption != null)
            {
                string options = Path.Combine(printer, "InstallableOptions.xml");
                // The option is inserted just before the closing tag, so it becomes the last
                // installed option.
                File.WriteAllText(options, File.ReadAllText(options).Replace("</InstallableOptions>", installedOption + "</InstallableOptions>"));
            }
        }

        /// <summary>
        /// Opens the summary tile with this label and returns the tree.
        /// </summary>
        private string OpenSummary(string label)
        {
            string tree = _screen.Run("tree");
            string[] lines = tree.Split('\n');
            // FindIndex gives -1 if no line has the label; Take(-1) is then empty and Last throws.
            int labelLine = Array.FindIndex(lines, l => l.Contains("TextBlock \"" + label + "\""));
            string button = lines.Take(labelLine).Last(l => l.Contains("Button #TemplateButton"));
            // The first run of digits on the button's line is its element number.
            _screen.Run("click " + Regex.Match(button, "\\d+").Value);
            return _screen.Run("tree");
        }

        /// <summary>
        /// The number of the first element whose line in the tree contains the text.
        /// </summary>
        private static int Number(string tree, string text)
        {
            // First throws if no line contains the text; otherwise the first digit run on that
            // line, e.g. "  17 PasswordBox password=" gives 17.
            return int.Parse(Regex.Match(tree.Split('\n').First(l => l.Contains(text)), "\\d+").Value);
        }
    }
}
