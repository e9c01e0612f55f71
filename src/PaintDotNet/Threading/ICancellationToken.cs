using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Something that long work polls to learn that it should stop: a source being rendered, an
    /// event whose routing was stopped, a cancellable task.
    /// </summary>
    public interface ICancellationToken
    {
        bool IsCancellationRequested { get; }
    }

    public static class CancellationTokenExtensions
    {
        /// <summary>
        /// Throws <see cref="OperationCanceledException"/> once cancellation has been requested.
        /// </summary>
        public static void ThrowIfCancellationRequested(this ICancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                throw new OperationCanceledException();
            }
        }
    }
}
