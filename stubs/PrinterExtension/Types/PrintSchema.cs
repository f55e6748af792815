// Stand-in for Microsoft's printer extension sample library: the print ticket and the printer
// capabilities as Print Schema XML (psf:PrintTicket, psf:PrintCapabilities) with an object model
// over it: features, their options (display name, constrained state, pages per sheet, media size),
// the copies parameter, and the XML itself as streams. The ticket is the PrinterDevice's single
// store, so the object model and the streams always see each other's writes. The capabilities come
// from the printer folder's PrintCapabilities.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Windows.StandIn;

namespace Microsoft.Samples.Printing.PrinterExtension.Types
{
    #region Interfaces

    /// <summary>
    /// How a capabilities option is constrained (the option's psk:Constrained property).
    /// </summary>
    public enum PrintSchemaConstrainedSetting
    {
        None,
        PrintTicket,
        Admin,
        Device,
    }

    /// <summary>
    /// A named Print Schema element: the local part of its name and its namespace URI.
    /// </summary>
    public interface IPrintSchemaElement
    {
        string Name { get; }

        string XmlNamespace { get; }
    }

    public interface IPrintSchemaDisplayableElement : IPrintSchemaElement
    {
        string DisplayName { get; }
    }

    public interface IPrintSchemaOption : IPrintSchemaDisplayableElement
    {
        PrintSchemaConstrainedSetting Constrained { get; }
    }

    /// <summary>
    /// An option of psk:JobNUpAllDocumentsContiguously or psk:DocumentNUp.
    /// </summary>
    public interface IPrintSchemaNUpOption : IPrintSchemaOption
    {
        uint PagesPerSheet { get; }
    }

    /// <summary>
    /// An option of psk:PageMediaSize.
    /// </summary>
    public interface IPrintSchemaPageMediaSizeOption : IPrintSchemaOption
    {
        uint WidthInMicrons { get; }

        uint HeightInMicrons { get; }
    }

    public interface IPrintSchemaFeature
    {
        /// <summary>
        /// The feature's option; setting it (on a ticket feature, with a capabilities option)
        /// makes the ticket select that option.
        /// </summary>
        IPrintSchemaOption SelectedOption { get; set; }
    }

    public interface IPrintSchemaTicket
    {
        IPrintSchemaCapabilities GetCapabilities();

        /// <summary>
        /// The ticket's feature with this name in the first of the namespaces that has one, or null.
        /// </summary>
        IPrintSchemaFeature GetFeature(string name, IEnumerable<string> xmlNamespaces);

        /// <summary>
        /// The ticket's feature with this name in the Print Schema keywords namespace, or null.
        /// </summary>
        IPrintSchemaFeature GetFeature(string name);

        uint JobCopiesAllDocuments { get; set; }

        /// <summary>
        /// The ticket XML, or null when there is no ticket.
        /// </summary>
        Stream GetReadStream();

        /// <summary>
        /// A stream whose content replaces the ticket when it is disposed.
        /// </summary>
        Stream GetWriteStream();
    }

    public interface IPrintSchemaCapabilities
    {
        IPrintSchemaFeature GetFeature(string name, IEnumerable<string> xmlNamespaces);

        IPrintSchemaFeature GetFeature(string name);

        /// <summary>
        /// The capabilities' options of the feature of that name (the feature may be a ticket's),
        /// or null when the capabilities don't have it.
        /// </summary>
        IEnumerable<IPrintSchemaOption> GetOptions(IPrintSchemaFeature feature);

        uint JobCopiesAllDocumentsMinValue { get; }

        uint JobCopiesAllDocumentsMaxValue { get; }

        Stream GetReadStream();
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Print Schema names and QName lookups.
    /// </summary>
    internal static class PrintSchema
    {
        public static readonly XNamespace Psf = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
        public static readonly XNamespace Psk = "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords";

        /// <summary>
        /// The full name that a QName text such as "psk:ISOA4" stands for where it is written, or
        /// null when it is missing or its prefix is not declared.
        /// </summary>
        public static XName ResolveQName(XElement scope, string qname)
        {
            if (qname == null)
            {
                return null;
            }
            int colon = qname.IndexOf(':');
            XNamespace ns = colon < 0 ? scope.GetDefaultNamespace() : scope.GetNamespaceOfPrefix(qname.Substring(0, colon));
            return ns == null ? null : ns + qname.Substring(colon + 1);
        }

        /// <summary>
        /// The full name in an element's name attribute.
        /// </summary>
        public static XName NameOf(XElement element)
        {
            return ResolveQName(element, (string)element.Attribute("name"));
        }

        /// <summary>
        /// The first child of that kind (e.g. psf:Feature) whose name attribute stands for the name.
        /// </summary>
        public static XElement FindChild(XElement parent, XName kind, XName name)
        {
            return parent.Elements(kind).FirstOrDefault(e => NameOf(e) == name);
        }

        /// <summary>
        /// The text of the psf:Value of a child of that kind (psf:Property, psf:ScoredProperty) and
        /// name, or null.
        /// </summary>
        public static string ValueOf(XElement parent, XName kind, XName name)
        {
            XElement property = FindChild(parent, kind, name);
            XElement value = property == null ? null : property.Element(Psf + "Value");
            return value == null ? null : value.Value;
        }

        public static Stream ToStream(XDocument document)
        {
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            stream.Position = 0;
            return stream;
        }
    }

    /// <summary>
    /// A print ticket or capabilities document: finds its top-level features.
    /// </summary>
    internal abstract class PrintSchemaDocument
    {
        internal abstract XElement Root { get; }

        public IPrintSchemaFeature GetFeature(string name, IEnumerable<string> xmlNamespaces)
        {
            foreach (string ns in xmlNamespaces)
            {
                XName featureName = XName.Get(name, ns);
                if (FindFeature(featureName) != null)
                {
                    return new PrintSchemaFeature(this, featureName);
                }
            }
            return null;
        }

        public IPrintSchemaFeature GetFeature(string name)
        {
            return GetFeature(name, new[] { PrintSchema.Psk.NamespaceName });
        }

        internal XElement FindFeature(XName name)
        {
            return Root == null ? null : PrintSchema.FindChild(Root, PrintSchema.Psf + "Feature", name);
        }
    }

    /// <summary>
    /// The session's print ticket: PrinterDevice.PrintTicket.
    /// </summary>
    internal class PrintSchemaTicket : PrintSchemaDocument, IPrintSchemaTicket
    {
        private readonly PrinterDevice _device;

        public PrintSchemaTicket(PrinterDevice device)
        {
            _device = device;
        }

        internal override XElement Root
        {
            get { return _device.PrintTicket == null ? null : _device.PrintTicket.Root; }
        }

        public IPrintSchemaCapabilities GetCapabilities()
        {
            return new PrintSchemaCapabilities(XDocument.Load(Path.Combine(_device.Folder, "PrintCapabilities.xml")));
        }

        /// <summary>
        /// The ticket's psk:JobCopiesAllDocuments ParameterInit.
        /// </summary>
        public uint JobCopiesAllDocuments
        {
            get { return uint.Parse(CopiesValue().Value, CultureInfo.InvariantCulture); }
            set { CopiesValue().Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public Stream GetReadStream()
        {
            return _device.PrintTicket == null ? null : PrintSchema.ToStream(_device.PrintTicket);
        }

        public Stream GetWriteStream()
        {
            return new TicketWriteStream(_device);
        }

        private XElement CopiesValue()
        {
            return PrintSchema.FindChild(Root, PrintSchema.Psf + "ParameterInit", PrintSchema.Psk + "JobCopiesAllDocuments").Element(PrintSchema.Psf + "Value");
        }

        /// <summary>
        /// Collects the new ticket XML and makes it the ticket when disposed.
        /// </summary>
        private class TicketWriteStream : MemoryStream
        {
            private readonly PrinterDevice _device;
            private bool _committed;

            public TicketWriteStream(PrinterDevice device)
            {
                _device = device;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && !_committed)
                {
                    _committed = true;
                    Position = 0;
                    _device.PrintTicket = XDocument.Load(this);
                }
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// The printer's capabilities document.
    /// </summary>
    internal class PrintSchemaCapabilities : PrintSchemaDocument, IPrintSchemaCapabilities
    {
        private readonly XDocument _document;

        public PrintSchemaCapabilities(XDocument document)
        {
            _document = document;
        }

        internal override XElement Root
        {
            get { return _document.Root; }
        }

        public IEnumerable<IPrintSchemaOption> GetOptions(IPrintSchemaFeature feature)
        {
            if (feature == null)
            {
                return null;
            }
            XName name = ((PrintSchemaFeature)feature).FeatureName;
            XElement element = FindFeature(name);
            if (element == null)
            {
                return null;
            }
            return element.Elements(PrintSchema.Psf + "Option").Select(o => PrintSchemaOption.Create(o, name)).ToList();
        }

        /// <summary>
        /// psf:MinValue of the psk:JobCopiesAllDocuments ParameterDef.
        /// </summary>
        public uint JobCopiesAllDocumentsMinValue
        {
            get { return CopiesLimit("MinValue"); }
        }

        /// <summary>
        /// psf:MaxValue of the psk:JobCopiesAllDocuments ParameterDef.
        /// </summary>
        public uint JobCopiesAllDocumentsMaxValue
        {
            get { return CopiesLimit("MaxValue"); }
        }

        public Stream GetReadStream()
        {
            return PrintSchema.ToStream(_document);
        }

        private uint CopiesLimit(string property)
        {
            XElement definition = PrintSchema.FindChild(Root, PrintSchema.Psf + "ParameterDef", PrintSchema.Psk + "JobCopiesAllDocuments");
            return uint.Parse(PrintSchema.ValueOf(definition, PrintSchema.Psf + "Property", PrintSchema.Psf + property), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A feature of a ticket or capabilities document, found again by name on each use so that it
    /// follows a ticket replaced through GetWriteStream.
    /// </summary>
    internal class PrintSchemaFeature : IPrintSchemaFeature
    {
        private readonly PrintSchemaDocument _document;

        public PrintSchemaFeature(PrintSchemaDocument document, XName featureName)
        {
            _document = document;
            FeatureName = featureName;
        }

        internal XName FeatureName { get; private set; }

        /// <summary>
        /// Reads the feature's (first) option; writing replaces the feature's options by a copy of
        /// the given option without its capabilities-only psf:Property children. The option's
        /// QName texts are copied as they are, so the ticket must declare the capabilities' prefixes.
        /// </summary>
        public IPrintSchemaOption SelectedOption
        {
            get
            {
                XElement feature = _document.FindFeature(FeatureName);
                XElement option = feature == null ? null : feature.Element(PrintSchema.Psf + "Option");
                return option == null ? null : PrintSchemaOption.Create(option, FeatureName);
            }
            set
            {
                XElement feature = _document.FindFeature(FeatureName);
                XElement option = new XElement(((PrintSchemaOption)value).Element);
                option.Elements(PrintSchema.Psf + "Property").Remove();
                feature.Elements(PrintSchema.Psf + "Option").Remove();
                feature.Add(option);
            }
        }
    }

    /// <summary>
    /// A psf:Option element.
    /// </summary>
    internal class PrintSchemaOption : IPrintSchemaOption
    {
        public PrintSchemaOption(XElement element)
        {
            Element = element;
        }

        internal XElement Element { get; private set; }

        /// <summary>
        /// The option object for a feature: media size options for psk:PageMediaSize, N-up options
        /// for the two psk N-up features.
        /// </summary>
        internal static PrintSchemaOption Create(XElement element, XName featureName)
        {
            if (featureName == PrintSchema.Psk + "PageMediaSize")
            {
                return new PrintSchemaPageMediaSizeOption(element);
            }
            if (featureName == PrintSchema.Psk + "JobNUpAllDocumentsContiguously" || featureName == PrintSchema.Psk + "DocumentNUp")
            {
                return new PrintSchemaNUpOption(element);
            }
            return new PrintSchemaOption(element);
        }

        public string Name
        {
            get
            {
                XName name = PrintSchema.NameOf(Element);
                return name == null ? null : name.LocalName;
            }
        }

        public string XmlNamespace
        {
            get
            {
                XName name = PrintSchema.NameOf(Element);
                return name == null ? null : name.NamespaceName;
            }
        }

        /// <summary>
        /// The option's psk:DisplayName property, or null.
        /// </summary>
        public string DisplayName
        {
            get { return PrintSchema.ValueOf(Element, PrintSchema.Psf + "Property", PrintSchema.Psk + "DisplayName"); }
        }

        /// <summary>
        /// The option's psk:Constrained property: psk:None (or absent), psk:PrintTicketSettings,
        /// psk:AdminSettings or psk:DeviceSettings.
        /// </summary>
        public PrintSchemaConstrainedSetting Constrained
        {
            get
            {
                string value = PrintSchema.ValueOf(Element, PrintSchema.Psf + "Property", PrintSchema.Psk + "Constrained");
                switch (value == null ? "None" : value.Substring(value.IndexOf(':') + 1))
                {
                    case "None":
                        return PrintSchemaConstrainedSetting.None;
                    case "PrintTicketSettings":
                        return PrintSchemaConstrainedSetting.PrintTicket;
                    case "AdminSettings":
                        return PrintSchemaConstrainedSetting.Admin;
                    case "DeviceSettings":
                        return PrintSchemaConstrainedSetting.Device;
                    default:
                        throw new FormatException("Unknown constrained setting " + value + ".");
                }
            }
        }

        protected uint ScoredValue(string property)
        {
            return uint.Parse(PrintSchema.ValueOf(Element, PrintSchema.Psf + "ScoredProperty", PrintSchema.Psk + property), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// An N-up option: its psk:PagesPerSheet scored property.
    /// </summary>
    internal class PrintSchemaNUpOption : PrintSchemaOption, IPrintSchemaNUpOption
    {
        public PrintSchemaNUpOption(XElement element)
            : base(element)
        {
        }

        public uint PagesPerSheet
        {
            get { return ScoredValue("PagesPerSheet"); }
        }
    }

    /// <summary>
    /// A media size option: its psk:MediaSizeWidth and psk:MediaSizeHeight scored properties (microns).
    /// </summary>
    internal class PrintSchemaPageMediaSizeOption : PrintSchemaOption, IPrintSchemaPageMediaSizeOption
    {
        public PrintSchemaPageMediaSizeOption(XElement element)
            : base(element)
        {
        }

        public uint WidthInMicrons
        {
            get { return ScoredValue("MediaSizeWidth"); }
        }

        public uint HeightInMicrons
        {
            get { return ScoredValue("MediaSizeHeight"); }
        }
    }

    #endregion
}
