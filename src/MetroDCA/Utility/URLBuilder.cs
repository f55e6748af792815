using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.Data;
using Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.DeviceInfo;

namespace Obrefen.Printers.Extensions.MetroDCA.Utility
{
    /// <summary>
    /// Builds the web links of a printer. The device status query takes its language from here.
    /// A web link that is not an absolute address names a page of the vendor's web site, one for
    /// each link id in the user's culture.
    /// Each link's Type names the panel kind (StartMenuData.PanelType) and the last character of
    /// its Id the expansion panel it belongs to ("support1" goes to the first support entry).
    /// </summary>
    public class URLBuilder
    {
        private const string VendorSite = "http://www.printvendor.example/";

        private string _ip;
        private string _webLink;
        private string _regLink;
        private string _colorAndCRUsUrl;
        private string _paperStatusUrl;

        /// <summary>
        /// An empty ip or link means that the printer has none. The page paths are relative to
        /// the printer's own web site. All links have one form, whatever the url style.
        /// </summary>
        public URLBuilder(string ip, string webLink, string regLink, string colorAndCRUsUrl, string paperStatusUrl, string urlStyle)
        {
            _ip = ip;
            _webLink = webLink;
            _regLink = regLink;
            _colorAndCRUsUrl = colorAndCRUsUrl;
            _paperStatusUrl = paperStatusUrl;
        }

        /// <summary>
        /// The user's language as a lower-case culture name, e.g. "en-us"; the app's own language,
        /// en-US, when the system names none.
        /// </summary>
        public static string GetMicrosoftLinkCulture()
        {
            string name = CultureInfo.CurrentUICulture.Name;
            return (name.Length > 0 ? name : "en-US").ToLowerInvariant();
        }

        /// <summary>
        /// The product's web link goes to the support, consumables, my-device and no-queues
        /// entries, the registration link to the second my-device entry, and the printer's own
        /// pages (home, supplies levels, paper levels) to the device entries. A web link that is
        /// not an absolute address (the no-queues device's "WIN8DE") gives each id its own page
        /// of the vendor's site, e.g. http://www.printvendor.example/WIN8DE/en-us/noQueues1.
        /// </summary>
        public ObservableCollection<Url> GetURLs()
        {
            var urls = new ObservableCollection<Url>();
            if (!String.IsNullOrEmpty(_webLink))
            {
                Add(urls, StartMenuData.PanelType.SUPPORT, "support", _webLink, 1, 2);
                Add(urls, StartMenuData.PanelType.CONSUMABLES, "consumables", _webLink, 1, 4);
                Add(urls, StartMenuData.PanelType.MYDEVICE, "mydevice", _webLink, 1, 1);
                Add(urls, StartMenuData.PanelType.NOQUEUES, "noQueues", _webLink, 1, 3);
            }
            if (Uri.IsWellFormedUriString(_regLink, UriKind.Absolute))
            {
                Add(urls, StartMenuData.PanelType.MYDEVICE, "mydevice", _regLink, 2, 2);
            }
            if (!String.IsNullOrEmpty(_ip))
            {
                string site = "http://" + _ip + "/";
                Add(urls, StartMenuData.PanelType.DEVICE, "device", site, 1, 1);
                Add(urls, StartMenuData.PanelType.DEVICE, "device", site + _colorAndCRUsUrl, 2, 2);
                Add(urls, StartMenuData.PanelType.DEVICE, "device", site + _paperStatusUrl, 3, 3);
            }
            return urls;
        }

        private static void Add(ObservableCollection<Url> urls, StartMenuData.PanelType type, string idPrefix, string link, int first, int last)
        {
            bool absolute = Uri.IsWellFormedUriString(link, UriKind.Absolute);
            for (int i = first; i <= last; i++)
            {
                string id = idPrefix + i;
                urls.Add(new Url(id, absolute ? link : VendorSite + link + "/" + GetMicrosoftLinkCulture() + "/" + id, type.ToString()));
            }
        }
    }
}
