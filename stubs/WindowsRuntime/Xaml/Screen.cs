// Stand-in for the Windows Runtime's XAML framework (no rendering): the user's screen and hands.
using System;
using Windows.UI.Xaml;

namespace Windows.StandIn
{
    public sealed class Screen
    {
        internal static void RunConsole(Func<ApplicationInitializationCallbackParams, Application> create, string[] args)
        {
            throw new NotImplementedException();
        }

        internal static Screen Start(Func<ApplicationInitializationCallbackParams, Application> create, string[] args)
        {
            throw new NotImplementedException();
        }

        public string Run(string command)
        {
            throw new NotImplementedException();
        }

        public void Stop()
        {
        }
    }
}
