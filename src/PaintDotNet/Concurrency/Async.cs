using PaintDotNet.Functional;
using PaintDotNet.Internal;
using System;
using System.Runtime.ExceptionServices;

namespace PaintDotNet.Concurrency
{
    /// <summary>
    /// Makes <see cref="IAsync"/> sources.
    /// </summary>
    internal static class Async
    {
        /// <summary>A new source, completed by its first SetResult.</summary>
        public static IAsyncSource NewSource() => new AsyncSource();

        public static IAsyncSource<T> NewSource<T>() => new AsyncSource<T>();
    }

    internal static class AsyncSourceExtensions
    {
        /// <summary>
        /// A view of the source that can only receive, so the holder cannot complete it.
        /// </summary>
        public static IAsync AsReceiveOnly(this IAsyncSource source) => new AsyncProxy(source);

        public static IAsync<T> AsReceiveOnly<T>(this IAsyncSource<T> source) => new AsyncProxy<T>(source);

        /// <summary>Completes the source with an error.</summary>
        public static bool Throw(this IAsyncSource source, Exception error) => source.SetResult(Result.NewError(error, false));

        public static bool Throw(this IAsyncSource source, ExceptionDispatchInfo errorInfo) => source.SetResult(Result.NewError(errorInfo, false));
    }
}
