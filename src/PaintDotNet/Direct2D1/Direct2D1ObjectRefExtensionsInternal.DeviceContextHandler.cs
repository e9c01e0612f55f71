/*
 * Gives IDeviceContextHandler a typed CreateRef, which asks the object for a new reference of that
 * same interface and casts the result back.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    internal static partial class Direct2D1ObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDeviceContextHandler CreateRef(this IDeviceContextHandler objectRef)
        {
            return (IDeviceContextHandler)objectRef.CreateRef(typeof(IDeviceContextHandler));
        }
    }
}
