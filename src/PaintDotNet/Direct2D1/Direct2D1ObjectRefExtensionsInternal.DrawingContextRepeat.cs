/*
 * Adds typed CreateRef helpers for device and drawing contexts: each casts to IObjectRef, asks for
 * a new reference of that interface type, and casts the result back.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1
{
    internal static class Direct2D1ObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceContext2 CreateRef(this IDeviceContext2 objectRef)
        {
            return (IDeviceContext2)((IObjectRef)objectRef).CreateRef(typeof(IDeviceContext2));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDrawingContext CreateRef(this IDrawingContext objectRef)
        {
            return (IDrawingContext)((IObjectRef)objectRef).CreateRef(typeof(IDrawingContext));
        }
    }
}
