using System;

namespace PaintDotNet
{
    /// <summary>
    /// Encapsulates an exception that was raised on a worker thread which
    /// should be re-raised on the main thread.
    /// </summary>
    internal sealed class WorkerThreadException
        : Exception
    {
        private const string defaultMessage = "Worker thread threw an exception";

        /// <summary>
        /// The original exception is kept as InnerException, so its type and stack trace survive
        /// when raised again on the main thread.
        /// </summary>
        public WorkerThreadException(Exception innerException)
            : this(defaultMessage, innerException)
        {
        }

        public WorkerThreadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
