/*
 * Reads ThreadLocal<T>.Values through reflection, looking up the PropertyInfo once per T.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal static class ThreadLocalExtensions
    {
        private static class ValuesHelper<T>
        {
            /// <summary>
            /// A static field of a nested generic class is initialized once per closed type T, so
            /// each later call reuses the lookup.
            /// </summary>
            public readonly static PropertyInfo valuesProperty = typeof(ThreadLocal<T>).GetProperty(
                "Values",
                BindingFlags.Instance | BindingFlags.Public);
        }

        public static IList<T> Values<T>(this ThreadLocal<T> threadLocal)
        {
            return (IList<T>)ValuesHelper<T>.valuesProperty.GetValue(threadLocal, null);
        }
    }
}
