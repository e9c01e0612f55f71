using PaintDotNet.Functional;

namespace PaintDotNet.Concurrency
{
    internal static class AsyncExtensions
    {
        /// <summary>
        /// Marks the result as observed once it arrives, so an error in it counts as handled (for
        /// a chain whose last handler does not look at the result).
        /// </summary>
        public static void Observe(this IAsync source)
        {
            source.Receive(r => r.Observe());
        }
    }
}
