/*
 * Wraps an IDxgiResource in a proxy that implements IDxgiResource. The eviction priority, shared
 * handle, usage and the device and parent lookups all forward to InnerRef from the ObjectRefProxy
 * base.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Dxgi.Proxies
{
    public class DxgiResourceProxy
        : ObjectRefProxy<IDxgiResource>,
          IDxgiResource
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DxgiResourceProxy(IDxgiResource objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        /// <summary>
        /// Both accessors go to the inner reference on every use, so a value set here is read back
        /// from the inner reference rather than from a field in the proxy.
        /// </summary>
        public DxgiResourcePriority EvictionPriority
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.EvictionPriority;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                this.InnerRef.EvictionPriority = value;
            }
        }

        /// <summary>
        /// The handle is read from the inner reference on each access and returned as is.
        /// </summary>
        public IntPtr SharedHandle
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.SharedHandle;
            }
        }

        public DxgiUsageOptions Usage
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.InnerRef.Usage;
            }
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
