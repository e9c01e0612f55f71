/*
 * Declares the swap chain: its description, internal present and resize calls, and a buffer
 * lookup.
 */
using PaintDotNet.ComponentModel;
using System.ComponentModel;
using System.Threading;
using System;

namespace PaintDotNet.Dxgi;

// Members as forwarded by IDxgiSwapChainProxy.cs.
public interface IDxgiSwapChain
    : IDxgiDeviceSubObject, IDxgiObject, IInternalImpl
{
    DxgiSwapChainDescription Description { get; }

    /// <summary>
    /// The buffer is picked by index, and its interface is given as a runtime Type instead of a
    /// generic argument.
    /// </summary>
    IObjectRef GetBuffer(int buffer, Type interfaceType);

    internal void Present(int syncInterval, DxgiPresent flags);

    internal void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags);
}
