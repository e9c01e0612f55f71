/*
 * Proxy that exposes an IPropertyBag2 by forwarding every property and method to the wrapped
 * reference. Each member checks the proxy's disposal before touching InnerRef, so Count, GetName,
 * GetValue and Set all fail in the same way once it is disposed. Lookups by index or name,
 * including any null result, are whatever the inner bag returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.ComponentModel.Proxies
{
    internal sealed class IPropertyBag2Proxy
        : ObjectRefProxy<IPropertyBag2>
        , IPropertyBag2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPropertyBag2Proxy(IPropertyBag2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Runs the wrapped bag's own disposal check, so a proxy is never made for a bag that
            // is already disposed.
            objectRef.VerifyNotDisposed();
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Count;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public string? GetName(int index)
        {
            VerifyNotDisposed();
            return InnerRef.GetName(index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public object? GetValue(string name)
        {
            VerifyNotDisposed();
            return InnerRef.GetValue(name);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Set(string name, object? value)
        {
            VerifyNotDisposed();
            // Null values are passed on as given; this proxy does not filter them.
            InnerRef.Set(name, value);
        }

        /// <summary>
        /// Obsolete as an error, so it cannot be called from source, yet it still checks disposal
        /// and forwards.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
