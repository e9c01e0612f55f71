/*
 * Builds a ThreadLocal<T> through Activator, picking the (valueFactory, trackAllValues)
 * constructor at run time instead of calling it directly.
 */
using System;
using System.Threading;
using PaintDotNet.Collections;

namespace PaintDotNet.Threading
{
    internal static class ThreadLocalUtil
    {
        public static ThreadLocal<T> Create<T>(
            Func<T> valueFactory,
            bool trackAllValues)
        {
            return (ThreadLocal<T>)Activator.CreateInstance(typeof(ThreadLocal<T>), valueFactory, BooleanUtil.GetBoxed(trackAllValues));
        }
    }
}
