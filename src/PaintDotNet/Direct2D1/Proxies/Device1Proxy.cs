/*
 * Wraps an IDevice1 so that each property and method forwards directly to the wrapped object held
 * by the ObjectRefProxy base as InnerRef. The proxy keeps no state of its own and adds no checks
 * or caching, so results and behavior on bad arguments are whatever the wrapped device produces.
 */
using PaintDotNet.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    // WARNING: AUTO-GENERATED CODE - DO NOT HAND-EDIT

    public class Device1Proxy : ObjectRefProxy<IDevice1>, IDevice1
    {
        /// <summary>
        /// Passes both arguments to the base constructor unchanged; nothing else is set up here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Device1Proxy(IDevice1 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public RenderingPriority RenderingPriority
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RenderingPriority;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.RenderingPriority = value;
        }

        public long MaximumTextureMemory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.MaximumTextureMemory;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set => InnerRef.MaximumTextureMemory = value;
        }

        /// <summary>
        /// The call goes through an IDevice cast of InnerRef, so it binds to the IDevice member;
        /// the default of 0 is passed along as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearResources(int millisecondsSinceUse = 0)
        {
            ((IDevice)InnerRef).ClearResources(millisecondsSinceUse);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDeviceContext CreateDeviceContext(
            DeviceContextOptions options = DeviceContextOptions.EnableMultithreadedOptimizations)
        {
            return ((IDevice)InnerRef).CreateDeviceContext(options);
        }

        public IDirect2DFactory1 Factory 
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Factory;
        }

        /// <summary>
        /// This explicit implementation lets the interface's IDirect2DFactory-typed Factory coexist
        /// with the public IDirect2DFactory1 property, and reads it through an IFactoryProperty
        /// cast.
        /// </summary>
        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
