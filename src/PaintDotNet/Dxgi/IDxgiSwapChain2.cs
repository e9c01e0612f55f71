/*
 * Adds settable frame latency and source size, and a frame-latency wait handle that the Try name
 * marks as maybe unavailable.
 */
using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by ProxyObjectRefs.g.cs.
public interface IDxgiSwapChain2
    : IDxgiSwapChain1, IDxgiSwapChain, IDxgiDeviceSubObject, IDxgiObject, IInternalImpl
{
    int MaximumFrameLatency { get; set; }

    PaintDotNet.Rendering.SizeInt32 SourceSize { get; set; }

    WaitHandle TryGetFrameLatencyWaitableObject();
}
