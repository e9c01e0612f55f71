using System;

namespace PaintDotNet.Concurrency
{
    /// <summary>
    /// Takes work to run later, in the order it was queued.
    /// </summary>
    public interface IAsyncWorkQueue
    {
        /// <summary>
        /// Queues <paramref name="callback"/> and returns at once; the returned outcome completes
        /// with success once it has run, or with what it threw, or with an error if it can no
        /// longer run.
        /// </summary>
        IAsync BeginTry(Action callback);
    }
}
