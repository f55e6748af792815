// Stand-in for the Windows Runtime: Windows.Foundation's asynchronous operations, backed by .NET tasks.
using System.Threading;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public enum AsyncStatus
    {
        Started = 0,
        Completed = 1,
        Canceled = 2,
        Error = 3,
    }

    public delegate void AsyncActionCompletedHandler(IAsyncAction asyncInfo, AsyncStatus asyncStatus);

    public delegate void AsyncOperationCompletedHandler<TResult>(IAsyncOperation<TResult> asyncInfo, AsyncStatus asyncStatus);

    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public interface IAsyncAction
    {
        AsyncActionCompletedHandler Completed { get; set; }

        void GetResults();
    }

    public interface IAsyncOperation<TResult>
    {
        AsyncOperationCompletedHandler<TResult> Completed { get; set; }

        TResult GetResults();
    }

    /// <summary>
    /// An IAsyncAction / IAsyncOperation over a task. A Completed handler set after the work ended
    /// still fires, as on Windows.
    /// </summary>
    internal class TaskAsyncInfo<TResult> : IAsyncAction, IAsyncOperation<TResult>
    {
        private readonly Task<TResult> _task;
        private AsyncActionCompletedHandler _actionCompleted;
        private AsyncOperationCompletedHandler<TResult> _operationCompleted;

        public TaskAsyncInfo(Task<TResult> task)
        {
            _task = task;
        }

        private AsyncStatus Status
        {
            get
            {
                if (!_task.IsCompleted)
                {
                    return AsyncStatus.Started;
                }
                return _task.IsCanceled ? AsyncStatus.Canceled : _task.IsFaulted ? AsyncStatus.Error : AsyncStatus.Completed;
            }
        }

        AsyncActionCompletedHandler IAsyncAction.Completed
        {
            get { return _actionCompleted; }
            set
            {
                _actionCompleted = value;
                // Each assignment adds one more continuation, so a second handler set on either
                // Completed property runs as well as the first one. On Windows, Completed may be
                // assigned only once, and a second assignment throws.
                _task.ContinueWith(t => value(this, Status), TaskContinuationOptions.ExecuteSynchronously);
            }
        }

        AsyncOperationCompletedHandler<TResult> IAsyncOperation<TResult>.Completed
        {
            get { return _operationCompleted; }
            set
            {
                _operationCompleted = value;
                _task.ContinueWith(t => value(this, Status), TaskContinuationOptions.ExecuteSynchronously);
            }
        }

        void IAsyncAction.GetResults()
        {
            GetResults();
        }

        public TResult GetResults()
        {
            if (!_task.IsCompleted)
            {
                throw new global::System.InvalidOperationException("The operation has not completed yet.");
            }
            return _task.GetAwaiter().GetResult();
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    using global::Windows.Foundation;

    /// <summary>
    /// Turns tasks into Windows Runtime asynchronous operations.
    /// </summary>
    public static class AsyncInfo
    {
        public static IAsyncOperation<TResult> Run<TResult>(Func<CancellationToken, Task<TResult>> taskProvider)
        {
            // Every task provider here gets CancellationToken.None, and these operations have no
            // Cancel, so the token never fires. In the real AsyncInfo.Run, the token is cancelled
            // when the operation's Cancel is called.
            return new TaskAsyncInfo<TResult>(taskProvider(CancellationToken.None));
        }

        public static IAsyncAction Run(Func<CancellationToken, Task> taskProvider)
        {
            Task task = taskProvider(CancellationToken.None);
            return new TaskAsyncInfo<bool>(task.ContinueWith(t => { t.GetAwaiter().GetResult(); return true; }, TaskContinuationOptions.ExecuteSynchronously));
        }
    }
}

namespace System
{
    using System.Runtime.CompilerServices;
    using global::Windows.Foundation;

    /// <summary>
    /// The .NET interop extensions that make Windows Runtime operations awaitable.
    /// </summary>
    public static class WindowsRuntimeSystemExtensions
    {
        public static Task AsTask(this IAsyncAction source)
        {
            TaskCompletionSource<bool> completion = new TaskCompletionSource<bool>();
            source.Completed = (info, status) => Complete(completion, status, () => { info.GetResults(); return true; });
            return completion.Task;
        }

        public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> source)
        {
            TaskCompletionSource<TResult> completion = new TaskCompletionSource<TResult>();
            source.Completed = (info, status) => Complete(completion, status, info.GetResults);
            return completion.Task;
        }

        public static TaskAwaiter GetAwaiter(this IAsyncAction source)
        {
            return source.AsTask().GetAwaiter();
        }

        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> source)
        {
            return source.AsTask().GetAwaiter();
        }

        private static void Complete<TResult>(TaskCompletionSource<TResult> completion, AsyncStatus status, Func<TResult> getResults)
        {
            if (status == AsyncStatus.Canceled)
            {
                completion.TrySetCanceled();
                return;
            }
            try
            {
                completion.TrySetResult(getResults());
            }
            catch (Exception e)
            {
                completion.TrySetException(e);
            }
        }
    }
}
