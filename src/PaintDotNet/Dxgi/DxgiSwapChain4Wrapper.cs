/*
 * Every member passes its arguments and results through to InnerRef, the swap chain given to the
 * constructor, and nothing is cached here. The setters of BackgroundColor, MaximumFrameLatency and
 * SourceSize therefore change the wrapped chain itself.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Threading;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Forwards every IDxgiSwapChain4 member unchanged to a held reference of the wrapped swap chain;
/// members are virtual so subclasses (PdnDxgiSwapChain) can intercept individual calls.
/// </summary>
internal class DxgiSwapChain4Wrapper
    : ComObjectRefWrapper<IDxgiSwapChain4>,
      IDxgiSwapChain4
{
    /// <summary>
    /// The given chain becomes InnerRef, the target of all the forwarding below.
    /// </summary>
    public DxgiSwapChain4Wrapper(IDxgiSwapChain4 swapChain)
        : base(swapChain)
    {
    }

    public virtual IObjectRef GetParent()
    {
        return InnerRef.GetParent();
    }

    public virtual IObjectRef GetDevice()
    {
        return InnerRef.GetDevice();
    }

    public virtual DxgiSwapChainDescription Description => InnerRef.Description;

    public virtual IObjectRef GetBuffer(int buffer, Type interfaceType)
    {
        return InnerRef.GetBuffer(buffer, interfaceType);
    }

    /// <summary>
    /// Present and Present1 forward separately, so an override meant to catch every frame has to
    /// cover both.
    /// </summary>
    public virtual void Present(int syncInterval, DxgiPresent flags)
    {
        InnerRef.Present(syncInterval, flags);
    }

    /// <summary>
    /// DXGI fails ResizeBuffers while references to the back buffers, such as those from GetBuffer,
    /// are still held, so release them first.
    /// </summary>
    public virtual void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags)
    {
        InnerRef.ResizeBuffers(bufferCount, width, height, newFormat, swapChainFlags);
    }

    public virtual ColorRgba128Float BackgroundColor
    {
        get => InnerRef.BackgroundColor;
        set => InnerRef.BackgroundColor = value;
    }

    public virtual DxgiSwapChainDescription1 Description1 => InnerRef.Description1;

    public virtual nint Hwnd => InnerRef.Hwnd;

    /// <summary>
    /// The parameters travel by in reference, so the struct with its dirty-rectangle span is not
    /// copied on the way.
    /// </summary>
    public virtual void Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
    {
        InnerRef.Present1(syncInterval, presentFlags, in presentParameters);
    }

    public virtual int MaximumFrameLatency
    {
        get => InnerRef.MaximumFrameLatency;
        set => InnerRef.MaximumFrameLatency = value;
    }

    public virtual SizeInt32 SourceSize
    {
        get => InnerRef.SourceSize;
        set => InnerRef.SourceSize = value;
    }

    public virtual WaitHandle TryGetFrameLatencyWaitableObject()
    {
        return InnerRef.TryGetFrameLatencyWaitableObject();
    }

    public virtual int CurrentBackBufferIndex => InnerRef.CurrentBackBufferIndex;

    public virtual DxgiSwapChainColorSpaceSupportFlags CheckColorSpaceSupport(DxgiColorSpace colorSpace)
    {
        return InnerRef.CheckColorSpaceSupport(colorSpace);
    }

    /// <summary>
    /// CheckColorSpaceSupport on the same chain tells beforehand whether this colour space can be
    /// set.
    /// </summary>
    public virtual void SetColorSpace(DxgiColorSpace colorSpace)
    {
        InnerRef.SetColorSpace(colorSpace);
    }
}
