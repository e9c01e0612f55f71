using PaintDotNet.Functional;
using PaintDotNet.Rendering;
using PaintDotNet.SystemLayer;
using System.Drawing.Drawing2D;

using System.Collections.Concurrent;
using SWF = System.Windows.Forms;

namespace PaintDotNet.Functional
{
    /// <summary>
    /// Provides extension methods for <see cref="Result{T}"/>.
    /// </summary>
    internal static class ResultExtensions
    {
        /// <summary>
        /// Prefetches the result in preparation for a future call to <see cref="Result{T}.GetOrThrow"/>.
        /// </summary>
        /// <typeparam name="T">The type of data stored in <see cref="Result{T}.Value"/>.</typeparam>
        /// <param name="result">An instance of this type.</param>
        public static void Prefetch<T>(this Result<T> result)
        {
            if (!result.IsEvaluated)
            {
                // The check is only a shortcut: evaluation may still be finished by another caller
                // before the queued work item runs, so EnsureEvaluated must tolerate an already
                // evaluated result.
                System.Threading.ThreadPool.QueueUserWorkItem(ensureEvaluated, result);
            }
        }

        /// <summary>
        /// A single static delegate avoids allocating a new callback per call; the result travels
        /// as the state object and is cast to the non-generic Result.
        /// </summary>
        private static readonly System.Threading.WaitCallback ensureEvaluated =
            context =>
            {
                ((Result)context).EnsureEvaluated();
            };
    }
}
