/*
 * Event argument classes for completion, progress and errors, each marked by an empty internal
 * interface. Their values are set once in the constructor, and callers can only read them.
 */
using System;
using System.Runtime.InteropServices;

namespace VisioForge.MediaFramework.WinRT.Types
{
    internal interface IErrorsEventArgsClass
    {
    }

    internal interface IProgressEventArgsClass
    {
    }

    internal interface IEmptyEventArgsClass
    {
    }

    public sealed class CompleteEventArgs : IEmptyEventArgsClass
    {
        public CompleteEventArgs()
        {
        }
    }

    public sealed partial class ProgressEventArgs : IProgressEventArgsClass
    {
        public double Progress
        {
            get;
            private set;
        }

        /// <summary>
        /// Progress is stored as given, with no range check.
        /// </summary>
        public ProgressEventArgs([In] double progress)
        {
            this.Progress = progress;
        }
    }

    public sealed partial class ErrorsEventArgs : IErrorsEventArgsClass
    {
        public DebugLevel Level
        {
            get;
            private set;
        }

        public string Message
        {
            get;
            private set;
        }

        /// <summary>
        /// Level and Message are stored as given; a null message is not rejected.
        /// </summary>
        public ErrorsEventArgs([In] DebugLevel level, [In] string message)
        {
            this.Message = message;
            this.Level = level;
        }
    }
}
