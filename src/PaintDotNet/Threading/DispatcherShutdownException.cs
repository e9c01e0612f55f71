using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// The error of work that a dispatcher had queued but could not run, because it shut down
    /// first (its control was disposed).
    /// </summary>
    public sealed class DispatcherShutdownException
        : OperationCanceledException
    {
        public DispatcherShutdownException()
            : base("The dispatcher shut down before the work could run")
        {
        }
    }
}
