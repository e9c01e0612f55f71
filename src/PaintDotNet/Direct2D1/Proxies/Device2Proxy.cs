/*
 * Pairs Device2Proxy, a pass-through wrapper that implements IDevice2 by forwarding every member
 * to the InnerRef of its ObjectRefProxy base, with Device2ProxyFactory, which builds such wrappers
 * from a general IObjectRef. Code that holds only an IObjectRef goes through the factory's
 * CreateProxy, which casts the reference and then constructs the proxy with the given options.
 * Beyond the members it shares with Device1Proxy, it exposes the DXGI device and a flush of device
 * contexts for a single bitmap.
 */
using PaintDotNet.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    // WARNING: AUTO-GENERATED CODE - DO NOT HAND-EDIT

    internal sealed class Device2ProxyFactory : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast to IDevice2 throws InvalidCastException if objectRef is of any other type, so
        /// this factory must only be handed IDevice2 objects.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new Device2Proxy((IDevice2)objectRef, proxyOptions);
    }

    public class Device2Proxy : ObjectRefProxy<IDevice2>, IDevice2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Device2Proxy(IDevice2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        public PaintDotNet.Dxgi.IDxgiDevice DxgiDevice
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.DxgiDevice;
        }

        /// <summary>
        /// This is read from the wrapped device on every access rather than cached, so it reflects
        /// the inner object's current answer.
        /// </summary>
        public bool HasDxgiDevice
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.HasDxgiDevice;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void FlushDeviceContexts(IDeviceBitmap bitmap)
        {
            InnerRef.FlushDeviceContexts(bitmap);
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

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearResources(int millisecondsSinceUse = 0)
        {
            ((IDevice)InnerRef).ClearResources(millisecondsSinceUse);
        }

        /// <summary>
        /// This uses the same IDevice cast as ClearResources; when no argument is given,
        /// EnableMultithreadedOptimizations is the option passed down.
        /// </summary>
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

        IDirect2DFactory IFactoryProperty.Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => ((IFactoryProperty)InnerRef).Factory;
        }
    }
}
