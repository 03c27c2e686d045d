/*
 * Defines event-argument types: three empty EventArgs bases and subclasses that carry a progress
 * value or a log message. ProgressInfo and LogMessage cannot change after construction because
 * their setters are private.
 */
using System;

namespace VisioForge.MediaFramework.WinRT.Types
{
    internal class ComponentBase : EventArgs
    {
    }

    internal class ProgressBase : EventArgs
    {
    }

    internal class EventArgsBase : EventArgs
    {
    }

    /// <summary>
    /// Carries no data and serves as a concrete ComponentBase.
    /// </summary>
    internal sealed class DefaultComponent : ComponentBase
    {
        public DefaultComponent()
        {
        }
    }

    /// <summary>
    /// Progress information.
    /// </summary>
    internal sealed class ProgressInfo : ProgressBase
    {
        /// <summary>
        /// Stored as given; no range is enforced.
        /// </summary>
        private double progress;

        public double Progress
        {
            get { return this.progress; }
            private set { this.progress = value; }
        }

        public ProgressInfo(double progress)
        {
            this.Progress = progress;
        }
    }

    /// <summary>
    /// Log message.
    /// </summary>
    internal sealed class LogMessage : EventArgsBase
    {
        private WinRTDebugLevel level;
        private string message;

        public WinRTDebugLevel Level
        {
            get { return this.level; }
            private set { this.level = value; }
        }

        public string Message
        {
            get { return this.message; }
            private set { this.message = value; }
        }

        public LogMessage(WinRTDebugLevel level, string message)
        {
            this.Message = message;
            this.Level = level;
        }
    }
}
