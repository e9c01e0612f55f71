using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Imaging
{
    internal static class EnumerableDebugExtensions
    {
        /// <summary>
        /// In a debug build the sequence is gathered into an array first, so the whole of it can be
        /// seen at once in the debugger; otherwise it is passed on as it is, still lazy.
        /// </summary>
        public static IEnumerable<T> ToArrayIfDebug<T>(this IEnumerable<T> source)
        {
#if DEBUG
            return source.ToArray();
#else
            return source;
#endif
        }
    }
}
