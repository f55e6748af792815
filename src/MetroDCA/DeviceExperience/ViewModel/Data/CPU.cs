using System.Runtime.InteropServices;

namespace Obrefen.Printers.Extensions.MetroDCA.DeviceExperience.ViewModel.Data
{
    /// <summary>
    /// The processor of the machine the app runs on.
    /// </summary>
    public static class CPU
    {
        /// <summary>
        /// The machine's own processor architecture (not the one the app process was built for).
        /// Architectures the enum has no name for are UNKNOWN.
        /// </summary>
        public static SystemInfo NativeInfo
        {
            get
            {
                SystemInfo info = new SystemInfo();
                switch (RuntimeInformation.OSArchitecture)
                {
                    case Architecture.X86:
                        info.ProcessorArchitecture = ProcessorArchitecture.INTEL;
                        break;
                    case Architecture.X64:
                        info.ProcessorArchitecture = ProcessorArchitecture.AMD64;
                        break;
                    case Architecture.Arm:
                    case Architecture.Arm64:
                        info.ProcessorArchitecture = ProcessorArchitecture.ARM;
                        break;
                    default:
                        info.ProcessorArchitecture = ProcessorArchitecture.UNKNOWN;
                        break;
                }
                return info;
            }
        }
    }
}
