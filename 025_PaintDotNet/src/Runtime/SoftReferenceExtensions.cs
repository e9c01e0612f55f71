namespace PaintDotNet.Runtime
{
    internal static class SoftReferenceExtensions
    {
        /// <summary>
        /// Returns the target, or null once it has been let go and collected (the form
        /// <see cref="WeakReferenceExtensions"/> gives for weak references).
        /// </summary>
        public static T? TryGetTarget<T>(this SoftReference<T> softRef)
            where T : class
        {
            return softRef.TryGetTarget(out T? target) ? target : null;
        }
    }
}
