// Stand-in for the Windows Runtime: Windows.ApplicationModel.Activation, the ways the app is started.
using Windows.Devices.Printers.Extensions;

namespace Windows.ApplicationModel.Activation
{
    public enum ActivationKind
    {
        Launch,
        PrintTaskSettings,
    }

    public enum ApplicationExecutionState
    {
        NotRunning,
        Running,
    }

    public interface IActivatedEventArgs
    {
        ActivationKind Kind { get; }
    }

    /// <summary>
    /// The app is started from the start menu.
    /// </summary>
    public sealed class LaunchActivatedEventArgs : IActivatedEventArgs
    {
        /// <summary>
        /// For the stand-in's host, which plays Windows.
        /// </summary>
        public LaunchActivatedEventArgs(ApplicationExecutionState previousExecutionState)
        {
            PreviousExecutionState = previousExecutionState;
        }

        public ActivationKind Kind
        {
            get { return ActivationKind.Launch; }
        }

        public ApplicationExecutionState PreviousExecutionState { get; private set; }
    }

    /// <summary>
    /// The app is started by the print dialog to show a printer's preferences.
    /// </summary>
    public sealed class PrintTaskSettingsActivatedEventArgs : IActivatedEventArgs
    {
        /// <summary>
        /// For the stand-in's host, which plays Windows.
        /// </summary>
        public PrintTaskSettingsActivatedEventArgs(PrintTaskConfiguration configuration)
        {
            Configuration = configuration;
        }

        public ActivationKind Kind
        {
            get { return ActivationKind.PrintTaskSettings; }
        }

        public PrintTaskConfiguration Configuration { get; private set; }
    }
}
