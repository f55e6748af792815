// Stand-in for the Windows Runtime: Windows.ApplicationModel's package and suspension event data.
using Windows.StandIn;
using Windows.Storage;

namespace Windows.ApplicationModel
{
    public sealed class Package
    {
        private static readonly Package _current = new Package();

        private Package()
        {
        }

        public static Package Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The folder the app package is installed in (Host.InstalledLocation).
        /// </summary>
        public StorageFolder InstalledLocation
        {
            get { return new StorageFolder(Host.InstalledLocation); }
        }
    }

    /// <summary>
    /// The data of Application.Suspending.
    /// </summary>
    public sealed class SuspendingEventArgs
    {
    }
}
