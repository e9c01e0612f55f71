using System.Runtime.CompilerServices;

namespace PaintDotNet;

/// <summary>
/// Reference helpers for values passed by readonly reference.
/// </summary>
internal static class UnsafeValue
{
    /// <summary>
    /// The same storage as a writable reference, for APIs (such as a one-element span over it)
    /// that take a ref but only read; the caller must not write through it.
    /// </summary>
    public static ref T AsRef<T>(in T value)
    {
        return ref Unsafe.AsRef(in value);
    }
}
