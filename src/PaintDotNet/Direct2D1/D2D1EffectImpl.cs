/*
 * Wraps a native Direct2D custom-effect implementation pointer so managed callers can drive it
 * through IDeviceEffectImpl. Each public call first takes a SelfHandle, which checks that the
 * wrapper is not disposed and yields the raw interface pointer. It then converts any managed
 * context or graph arguments to their native interfaces, calls the native method and passes the
 * HRESULT to an ExceptionTunnel. The static factories query an IUnknown for ID2D1EffectImpl and
 * build either a plain wrapper or a proxy around it.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Wrapper around one ID2D1EffectImpl pointer, which the base ComObjectRef stores as IUnknown and
/// SelfHandle casts back on every call.
/// </summary>
[ComObjectRefImpl<ID2D1EffectImpl>]
internal unsafe class D2D1EffectImpl : ComObjectRef, IDeviceEffectImpl
{
    public D2D1EffectImpl(ID2D1EffectImpl* pObject)
        : base((IUnknown*)pObject)
    {
    }

    public void Initialize(IDeviceEffectContext effectContext, ITransformGraph transformGraph)
    {
        using var self = AcquireSelfHandle();

        // Both native pointers start empty and are disposed in nested finally blocks, so each
        // reference already obtained is released even if a later conversion or the native call
        // throws; the graph is released before the context.
        ComPtr<ID2D1EffectContext> effectContextNative = default;
        try
        {
            var hr = ComObject.GetIUnknown(effectContext, &effectContextNative);
            hr.ThrowOnError();

            ComPtr<ID2D1TransformGraph> transformGraphNative = default;
            try
            {
                hr = ComObject.GetIUnknown(transformGraph, &transformGraphNative);
                hr.ThrowOnError();

                // The tunnel lives until the end of the try block and is handed the native
                // HRESULT, so a failing call surfaces as a managed exception.
                using var tunnel = new ExceptionTunnel();

                hr = self.pD2D1EffectImpl->Initialize(effectContextNative.Get(), transformGraphNative.Get());
                tunnel.ThrowOnError(hr);
            }
            finally
            {
                transformGraphNative.Dispose();
            }
        }
        finally
        {
            effectContextNative.Dispose();
        }
    }

    public void PrepareForRender(ChangeType changeType)
    {
        using var self = AcquireSelfHandle();
        using var tunnel = new ExceptionTunnel();

        // The enum is cast directly, so ChangeType relies on keeping the same numbering as
        // D2D1_CHANGE_TYPE.
        var hr = self.pD2D1EffectImpl->PrepareForRender((D2D1_CHANGE_TYPE)changeType);
        tunnel.ThrowOnError(hr);
    }

    public void SetGraph(ITransformGraph transformGraph)
    {
        using var self = AcquireSelfHandle();

        ComPtr<ID2D1TransformGraph> transformGraphNative = default;
        try
        {
            var hr = ComObject.GetIUnknown(transformGraph, &transformGraphNative);
            hr.ThrowOnError();

            using var tunnel = new ExceptionTunnel();

            hr = self.pD2D1EffectImpl->SetGraph(transformGraphNative.Get());
            tunnel.ThrowOnError(hr);
        }
        finally
        {
            transformGraphNative.Dispose();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static D2D1EffectImpl Create(ID2D1EffectImpl* pObject)
    {
        return new(pObject);
    }

    internal static D2D1EffectImpl? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1EffectImpl> cp = default;
        // A failed query yields null instead of throwing; the local ComPtr releases the reference
        // it obtained when the method returns.
        var hr = pUnknown->QueryInterface(__uuidof<ID2D1EffectImpl>(), (void**)cp.GetAddressOf());
        HRESULT hr2 = hr;
        return hr2.SUCCEEDED ? Create(cp.Get()) : default(D2D1EffectImpl);
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1EffectImpl* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new D2D1EffectImplProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1EffectImpl> cp = default;
        var hr = pUnknown->QueryInterface(__uuidof<ID2D1EffectImpl>(), (void**)cp.GetAddressOf());
        HRESULT hr2 = hr;
        IObjectRefProxy? resultProxy = hr2.SUCCEEDED ? CreateProxy(innerRef, cp.Get(), proxyOptions) : null;
        return resultProxy;
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1EffectImpl self;

        /// <summary>
        /// The pointer is read without AddRef, so it is valid only while the wrapper stays alive,
        /// which Dispose ensures for the handle's scope.
        /// </summary>
        public ID2D1EffectImpl* pD2D1EffectImpl
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return (ID2D1EffectImpl*)self.DangerousGetNativeObjectNoAddRef();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1EffectImpl self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the handle is disposed, so the garbage collector
            // cannot reclaim it while native calls are still using the raw pointer.
            GC.KeepAlive(self);
        }
    }
}
