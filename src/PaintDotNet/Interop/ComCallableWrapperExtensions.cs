using System.Runtime.CompilerServices;

namespace PaintDotNet.Interop;

internal static class ComCallableWrapperExtensions
{
    /// <summary>
    /// The instance form of <see cref="ComObject.FreeComObject{T}(ref T)"/> that a wrapper calls on
    /// itself at its final release; nothing may read the wrapper afterwards.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void FreeComObject<T>(ref this T instance)
        where T : unmanaged
    {
        ComObject.FreeComObject(ref instance);
    }
}
