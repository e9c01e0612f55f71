/*
 * Builds an ArrayPoolBuffer over the given pool, so disposing the result returns the rented array.
 */
using System.Buffers;
using System.Runtime.CompilerServices;

namespace PaintDotNet
{
    internal static class ArrayPoolExtensions
    {
        public static ArrayPoolBuffer<T> Use<T>(this ArrayPool<T> pool, int minimumLength, bool clearArrayOnReturn = false)
        {
            return new ArrayPoolBuffer<T>(pool, minimumLength, clearArrayOnReturn);
        }
    }
}
