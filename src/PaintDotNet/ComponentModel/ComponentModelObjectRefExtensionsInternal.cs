/*
 * Extension shortcuts that ask an existing reference for another reference of the same interface
 * type: each passes IInternalObjectRefWrapper or the closed ISharedRef<T> to CreateRef and casts
 * the returned IObjectRef back to that type.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel
{
    internal static class ComponentModelObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IInternalObjectRefWrapper CreateRef(this IInternalObjectRefWrapper objectRef)
        {
            return (IInternalObjectRefWrapper)objectRef.CreateRef(typeof(IInternalObjectRefWrapper));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ISharedRef<T> CreateRefT<T>(this ISharedRef<T> objectRef)
            where T : class, IDisposable
        {
            return (ISharedRef<T>)objectRef.CreateRef(typeof(ISharedRef<T>));
        }
    }
}
