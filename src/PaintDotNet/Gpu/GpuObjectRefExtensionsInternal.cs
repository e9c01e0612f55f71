/*
 * Adds an IGpuKeepAlive-typed CreateRef overload over the type-parameterized CreateRef.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Gpu;

internal static class GpuObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IGpuKeepAlive CreateRef(this IGpuKeepAlive objectRef)
    {
        // The cast throws if the returned reference is not an IGpuKeepAlive.
        return (IGpuKeepAlive)objectRef.CreateRef(typeof(IGpuKeepAlive));
    }
}
