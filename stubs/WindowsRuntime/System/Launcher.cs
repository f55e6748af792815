// Stand-in for the Windows Runtime: Windows.System's launcher, which prints the URI it would open.
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.StandIn;

namespace Windows.System
{
    public static class Launcher
    {
        /// <summary>
        /// Prints "Launch: uri" to Host.Output and answers that it was launched.
        /// </summary>
        public static IAsyncOperation<bool> LaunchUriAsync(global::System.Uri uri)
        {
            Host.Output.WriteLine("Launch: " + uri);
            return AsyncInfo.Run(token => Task.FromResult(true));
        }
    }
}
