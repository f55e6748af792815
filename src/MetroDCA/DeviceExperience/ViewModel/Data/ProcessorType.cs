namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.Data
{
    /// <summary>
    /// Processor types, by their Windows processor type numbers
    /// </summary>
    public enum ProcessorType : uint
    {
        INTEL_386 = 386,
        INTEL_486 = 486,
        INTEL_PENTIUM = 586,
        INTEL_IA64 = 2200,
        AMD_X8664 = 8664
    };
}
