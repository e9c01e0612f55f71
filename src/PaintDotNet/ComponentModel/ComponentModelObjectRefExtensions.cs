/*
 * Wraps the CreateRef call that takes a Type, so callers get a new reference already cast to the
 * interface they hold.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel;

public static partial class ComponentModelObjectRefExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IInternalObjectRefWrapper CreateRef(this IInternalObjectRefWrapper objectRef) =>
        (IInternalObjectRefWrapper)objectRef.CreateRef(typeof(IInternalObjectRefWrapper));

    /// <summary>
    /// The explicit cast throws if CreateRef returns a non-null object that does not implement
    /// ISharedRef&lt;T&gt;.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static ISharedRef<T> CreateRefT<T>(this ISharedRef<T> objectRef)
        where T : class, IDisposable =>
        (ISharedRef<T>)objectRef.CreateRef(typeof(ISharedRef<T>));
}
