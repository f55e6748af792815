namespace Obrefen.Printers.Extensions.MetroDCA
{
    /// <summary>
    /// Useful constants to configure the Obrefen experience.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The identity name of Obrefen modern Print Experience.
        /// This name must match the package name in the Obrefen modern Print Experience manifest file.
        /// </summary>
        public static string XFN_MODERN_UI_IDENTITY_NAME = "BrabeVik.PrintExperience";

        /// <summary>
        /// The version number of Obrefen modern Print Experience to list in Devices and Printers.
        /// </summary>
        public static string OBREFEN_MODERN_UI_PLATFORM_VERSION_NUMBER = "2.5";

        /// <summary>
        /// The display name for the Obrefen modern Print Experience.
        /// </summary>
        public static string OBREFEN_MODERN_UI_PLATFORM_DISPLAY_NAME = "Obrefen Print Experience";
    }
}
