// Stand-in for Microsoft's printer extension sample library: the printer property bags. A bag keeps
// its strings and integers in an XML file
// (<Properties><String Name="..">text</String><Int Name="..">7363</Int></Properties>) and its
// streams as files named by key in a folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Windows.StandIn;

namespace Microsoft.Samples.Printing.PrinterExtension.Types
{
    /// <summary>
    /// A printer property bag: named strings, integers and streams. A missing key throws.
    /// </summary>
    public interface IPrinterPropertyBag
    {
        string GetString(string name);

        void SetString(string name, string value);

        int GetInt(string name);

        Stream GetReadStream(string name);
    }

    /// <summary>
    /// A property bag over a values file and a stream folder (null: the bag has no streams).
    /// </summary>
    internal class PrinterPropertyBag : IPrinterPropertyBag
    {
        private readonly string _valuesFile;
        private readonly string _streamFolder;

        public PrinterPropertyBag(string valuesFile, string streamFolder)
        {
            _valuesFile = valuesFile;
            _streamFolder = streamFolder;
        }

        public string GetString(string name)
        {
            return GetValue("String", name);
        }

        /// <summary>
        /// Sets a string and saves the values file at once, so it is kept for later runs.
        /// </summary>
        public void SetString(string name, string value)
        {
            XDocument document = File.Exists(_valuesFile) ? XDocument.Load(_valuesFile) : new XDocument(new XElement("Properties"));
            XElement element = document.Root.Elements("String").FirstOrDefault(e => (string)e.Attribute("Name") == name);
            if (element == null)
            {
                element = new XElement("String", new XAttribute("Name", name));
                document.Root.Add(element);
            }
            element.Value = value;
            Directory.CreateDirectory(Path.GetDirectoryName(_valuesFile));
            document.Save(_valuesFile);
        }

        public int GetInt(string name)
        {
            return int.Parse(GetValue("Int", name), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the content of the stream file named by the key.
        /// </summary>
        public Stream GetReadStream(string name)
        {
            string path = _streamFolder == null ? null : Path.Combine(_streamFolder, name);
            if (path == null || !File.Exists(path))
            {
                throw new FileNotFoundException("No stream property named " + name + ".", name);
            }
            return new MemoryStream(File.ReadAllBytes(path));
        }

        private string GetValue(string kind, string name)
        {
            XElement element = Host.FindNamed(_valuesFile, kind, name);
            if (element == null)
            {
                throw new KeyNotFoundException("No " + kind + " property named " + name + ".");
            }
            return element.Value;
        }
    }
}
