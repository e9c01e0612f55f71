/*
 * AddRef turns a failed TryAddRef into ObjectDisposedException and returns the new reference
 * count.
 */
using System;

namespace PaintDotNet.ComponentModel
{
    internal static class RefTrackedObjectExtensions
    {
        public static int AddRef<T>(this T objectRef)
            where T : IRefCountedObject
        {
            ObjectDisposedException.ThrowIf(!objectRef.TryAddRef(out int newRefCount), objectRef);
            return newRefCount;
        }
    }
}
