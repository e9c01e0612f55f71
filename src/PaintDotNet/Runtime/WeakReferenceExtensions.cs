/*
 * Gives both weak reference types a get/set style: the generic form returns the target or null,
 * and the non-generic form reports through a bool whether its Target is non-null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Runtime
{
    internal static class WeakReferenceExtensions
    {
        public static T? TryGetTarget<T>(this WeakReference<T> weakRef)
            where T : class
        {
            return weakRef.TryGetTarget(out T? target) ? target : null;
        }

        public static bool TryGetTarget(this WeakReference weakRef, [NotNullWhen(true)] out object? target)
        {
            target = weakRef.Target;
            // A collected or never-set target reads as null, so false covers both cases.
            return target is not null;
        }

        public static void SetTarget(this WeakReference weakRef, object? target)
        {
            weakRef.Target = target;
        }
    }
}
