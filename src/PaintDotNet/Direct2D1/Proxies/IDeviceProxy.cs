/*
 * Wraps an IDevice so that each property and method first runs the proxy's VerifyNotDisposed check
 * and then forwards to InnerRef, including the settable texture-memory limit and rendering
 * priority. The factory class casts an IObjectRef to IDevice to build it. Device contexts and the
 * DXGI device are returned from the inner device without being wrapped here.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDeviceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(Opts.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDeviceProxy((IDevice)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceProxy
    : ObjectRefProxy<IDevice>
    , IDevice
{
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceProxy(IDevice objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped device, not the proxy, at construction.
        objectRef.VerifyNotDisposed();
    }
    public PaintDotNet.Dxgi.IDxgiDevice DxgiDevice
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DxgiDevice;
        }
    }
    public long MaximumTextureMemory
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.MaximumTextureMemory;
        }
        [MethodImpl(Opts.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // The new limit is forwarded as given; the proxy does no range check on it.
            InnerRef.MaximumTextureMemory = value;
        }
    }
    public RenderingPriority RenderingPriority
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.RenderingPriority;
        }
        [MethodImpl(Opts.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.RenderingPriority = value;
        }
    }
    /// <summary>
    /// The default of 0 for millisecondsSinceUse applies only when the call is bound to the proxy
    /// type. A call through IDevice uses that interface's own default, because C# picks defaults
    /// from the static type.
    /// </summary>
    [MethodImpl(Opts.AggressiveInlining)]
    public void ClearResources(int millisecondsSinceUse = default)
    {
        VerifyNotDisposed();
        InnerRef.ClearResources(millisecondsSinceUse);
    }
    /// <summary>
    /// In the same way, EnableMultithreadedOptimizations is the default only for calls bound to
    /// this class.
    /// </summary>
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceContext CreateDeviceContext(DeviceContextOptions options = DeviceContextOptions.EnableMultithreadedOptimizations)
    {
        VerifyNotDisposed();
        return InnerRef.CreateDeviceContext(options);
    }
    public IDirect2DFactory Factory
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public unsafe HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
