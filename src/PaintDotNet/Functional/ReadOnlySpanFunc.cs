using System;

namespace PaintDotNet.Functional
{
    /// <summary>
    /// A function that takes a read-only span and one more argument and returns a result: the
    /// form of <see cref="Func{T1, T2, TResult}"/> for a span, which cannot be a type argument.
    /// </summary>
    internal delegate TResult ReadOnlySpanFunc<T, in TArg, out TResult>(ReadOnlySpan<T> span, TArg arg);
}
