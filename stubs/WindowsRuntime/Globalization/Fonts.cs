// Stand-in for the Windows Runtime: Windows.Globalization.Fonts, the fonts for a language.
namespace Windows.Globalization.Fonts
{
    /// <summary>
    /// The fonts for a language: Segoe UI for the user interface, whatever the language.
    /// </summary>
    public sealed class LanguageFontGroup
    {
        public LanguageFontGroup(string languageTag)
        {
            UITextFont = new LanguageFont("Segoe UI");
        }

        public LanguageFont UITextFont { get; private set; }
    }

    public sealed class LanguageFont
    {
        internal LanguageFont(string fontFamily)
        {
            FontFamily = fontFamily;
        }

        public string FontFamily { get; private set; }
    }
}
