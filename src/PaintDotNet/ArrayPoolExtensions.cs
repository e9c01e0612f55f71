/*
 * Adds a Use extension that builds an ArrayPoolBuffer from a pool, a minimum length and a
 * clear-on-return flag.
 */
using System.Buffers;

namespace PaintDotNet
{
    internal static class ArrayPoolExtensions
    {
        public static ArrayPoolBuffer<T> Use<T>(this ArrayPool<T> pool, int minimumLength, bool clearArrayOnReturn = false)
        {
            return new(pool, minimumLength, clearArrayOnReturn);
        }
    }
}
