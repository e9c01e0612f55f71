/*
 * Wraps an IDxgiFactory7 object and exposes every factory member down to the base interface. Each
 * call runs VerifyNotDisposed on the proxy, then hands the identical arguments to InnerRef and
 * returns its result as is. No fields are added beyond the ObjectRefProxy base. The three explicit
 * interface members at the end send interface-typed calls back through the public methods, so both
 * paths share one check-then-forward sequence.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using Inner = PaintDotNet.Dxgi.IDxgiFactory7;
using Inner6 = PaintDotNet.Dxgi.IDxgiFactory6;
using Inner5 = PaintDotNet.Dxgi.IDxgiFactory5;
using Inner4 = PaintDotNet.Dxgi.IDxgiFactory4;
using Inner2 = PaintDotNet.Dxgi.IDxgiFactory2;
using Inner1 = PaintDotNet.Dxgi.IDxgiFactory1;
using Inner0 = PaintDotNet.Dxgi.IDxgiFactory;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiFactory7Proxy
    : ObjectRefProxy<Inner>, IDxgiFactory7
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiFactory7Proxy(Inner objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped object itself is checked here, after the base constructor has stored it, so
        // the proxy starts out over a live object.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiAdapter GetAdapterByGpuPreference(int index, DxgiGpuPreference gpuPreference)
    {
        VerifyNotDisposed();
        // Neither index nor gpuPreference is validated here; both reach the inner factory exactly
        // as given.
        return InnerRef.GetAdapterByGpuPreference(index, gpuPreference);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CheckFeatureSupport(DxgiFeature feature, Span<byte> data)
    {
        VerifyNotDisposed();
        InnerRef.CheckFeatureSupport(feature, data);
    }


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiAdapter GetWarpAdapter()
    {
        VerifyNotDisposed();
        return InnerRef.GetWarpAdapter();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiSwapChain1 CreateSwapChainForComposition(IObjectRef device, in DxgiSwapChainDescription1 description, IDxgiOutput restrictToOutput = null)
    {
        VerifyNotDisposed();
        // The in modifier keeps description as a reference from caller to inner factory, so no
        // copy of the struct is made at this layer.
        return InnerRef.CreateSwapChainForComposition(device, in description, restrictToOutput);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiSwapChain1 CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription = null, IDxgiOutput restrictToOutput = null)
    {
        VerifyNotDisposed();
        // A null fullscreenDescription or restrictToOutput is forwarded as null, so what null
        // means is decided by the inner factory.
        return InnerRef.CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);
    }

    public bool IsCurrent
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The value comes from InnerRef on every get, and the proxy keeps no copy of it.
            return InnerRef.IsCurrent;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiAdapter1 GetAdapter(int adapter)
    {
        VerifyNotDisposed();
        return InnerRef.GetAdapter(adapter);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiSwapChain CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description)
    {
        VerifyNotDisposed();
        return InnerRef.CreateSwapChain(device, in description);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MakeWindowAssociation(nint windowHandle, DxgiMakeWindowAssociationFlags flags)
    {
        VerifyNotDisposed();
        InnerRef.MakeWindowAssociation(windowHandle, flags);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();
        return InnerRef.GetParent();
    }

    /// <summary>
    /// The attribute marks this member obsolete as an error. The body still runs the disposal check
    /// and then forwards through a cast of InnerRef to IInternalImpl.
    /// </summary>
    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// Interface-typed calls through IDxgiFactory2 or IDxgiFactory land here and are redirected to
    /// the public members, so they get the same disposal check.
    /// </summary>
    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(IObjectRef device, in DxgiSwapChainDescription1 description, IDxgiOutput restrictToOutput) => CreateSwapChainForComposition(device, in description, restrictToOutput);
    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription, IDxgiOutput restrictToOutput) => CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);
    IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description) => CreateSwapChain(device, in description);
}
