// Stand-in for the Windows Runtime: Windows.System.Threading's thread pool, over .NET thread-pool tasks.
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;

namespace Windows.System.Threading
{
    public delegate void WorkItemHandler(IAsyncAction operation);

    public static class ThreadPool
    {
        /// <summary>
        /// Runs the handler on a thread-pool thread, handing it the action that tracks it.
        /// </summary>
        public static IAsyncAction RunAsync(WorkItemHandler handler)
        {
            TaskCompletionSource<IAsyncAction> created = new TaskCompletionSource<IAsyncAction>();
            IAsyncAction action = AsyncInfo.Run(token => created.Task.ContinueWith(t => handler(t.Result), TaskScheduler.Default));
            created.SetResult(action);
            return action;
        }
    }
}
