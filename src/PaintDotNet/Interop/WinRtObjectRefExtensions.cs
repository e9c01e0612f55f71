/*
 * Adds strongly typed CreateRef helpers for four interop interfaces. Each passes its own interface
 * type to the untyped CreateRef and casts the result back, so callers get a new reference of the
 * interface they started with. The COM-reference helpers sit in a separate class from the IPersist
 * and IPersistStream ones.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    internal static class InteropObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IComObjectRef CreateRef(this IComObjectRef objectRef)
        {
            // The cast throws InvalidCastException if CreateRef returns an object that does not
            // implement the requested interface.
            return (IComObjectRef)objectRef.CreateRef(typeof(IComObjectRef));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IComObjectRef<T> CreateRefT<T>(this IComObjectRef<T> objectRef)
            where T : unmanaged, IUnknown.Interface
        {
            // Passes the closed generic type, so the new reference is typed for the same T.
            return (IComObjectRef<T>)objectRef.CreateRef(typeof(IComObjectRef<T>));
        }
    }

    internal static class InteropObjectRefExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IPersist CreateRef(this IPersist objectRef)
        {
            return (IPersist)objectRef.CreateRef(typeof(IPersist));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IPersistStream CreateRef(this IPersistStream objectRef)
        {
            return (IPersistStream)objectRef.CreateRef(typeof(IPersistStream));
        }
    }
}
