/*
 * Implements IDevice3D by forwarding to the wrapped reference in InnerRef, provided by
 * ObjectRefProxy. The feature level, format-support queries and immediate-context lookup are all
 * answered by the inner device. The proxy adds no caching or checks.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Dxgi;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct3D11.Proxies
{
    public class Device3DProxy
        : ObjectRefProxy<IDevice3D>,
        IDevice3D
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Device3DProxy(
            IDevice3D objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(
                objectRef,
                proxyOptions)
        {
        }

        public FeatureLevel FeatureLevel
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.FeatureLevel;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FormatSupport CheckFormatSupport(
            DxgiFormat dxgiFormat)
        {
            // The format is passed through unchanged, and the inner device decides the result for
            // any value.
            return InnerRef.CheckFormatSupport(dxgiFormat);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IDevice3DContext GetImmediateContext()
        {
            // The context comes straight from the inner device and is not wrapped in a
            // Device3DContextProxy here.
            return InnerRef.GetImmediateContext();
        }
    }
}
