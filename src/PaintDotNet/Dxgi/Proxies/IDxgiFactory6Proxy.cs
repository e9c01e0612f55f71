/*
 * Wraps an IDxgiFactory6 object so that each member, including those inherited from the older
 * factory interfaces, first runs the proxy's VerifyNotDisposed check and then forwards the same
 * arguments to InnerRef. Results come back from the inner object unchanged. The only state is what
 * the ObjectRefProxy base holds. The constructor also checks the wrapped object, and the explicit
 * interface members at the end route back into the public methods.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using Inner = PaintDotNet.Dxgi.IDxgiFactory6;
using Inner5 = PaintDotNet.Dxgi.IDxgiFactory5;
using Inner4 = PaintDotNet.Dxgi.IDxgiFactory4;
using Inner2 = PaintDotNet.Dxgi.IDxgiFactory2;
using Inner1 = PaintDotNet.Dxgi.IDxgiFactory1;
using Inner0 = PaintDotNet.Dxgi.IDxgiFactory;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiFactory6Proxy
    : ObjectRefProxy<Inner>, IDxgiFactory6
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiFactory6Proxy(Inner objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped object, not the proxy, once at construction and after the base
        // constructor has taken objectRef, so a stale object is noticed before any forwarded call.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiAdapter GetAdapterByGpuPreference(int index, DxgiGpuPreference gpuPreference)
    {
        VerifyNotDisposed();
        // The check runs before InnerRef is read. index is passed through untouched, so an
        // out-of-range value is handled by the inner factory, not here.
        return InnerRef.GetAdapterByGpuPreference(index, gpuPreference);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CheckFeatureSupport(DxgiFeature feature, Span<byte> data)
    {
        VerifyNotDisposed();
        // The caller's span goes through with no length check at this layer, so its size must suit
        // what the inner object expects for the given feature.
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
        // description is an in parameter, so the struct travels by reference through both layers
        // without a copy. A null restrictToOutput is forwarded as null.
        return InnerRef.CreateSwapChainForComposition(device, in description, restrictToOutput);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiSwapChain1 CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription = null, IDxgiOutput restrictToOutput = null)
    {
        VerifyNotDisposed();
        // fullscreenDescription is a nullable struct passed by reference. Its default of null
        // reaches the inner factory unchanged, together with the raw hwnd.
        return InnerRef.CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);
    }

    public bool IsCurrent
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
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

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// These explicit members route calls made through the IDxgiFactory2 and IDxgiFactory views to
    /// the public methods, so they take the same check and forwarding path. The defaults written on
    /// the public methods apply only when the caller uses the proxy type.
    /// </summary>
    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(IObjectRef device, in DxgiSwapChainDescription1 description, IDxgiOutput restrictToOutput) => CreateSwapChainForComposition(device, in description, restrictToOutput);
    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription, IDxgiOutput restrictToOutput) => CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);
    IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description) => CreateSwapChain(device, in description);
}
