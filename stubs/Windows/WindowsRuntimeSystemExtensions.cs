// Stand-in for the Windows Runtime's task adapters (System.WindowsRuntimeSystemExtensions): they
// wrap a Task as a Windows Runtime action or operation and back.
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static global::Windows.Foundation.IAsyncAction AsAsyncAction(this Task source)
        {
            return new global::Windows.Foundation.TaskAction(source);
        }

        public static global::Windows.Foundation.IAsyncOperation<TResult> AsAsyncOperation<TResult>(this Task<TResult> source)
        {
            return new global::Windows.Foundation.TaskOperation<TResult>(source);
        }

        /// <summary>
        /// These casts accept only the stub's own Task-backed classes and throw
        /// InvalidCastException for any other implementation, whereas the platform adapters take
        /// any.
        /// </summary>
        public static Task AsTask(this global::Windows.Foundation.IAsyncAction source)
        {
            return ((global::Windows.Foundation.TaskAction)source).Task;
        }

        public static Task<TResult> AsTask<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
        {
            return ((global::Windows.Foundation.TaskOperation<TResult>)source).Task;
        }

        public static Task AsTask<TProgress>(this global::Windows.Foundation.IAsyncActionWithProgress<TProgress> source, CancellationToken cancellationToken, IProgress<TProgress> progress)
        {
            return ((global::Windows.Foundation.TaskActionWithProgress<TProgress>)source).Start(cancellationToken, progress);
        }

        public static TaskAwaiter GetAwaiter(this global::Windows.Foundation.IAsyncAction source)
        {
            return source.AsTask().GetAwaiter();
        }

        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
        {
            return source.AsTask().GetAwaiter();
        }
    }
}
