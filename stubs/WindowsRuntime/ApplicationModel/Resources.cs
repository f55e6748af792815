// Stand-in for the Windows Runtime: Windows.ApplicationModel.Resources, the app's string resources
// read from Strings/en-US/<map>.resw in the installed location, and the resource qualifiers.
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Windows.StandIn;

namespace Windows.ApplicationModel.Resources
{
    /// <summary>
    /// One resource map: the &lt;data name="KEY"&gt;&lt;value&gt;text&lt;/value&gt;&lt;/data&gt;
    /// entries of its .resw file.
    /// </summary>
    public sealed class ResourceLoader
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public ResourceLoader(string name)
        {
            string path = Path.Combine(Host.InstalledLocation, "Strings", "en-US", name + ".resw");
            foreach (XElement data in XDocument.Load(path).Root.Elements("data"))
            {
                _strings[(string)data.Attribute("name")] = (string)data.Element("value");
            }
        }

        /// <summary>
        /// The string with that key; "" when the map has none.
        /// </summary>
        public string GetString(string resource)
        {
            string value;
            return _strings.TryGetValue(resource, out value) ? value : "";
        }
    }
}

namespace Windows.ApplicationModel.Resources.Core
{
    public sealed class ResourceManager
    {
        private static readonly ResourceManager _current = new ResourceManager();
        private readonly ResourceContext _defaultContext = new ResourceContext();

        private ResourceManager()
        {
        }

        public static ResourceManager Current
        {
            get { return _current; }
        }

        public ResourceContext DefaultContext
        {
            get { return _defaultContext; }
        }
    }

    /// <summary>
    /// The qualifiers of the app's language, en-US.
    /// </summary>
    public sealed class ResourceContext
    {
        private readonly Dictionary<string, string> _qualifierValues = new Dictionary<string, string>
        {
            { "LayoutDirection", "LTR" },
        };

        internal ResourceContext()
        {
        }

        public IReadOnlyDictionary<string, string> QualifierValues
        {
            get { return _qualifierValues; }
        }
    }
}
