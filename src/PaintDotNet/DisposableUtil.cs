using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PaintDotNet
{
    /// <summary>
    /// Disposes what a field or a collection holds and clears it, so that a second call does
    /// nothing.
    /// </summary>
    internal static class DisposableUtil
    {
        /// <summary>
        /// A new, empty value of a disposable struct (such as a COM pointer that an out parameter
        /// fills), for a <c>using var</c> declaration that names its type only here.
        /// </summary>
        public static T New<T>()
            where T : struct, IDisposable
        {
            return new T();
        }

        /// <summary>
        /// Disposes the object and sets the field to null.
        /// </summary>
        public static void Free<T>(ref T? obj)
            where T : class, IDisposable
        {
            Free(ref obj, true);
        }

        /// <summary>
        /// Sets the field to null, and disposes the object only when <paramref name="disposing"/>
        /// is true: from a finalizer other managed objects must not be touched.
        /// </summary>
        public static void Free<T>(ref T? obj, bool disposing)
            where T : class, IDisposable
        {
            T? local = Interlocked.Exchange(ref obj, null);
            if (disposing)
            {
                local?.Dispose();
            }
        }

        /// <summary>
        /// Disposes the object on the thread pool; the field is cleared at once.
        /// </summary>
        public static Task FreeAsync<T>(ref T? obj)
            where T : class, IDisposable
        {
            T? local = Interlocked.Exchange(ref obj, null);
            return local is null
                ? Task.CompletedTask
                : Task.Run(local.Dispose);
        }

        /// <summary>
        /// Disposes each item and clears its slot.
        /// </summary>
        public static void FreeContents<T>(T?[]? array)
            where T : class, IDisposable
        {
            if (array is not null)
            {
                FreeContents(array.AsSpan());
            }
        }

        public static void FreeContents<T>(Span<T?> span)
            where T : class, IDisposable
        {
            for (int i = 0; i < span.Length; ++i)
            {
                Free(ref span[i]);
            }
        }

        public static void FreeContents<T>(IList<T?>? list)
            where T : class, IDisposable
        {
            if (list is null)
            {
                return;
            }

            for (int i = 0; i < list.Count; ++i)
            {
                T? item = list[i];
                if (item is not null)
                {
                    if (!list.IsReadOnly)
                    {
                        list[i] = null;
                    }

                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// Disposes each item of a read-only list (a list that can be written also has its slots
        /// cleared). Ranked below the other overloads, so a List or an array goes to those.
        /// </summary>
        [System.Runtime.CompilerServices.OverloadResolutionPriority(-1)]
        public static void FreeContents<T>(IReadOnlyList<T?>? list)
            where T : class, IDisposable
        {
            if (list is IList<T?> writableList)
            {
                FreeContents(writableList);
                return;
            }

            if (list is null)
            {
                return;
            }

            for (int i = 0; i < list.Count; ++i)
            {
                list[i]?.Dispose();
            }
        }

        /// <summary>
        /// Disposes each item of the array and sets the field to null.
        /// </summary>
        public static void FreeArray<T>(ref T?[]? array)
            where T : class, IDisposable
        {
            FreeArray(ref array, true);
        }

        public static void FreeArray<T>(ref T?[]? array, bool disposing)
            where T : class, IDisposable
        {
            T?[]? local = Interlocked.Exchange(ref array, null);
            if (disposing)
            {
                FreeContents(local);
            }
        }

        /// <summary>
        /// Disposes each item; the sequence itself is left as it is.
        /// </summary>
        public static void FreeItems<T>(IEnumerable<T?>? items)
            where T : class, IDisposable
        {
            if (items is null)
            {
                return;
            }

            foreach (T? item in items)
            {
                item?.Dispose();
            }
        }

        /// <summary>
        /// Takes the items now and disposes them on the thread pool.
        /// </summary>
        public static Task FreeItemsAsync<T>(IEnumerable<T?>? items)
            where T : class, IDisposable
        {
            if (items is null)
            {
                return Task.CompletedTask;
            }

            T?[] array = items.ToArray();
            return array.Length == 0
                ? Task.CompletedTask
                : Task.Run(() => FreeContents(array));
        }
    }
}
