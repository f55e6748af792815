using System.Globalization;

namespace Obrefen.Printers.Extensions.MetroDCA.Utility
{
    /// <summary>
    /// Builds the web links of a printer. The device status query takes its language from here.
    /// </summary>
    public class URLBuilder
    {
        /// <summary>
        /// The user's language as a lower-case culture name, e.g. "en-us"; the app's own language,
        /// en-US, when the system names none.
        /// </summary>
        public static string GetMicrosoftLinkCulture()
        {
            string name = CultureInfo.CurrentUICulture.Name;
            return (name.Length > 0 ? name : "en-US").ToLowerInvariant();
        }
    }
}
