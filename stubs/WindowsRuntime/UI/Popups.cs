// Stand-in for the Windows Runtime: Windows.UI.Popups' message dialog, which prints its text and
// answers with its first command.
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.StandIn;

namespace Windows.UI.Popups
{
    public delegate void UICommandInvokedHandler(IUICommand command);

    public interface IUICommand
    {
    }

    public sealed class UICommand : IUICommand
    {
        public UICommand(string label)
        {
        }
    }

    public sealed class MessageDialog
    {
        private readonly string _content;
        private readonly List<IUICommand> _commands = new List<IUICommand>();

        public MessageDialog(string content)
        {
            _content = content;
        }

        public IList<IUICommand> Commands
        {
            get { return _commands; }
        }

        /// <summary>
        /// Prints "Message: text" to Host.Output and answers with the first command, or with the
        /// "Close" command Windows shows when there is none.
        /// </summary>
        public IAsyncOperation<IUICommand> ShowAsync()
        {
            Host.Output.WriteLine("Message: " + _content);
            IUICommand chosen = _commands.Count > 0 ? _commands[0] : new UICommand("Close");
            return AsyncInfo.Run(token => Task.FromResult(chosen));
        }
    }
}
