namespace VersionAndDate
{
    public class VersionAndDate
    {
        public static string XVERSION_NUM_STRING
        {
            get
            {
                // The same four-part version as the dotted XABOUT_BOX_VERSION_WO_DATE_STRING, but
                // comma-separated and ending in a null character.
                return "6, 159, 5, 3\0";
            }
        }
        public static string XVERSION_COMPANY_NAME
        {
            get
            {
                return "Obrefen Corporation\0";
            }
        }
        // an internal only version string (not translatable)
        public static string XPRINTER_DRIVER_STRING
        {
            get
            {
                return "Obrefen V4 Print Driver\0";
            }
        }
        // extra stuff (null string) can move into XVERSION_COPYRIGHT_STRING
        public static string XVERSION_COPYRIGHT
        {
            get
            {
                // The result is a one-character string holding only '\0', so its Length is 1, not
                // 0.
                return ("\0");
            }
        }
        // standard copyright message
        public static string XVERSION_COPYRIGHT_STRING
        {
            get
            {
                return "Copyright (c) 2000-2015 Obrefen Corporation\0";
            }
        }
        // trademark or intellectual property message (this is not translatable)
        public static string XVERSION_TRADEMARK_STRING
        {
            get
            {
                // Like XVERSION_COPYRIGHT, this is a single null character rather than an empty
                // string.
                return ("\0");
            }
        }
        // Driver Registry data version
        public static string XREGISTRY_DATA_VER_NAME
        {
            get
            {
                return "V6.0";
            }
        }
        // use this only for the copyright section of the about box
        public static string XABOUT_BOX_COPYRIGHT_CURRENT_YEAR_STRING
        {
            get
            {
                return "2015";
            }
        }
        public static string XABOUT_BOX_COPYRIGHT_YEARS_STRING
        {
            get
            {
                return "2000-2015";
            }
        }
        public static string XABOUT_BOX_VERSION_STRING
        {
            get
            {
                // The two literals are joined with no separator, so the version number runs
                // straight into the second text.
                return "6.159.5.3" + "V 2015.07.30";
            }
        }
        public static string XABOUT_BOX_VERSION_WO_DATE_STRING
        {
            get
            {
                return "6.159.5.3";
            }
        }
        public static string XVERSION_PLATFORM_VERSION_STRING_RES
        {
            get
            {
                // Identical to XVERSION_PLATFORM_VERSION_STRING except for the trailing null
                // character.
                return "2.5\0";
            }
        }
        public static string XVERSION_PLATFORM_VERSION_STRING
        {
            get
            {
                return "2.5";
            }
        }
        // API platform support
        public static string XVOYAGER_DRIVER_PLATFORM_CODE
        {
            get
            {
                return "XR6P2.0";
            }
        }
    }
}
