/*
 * Provides strongly typed CreateRef overloads for three Direct3D 11 interfaces. Each overload
 * forwards to the general ObjectRefExtensions.CreateRef with the overload's own interface type,
 * then casts the returned object back to that interface. The compiler picks the overload from the
 * argument's static type, so an IDevice3D held in an IDevice3DChild variable is requested as
 * IDevice3DChild.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11
{
    public static class Direct3D11ObjectRefExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDevice3D CreateRef(
            this IDevice3D objectRef)
        {
            // If the returned object does not implement IDevice3D, this cast throws
            // InvalidCastException.
            return (IDevice3D)PaintDotNet.ComponentModel.ObjectRefExtensions.CreateRef(
                objectRef,
                typeof(IDevice3D));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDevice3DChild CreateRef(
            this IDevice3DChild objectRef)
        {
            // The type passed is IDevice3DChild even when the runtime object implements a richer
            // interface.
            return (IDevice3DChild)PaintDotNet.ComponentModel.ObjectRefExtensions.CreateRef(
                objectRef,
                typeof(IDevice3DChild));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDevice3DContext CreateRef(
            this IDevice3DContext objectRef)
        {
            // The general call's result is cast back to IDevice3DContext so callers get the typed
            // interface.
            return (IDevice3DContext)PaintDotNet.ComponentModel.ObjectRefExtensions.CreateRef(
                objectRef,
                typeof(IDevice3DContext));
        }
    }
}
