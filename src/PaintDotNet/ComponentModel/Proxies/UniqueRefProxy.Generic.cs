/*
 * Proxies an IUniqueRef<T> through ObjectRefProxy, exposing the inner reference's Ref both as T
 * and through the non-generic IDisposableHolder.Ref. Each read is forwarded to InnerRef, so
 * nothing is cached here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal class UniqueRefProxy<T>
        : ObjectRefProxy<IUniqueRef<T>>
        , IUniqueRef<T>
        where T : class, IDisposable
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public UniqueRefProxy(IUniqueRef<T> objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public T Ref
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Ref;
        }

        /// <summary>
        /// Casts to the non-generic interface so the inner object's own implementation of that
        /// member is used.
        /// </summary>
        IDisposable IDisposableHolder.Ref
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IDisposableHolder)InnerRef).Ref;
        }
    }
}
