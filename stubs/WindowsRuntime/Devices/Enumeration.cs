// Stand-in for the Windows Runtime: Windows.Devices.Enumeration (and .Pnp), answered from the
// printers installed on the stand-in: the sub-folders of Host.PrintersFolder that hold a device.xml
// (<Device ContainerId="GUID"><AppPackageFamilyName>name</AppPackageFamilyName>...</Device>).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Xml.Linq;
using Windows.Foundation;
using Windows.StandIn;

namespace Windows.Devices.Enumeration
{
    /// <summary>
    /// One printer interface: Id = the queue's folder name.
    /// </summary>
    public sealed class DeviceInformation
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        private DeviceInformation(string id, Guid containerId)
        {
            Id = id;
            _properties["System.Devices.ContainerId"] = containerId;
        }

        public string Id { get; private set; }

        /// <summary>
        /// "System.Devices.ContainerId": the printer's container id (a Guid).
        /// </summary>
        public IReadOnlyDictionary<string, object> Properties
        {
            get { return _properties; }
        }

        /// <summary>
        /// Every installed printer, in folder name order. The stand-in holds only printer
        /// interfaces, so the filter has nothing else to leave out.
        /// </summary>
        public static IAsyncOperation<DeviceInformationCollection> FindAllAsync(string aqsFilter, IEnumerable<string> additionalProperties)
        {
            List<DeviceInformation> devices = InstalledPrinters.All()
                .Select(p => new DeviceInformation(Path.GetFileName(p.Key), InstalledPrinters.ContainerId(p.Value)))
                .ToList();
            return AsyncInfo.Run(token => Task.FromResult(new DeviceInformationCollection(devices)));
        }
    }

    public sealed class DeviceInformationCollection : IReadOnlyList<DeviceInformation>
    {
        private readonly List<DeviceInformation> _devices;

        internal DeviceInformationCollection(List<DeviceInformation> devices)
        {
            _devices = devices;
        }

        public int Count
        {
            get { return _devices.Count; }
        }

        public DeviceInformation this[int index]
        {
            get { return _devices[index]; }
        }

        public IEnumerator<DeviceInformation> GetEnumerator()
        {
            return _devices.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The printers installed on the stand-in: folder path and its device.xml root.
    /// </summary>
    internal static class InstalledPrinters
    {
        public static IEnumerable<KeyValuePair<string, XElement>> All()
        {
            return Directory.GetDirectories(Host.PrintersFolder)
                .Where(folder => File.Exists(Path.Combine(folder, "device.xml")))
                .OrderBy(folder => folder, StringComparer.Ordinal)
                .Select(folder => new KeyValuePair<string, XElement>(folder, XElement.Load(Path.Combine(folder, "device.xml"))));
        }

        public static Guid ContainerId(XElement device)
        {
            return Guid.Parse((string)device.Attribute("ContainerId"));
        }
    }
}

namespace Windows.Devices.Enumeration.Pnp
{
    public enum PnpObjectType
    {
        DeviceContainer,
    }

    /// <summary>
    /// A device container: the printer whose device.xml has that ContainerId.
    /// </summary>
    public sealed class PnpObject
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        private PnpObject(string[] appPackageFamilyNames)
        {
            _properties["System.Devices.AppPackageFamilyName"] = appPackageFamilyNames;
        }

        /// <summary>
        /// "System.Devices.AppPackageFamilyName": the string[] of the container's
        /// AppPackageFamilyName elements, null when no installed printer has that container.
        /// </summary>
        public IReadOnlyDictionary<string, object> Properties
        {
            get { return _properties; }
        }

        public static IAsyncOperation<PnpObject> CreateFromIdAsync(PnpObjectType type, string id, IEnumerable<string> requestedProperties)
        {
            Guid containerId = Guid.Parse(id);
            XElement device = InstalledPrinters.All()
                .Select(p => p.Value)
                .FirstOrDefault(d => InstalledPrinters.ContainerId(d) == containerId);
            string[] names = device == null ? null : device.Elements("AppPackageFamilyName").Select(e => e.Value).ToArray();
            return AsyncInfo.Run(token => Task.FromResult(new PnpObject(names)));
        }
    }
}
