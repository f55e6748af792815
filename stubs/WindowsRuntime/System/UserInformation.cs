// Stand-in for the Windows Runtime: Windows.System.UserProfile's user information, from this
// machine's signed-in user.
using System;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;

namespace Windows.System.UserProfile
{
    public static class UserInformation
    {
        public static bool NameAccessAllowed
        {
            get { return true; }
        }

        /// <summary>
        /// "DOMAIN\user" of the signed-in user; the operation has completed when it is returned.
        /// </summary>
        public static IAsyncOperation<string> GetDomainNameAsync()
        {
            return AsyncInfo.Run(token => Task.FromResult(Environment.UserDomainName + "\\" + Environment.UserName));
        }
    }
}
