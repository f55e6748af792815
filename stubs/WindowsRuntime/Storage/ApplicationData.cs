// Stand-in for the Windows Runtime: Windows.Storage's application data (local folder and local
// settings), kept across runs under Host.LocalFolder.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Windows.Foundation.Collections;
using Windows.StandIn;

namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        private static readonly ApplicationData _current = new ApplicationData();
        private readonly ApplicationDataContainer _localSettings = new ApplicationDataContainer();

        private ApplicationData()
        {
        }

        public static ApplicationData Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The app's local folder (Host.LocalFolder), created when missing.
        /// </summary>
        public StorageFolder LocalFolder
        {
            get
            {
                Directory.CreateDirectory(Host.LocalFolder);
                return new StorageFolder(Host.LocalFolder);
            }
        }

        public ApplicationDataContainer LocalSettings
        {
            get { return _localSettings; }
        }
    }

    public sealed class ApplicationDataContainer
    {
        private readonly SettingsFile _values = new SettingsFile();

        internal ApplicationDataContainer()
        {
        }

        public IPropertySet Values
        {
            get { return _values; }
        }
    }

    /// <summary>
    /// The local settings as the file Settings.xml in Host.LocalFolder
    /// (<c>&lt;Settings&gt;&lt;Value Name="key"&gt;text&lt;/Value&gt;&lt;/Settings&gt;</c>): each read
    /// looks the name up in the file, each write stores the value's text there at once.
    /// </summary>
    internal sealed class SettingsFile : IPropertySet
    {
        private static readonly object _lock = new object();

        public object this[string key]
        {
            get
            {
                lock (_lock)
                {
                    XElement value = Host.FindNamed(FilePath, "Value", key);
                    return value == null ? null : value.Value;
                }
            }
            set
            {
                lock (_lock)
                {
                    XElement root = Load();
                    root.Elements("Value").Where(e => (string)e.Attribute("Name") == key).Remove();
                    if (value != null)
                    {
                        root.Add(new XElement("Value", new XAttribute("Name", key), global::System.Convert.ToString(value, CultureInfo.InvariantCulture)));
                    }
                    Directory.CreateDirectory(Host.LocalFolder);
                    root.Save(FilePath);
                }
            }
        }

        private static string FilePath
        {
            get { return Path.Combine(Host.LocalFolder, "Settings.xml"); }
        }

        private static XElement Load()
        {
            return File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("Settings");
        }
    }
}
