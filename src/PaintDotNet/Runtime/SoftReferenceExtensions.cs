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

        /// <summary>
        /// Lets go of a soft reference that is being replaced or dropped; null is allowed.
        /// </summary>
        public static void Free(this SoftReference? softRef)
        {
            softRef?.Release();
        }
    }
}
