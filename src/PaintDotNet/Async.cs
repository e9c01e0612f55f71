/*
 * Declares delegate types that only point to System.Action and System.Func. Each is marked
 * obsolete as an error, so any reference to one fails to compile, and each is hidden from editor
 * completion lists.
 */
using System;
using System.ComponentModel;
using PaintDotNet.Concurrency;
using PaintDotNet.Internal;
using PaintDotNet.Functional;

namespace PaintDotNet
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Action instead", true)]
    public delegate void Procedure();

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Action<T> instead", true)]
    public delegate void Procedure<T>(T t);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Action<T, U> instead", true)]
    public delegate void Procedure<T, U>(T t, U u);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Action<T, U, V> instead", true)]
    public delegate void Procedure<T, U, V>(T t, U u, V v);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Action<T, U, V, W> instead", true)]
    public delegate void Procedure<T, U, V, W>(T t, U u, V v, W w);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Func<R> instead", true)]
    public delegate R Function<R>();

    /// <summary>
    /// Unlike Func, the result type R comes first here, so Function&lt;R, T&gt; matches Func&lt;T,
    /// R&gt;.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Func<T, R> instead", true)]
    public delegate R Function<R, T>(T t);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use System.Func<T, U, R> instead", true)]
    public delegate R Function<R, T, U>(T t, U u);
}
