/*
 * Wraps a native DirectComposition filter effect COM pointer in a managed object. Its factory
 * pairs each take one of two paths. One path trusts a pointer that is already typed; the other
 * asks an IUnknown for the interface through QueryInterface and yields null if that fails. The
 * proxy pair builds a proxy over innerRef instead of a plain wrapper. Subclasses reach the native
 * object through SelfHandle, taken with a using so the wrapper stays alive for the whole scope.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectComposition;

/// <summary>
/// Passing the pointer to the base as IDCompositionEffect works because IDCompositionFilterEffect
/// derives from that interface and shares its leading vtable layout.
/// </summary>
[PaintDotNet.Interop.ComObjectRefImpl<TerraFX.Interop.DirectX.IDCompositionFilterEffect>]
internal unsafe class DCompositionFilterEffect
    : DCompositionEffect,
    ICompositionFilterEffect
{
    /// <inheritdoc/>
    public DCompositionFilterEffect(TerraFX.Interop.DirectX.IDCompositionFilterEffect* pObject)
        : base((TerraFX.Interop.DirectX.IDCompositionEffect*)pObject)
    {
    }

    /// <summary>
    /// The handle is meant for a using declaration, because its Dispose is what keeps this object
    /// reachable until the last native call through the handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static DCompositionFilterEffect Create(
        TerraFX.Interop.DirectX.IDCompositionFilterEffect* pObject)
    {
        return new DCompositionFilterEffect(pObject);
    }

    internal static DCompositionFilterEffect? TryCreate(
        TerraFX.Interop.Windows.IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.DirectX.IDCompositionFilterEffect> pFoo = default;
        var hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.IDCompositionFilterEffect>(),
            (void**)pFoo.GetAddressOf());
        return hr.SUCCEEDED ? Create(pFoo.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.IDCompositionFilterEffect* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DCompositionFilterEffectProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.Windows.IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.DirectX.IDCompositionFilterEffect> pFoo = default;
        // pFoo owns the reference QueryInterface adds and releases it when the method returns. The
        // proxy made from pFoo.Get() must hold its own reference if it keeps the pointer.
        var hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.IDCompositionFilterEffect>(),
            (void**)pFoo.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pFoo.Get(), proxyOptions) : null;
    }

    /// <summary>
    /// A ref struct that keeps the object reference alive (via <see cref="GC.KeepAlive"/>), and allows
    /// accessing the underlying COM object pointer.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DCompositionFilterEffect self;

        /// <summary>
        /// The underlying COM object pointer.
        /// </summary>
        public TerraFX.Interop.DirectX.IDCompositionFilterEffect* pDCompositionFilterEffect
        {
            // The handle never releases this pointer. Callers must not release it, and must not
            // use it after the handle's Dispose.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.IDCompositionFilterEffect*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionFilterEffect self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// Disposes of the handle, keeping the object alive up to this point.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
