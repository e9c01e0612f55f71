using System.Runtime.InteropServices;

namespace PaintDotNet.Runtime;

/// <summary>
/// The one-argument forms the native wrappers use: their handles are all of the Normal kind.
/// </summary>
internal static class GCHandlePoolExtensions
{
    public static GCHandleT<T> Rent<T>(this GCHandlePool pool, T target)
        where T : class
    {
        return pool.Rent(target, GCHandleType.Normal);
    }

    public static void Return<T>(this GCHandlePool pool, ref GCHandleT<T> handle)
        where T : class
    {
        pool.Return(ref handle, GCHandleType.Normal);
    }

    public static void Return(this GCHandlePool pool, ref GCHandle handle)
    {
        pool.Return(ref handle, GCHandleType.Normal);
    }
}
