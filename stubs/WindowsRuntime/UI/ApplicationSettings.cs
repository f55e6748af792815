// Stand-in for the Windows Runtime: Windows.UI.ApplicationSettings' settings pane and its commands.
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Popups;

namespace Windows.UI.ApplicationSettings
{
    /// <summary>
    /// The app's settings pane (one per app).
    /// </summary>
    public sealed class SettingsPane
    {
        private static readonly SettingsPane _current = new SettingsPane();

        private SettingsPane()
        {
        }

        public static SettingsPane GetForCurrentView()
        {
            return _current;
        }

        public event TypedEventHandler<SettingsPane, SettingsPaneCommandsRequestedEventArgs> CommandsRequested;

        /// <summary>
        /// Host only (the user opens the settings pane): raises CommandsRequested and answers the
        /// commands the app put in the pane, for the host to list and invoke.
        /// </summary>
        public IList<SettingsCommand> RaiseCommandsRequested()
        {
            SettingsPaneCommandsRequest request = new SettingsPaneCommandsRequest();
            TypedEventHandler<SettingsPane, SettingsPaneCommandsRequestedEventArgs> handler = CommandsRequested;
            if (handler != null)
            {
                handler(this, new SettingsPaneCommandsRequestedEventArgs(request));
            }
            return request.ApplicationCommands;
        }
    }

    public sealed class SettingsPaneCommandsRequestedEventArgs
    {
        internal SettingsPaneCommandsRequestedEventArgs(SettingsPaneCommandsRequest request)
        {
            Request = request;
        }

        public SettingsPaneCommandsRequest Request { get; private set; }
    }

    public sealed class SettingsPaneCommandsRequest
    {
        private readonly List<SettingsCommand> _applicationCommands = new List<SettingsCommand>();

        internal SettingsPaneCommandsRequest()
        {
        }

        public IList<SettingsCommand> ApplicationCommands
        {
            get { return _applicationCommands; }
        }
    }

    /// <summary>
    /// An entry of the settings pane; invoking it calls Invoked with the command.
    /// </summary>
    public sealed class SettingsCommand : IUICommand
    {
        public SettingsCommand(object settingsCommandId, string label, UICommandInvokedHandler handler)
        {
            Label = label;
            Invoked = handler;
        }

        public string Label { get; private set; }

        public UICommandInvokedHandler Invoked { get; private set; }
    }
}
