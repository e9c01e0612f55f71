/*
 * Wraps an IDxgiKeyedMutex in a proxy that implements the same interface; acquire, release and the
 * device and parent lookups all forward to InnerRef from the ObjectRefProxy base.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    public partial class DxgiKeyedMutexProxy
        : ObjectRefProxy<IDxgiKeyedMutex>,
          IDxgiKeyedMutex
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiKeyedMutexProxy(IDxgiKeyedMutex objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// The key and timeout are forwarded unchanged, and the inner bool result is returned as
        /// is. The proxy does not track held keys, so matching each acquire with ReleaseSync is
        /// left to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool AcquireSync(
            long key,
            int milliseconds)
        {
            return this.InnerRef.AcquireSync(
                key,
                milliseconds);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReleaseSync(
            long key)
        {
            this.InnerRef.ReleaseSync(
                key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetDevice(Type interfaceType)
        {
            return this.InnerRef.GetDevice(
                interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetParent(Type interfaceType)
        {
            return this.InnerRef.GetParent(
                interfaceType);
        }
    }
}
