// Stand-in for the Windows Runtime: Windows.UI.Core's dispatcher. It posts to the UI thread's
// SynchronizationContext that the stand-in host runs (or runs the work at once when there is none).
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;

namespace Windows.UI.Core
{
    public enum CoreDispatcherPriority
    {
        Normal = 0,
    }

    public delegate void DispatchedHandler();

    public class CoreDispatcher
    {
        private readonly SynchronizationContext _context;

        public CoreDispatcher(SynchronizationContext context)
        {
            _context = context;
        }

        public IAsyncAction RunAsync(CoreDispatcherPriority priority, DispatchedHandler agileCallback)
        {
            TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>();
            SendOrPostCallback run = state =>
            {
                try
                {
                    agileCallback();
                    completion.SetResult(true);
                }
                catch (global::System.Exception e)
                {
                    completion.SetException(e);
                }
            };
            if (_context == null)
            {
                run(null);
            }
            else
            {
                _context.Post(run, null);
            }
            return AsyncInfo.Run(token => (Task)completion.Task);
        }
    }
}
