/*
 * Keeps a single boxed object for each bool value, so GetBoxed hands out the cached box instead of
 * allocating a new one.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    internal static class BooleanUtil
    {
        private static readonly object boxedFalse = false;
        private static readonly object boxedTrue = true;

        public static object GetBoxed(bool value) => value
            ? boxedTrue
            : boxedFalse;
    }
}
