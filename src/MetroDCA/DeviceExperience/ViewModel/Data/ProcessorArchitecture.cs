/*
 * Lists processor architecture types as explicit ushort codes, so each member keeps a fixed
 * numeric value.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.Data
{
    /// <summary>
    /// Processor Architecture Types
    /// </summary>
    public enum ProcessorArchitecture : ushort
    {
        INTEL = 0,
        MIPS = 1,
        ALPHA = 2,
        PPC = 3,
        SHX = 4,
        ARM = 5,
        IA64 = 6,
        ALPHA64 = 7,
        MSIL = 8,
        AMD64 = 9,
        IA32_ON_WIN64 = 10,
        /// <summary>
        /// 0xFFFF is the largest ushort value.
        /// </summary>
        UNKNOWN = 0xFFFF
    };
}
