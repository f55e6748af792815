/*
 * Holds processor details and allocation granularity as public fields, keeping each enum value
 * beside its raw numeric id; the constructor leaves every field at its default.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.Data
{
    public class SystemInfo
    {
        public ProcessorArchitecture ProcessorArchitecture;
        public ushort ProcessorArchitectureId;
        public ProcessorType ProcessorType;
        public uint ProcessorTypeId;
        public uint NumberOfProcessors;
        public ushort ProcessorLevel;
        public ushort ProcessorRevision;
        public uint AllocationGranularity;

        public SystemInfo()
        {
        }
    }
}
