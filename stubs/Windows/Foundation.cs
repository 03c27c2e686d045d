// Stand-in for the Windows Runtime (Windows.Foundation): asynchronous actions and operations over
// System.Threading.Tasks, and the metadata attributes the library carries.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public interface IAsyncAction
    {
    }

    public interface IAsyncOperation<TResult>
    {
        /// <summary>
        /// Returns the result of a completed operation; throws while it is still running or when it failed.
        /// </summary>
        TResult GetResults();
    }

    public interface IAsyncActionWithProgress<TProgress>
    {
    }

    internal sealed class TaskAction : IAsyncAction
    {
        internal readonly Task Task;

        internal TaskAction(Task task)
        {
            Task = task;
        }
    }

    internal sealed class TaskOperation<TResult> : IAsyncOperation<TResult>
    {
        internal readonly Task<TResult> Task;

        internal TaskOperation(Task<TResult> task)
        {
            Task = task;
        }

        public TResult GetResults()
        {
            if (!Task.IsCompleted)
            {
                throw new InvalidOperationException("A method was called at an unexpected time.");
            }

            return Task.GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// The work starts when the caller asks for the task, with the caller's cancellation token and progress sink.
    /// </summary>
    internal sealed class TaskActionWithProgress<TProgress> : IAsyncActionWithProgress<TProgress>
    {
        internal readonly Func<CancellationToken, IProgress<TProgress>, Task> Start;

        internal TaskActionWithProgress(Func<CancellationToken, IProgress<TProgress>, Task> start)
        {
            Start = start;
        }
    }
}

namespace Windows.Foundation.Metadata
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class VersionAttribute : Attribute
    {
        public VersionAttribute(uint version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class GuidAttribute : Attribute
    {
        public GuidAttribute(uint a, ushort b, ushort c, byte d, byte e, byte f, byte g, byte h, byte i, byte j, byte k)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ExclusiveToAttribute : Attribute
    {
        public ExclusiveToAttribute(Type typeName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivatableAttribute : Attribute
    {
        public ActivatableAttribute(uint version)
        {
        }

        public ActivatableAttribute(Type type, uint version)
        {
        }
    }
}

namespace Windows.Foundation.Collections
{
    /// <summary>
    /// A string-keyed property bag; Add throws on a key that is already present.
    /// </summary>
    public sealed class PropertySet : System.Collections.Generic.Dictionary<string, object>
    {
    }
}
