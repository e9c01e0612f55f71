/*
 * Adds an AddRef that records a reference for refOwner and returns the new count, or reports
 * failure through ExceptionUtil.ThrowObjectDisposedException when TryAddRef refuses.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel
{
    // Provides helper methods for exposing ref-counted objects
    internal static class RefTrackedObjectExtensions
    {
        public static int AddRef<T>(this T objectRef, object refOwner)
            where T: IRefTrackedObject
        {
            if (!objectRef.TryAddRef(refOwner, out int refCount))
            {
                // The message names the object's runtime type rather than the static T.
                ExceptionUtil.ThrowObjectDisposedException(objectRef.GetType().FullName!);
            }

            return refCount;
        }
    }
}
