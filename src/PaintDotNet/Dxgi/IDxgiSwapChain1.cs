/*
 * Extends the swap chain with a background color, a second description form, the window handle and
 * a present call that takes extra parameters.
 */
using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by ProxyObjectRefs.g.cs.
public interface IDxgiSwapChain1
    : IDxgiSwapChain, IDxgiDeviceSubObject, IDxgiObject, IInternalImpl
{
    PaintDotNet.Imaging.ColorRgba128Float BackgroundColor { get; set; }

    internal DxgiSwapChainDescription1 Description1 { get; }

    nint Hwnd { get; }

    internal void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters);
}
