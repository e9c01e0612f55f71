/*
 * Turn a RefHandle into a reference the caller owns. CreateRef asks the held object for a new
 * reference and leaves the handle alone. DetachOrCreateRef empties the handle: an owned reference
 * is returned as is, and a borrowed one is replaced by a new reference from CreateRef(typeof(T)).
 * Both throw ArgumentNullException on an empty handle.
 */
using PaintDotNet;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel
{
    internal static partial class RefHandleExtensions
    {
        [return: NotNull]
        public static T CreateRef<T>(this RefHandle<T> handle)
            where T : class, IObjectRef
        {
            if (handle.Ref == null)
            {
                return DetachOrCreateRefThrow<T>(nameof(handle));
            }

            // The handle is passed by value, so the caller's handle keeps its reference and
            // ownership.
            return (T)handle.Ref.CreateRef(typeof(T));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [return: NotNull]
        public static T DetachOrCreateRef<T>(this ref RefHandle<T> handle)
            where T : class, IObjectRef
        {
            if (handle.Ref == null)
            {
                return DetachOrCreateRefThrow<T>(nameof(handle));
            }
            else if (!handle.OwnsRef)
            {
                return (T)handle.Detach().CreateRef(typeof(T));
            }
            else
            {
                return handle.Detach();
            }
        }

        [DoesNotReturn]
        private static T DetachOrCreateRefThrow<T>(string paramName) => throw new ArgumentNullException(paramName);
    }
}
