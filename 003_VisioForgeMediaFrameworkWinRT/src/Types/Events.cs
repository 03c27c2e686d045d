using System;
using System.Runtime.InteropServices;

namespace VisioForge.MediaFramework.WinRT.Types
{
    /// <summary>
    /// Carries no data; it only signals completion.
    /// </summary>
    internal sealed class CompleteEventArgs : IEmptyEventArgsClass
    {
        public CompleteEventArgs()
        {
        }
    }

    /// <summary>
    /// Progress is set once in the constructor and is read-only afterwards.
    /// </summary>
    internal sealed class ProgressEventArgs2 : IProgressEventArgsClass
    {
        public double Progress
        {
            get;
            private set;
        }

        public ProgressEventArgs2([In] double progress)
        {
            this.Progress = progress;
        }
    }

    /// <summary>
    /// Level and message are fixed at construction.
    /// </summary>
    internal sealed class ErrorEventArgs : IErrorsEventArgsClass
    {
        public LogSeverity Level
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            private set;
        }

        public ErrorEventArgs([In] LogSeverity level, [In] string message)
        {
            this.Message = message;
            this.Level = level;
        }
    }
}
