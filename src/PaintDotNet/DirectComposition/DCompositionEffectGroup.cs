/*
 * Wraps a native DirectComposition effect group COM pointer in a managed object. Create wraps a
 * pointer that already has this interface. TryCreate first queries an arbitrary IUnknown and
 * returns null when the interface is missing. CreateProxy and TryCreateProxy repeat that split but
 * build a proxy around innerRef. Native calls go through a SelfHandle, which calls
 * VerifyNotDisposed once and keeps the wrapper reachable until the handle is disposed.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectComposition;

/// <summary>
/// The constructor hands the base class the same pointer typed as IDCompositionEffect. The cast is
/// valid because the effect group interface derives from it, so its vtable begins with the parent's
/// methods.
/// </summary>
[PaintDotNet.Interop.ComObjectRefImpl<TerraFX.Interop.DirectX.IDCompositionEffectGroup>]
internal unsafe class DCompositionEffectGroup
    : DCompositionEffect,
    ICompositionEffectGroup
{
    /// <inheritdoc/>
    public DCompositionEffectGroup(TerraFX.Interop.DirectX.IDCompositionEffectGroup* pObject)
        : base((TerraFX.Interop.DirectX.IDCompositionEffect*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static DCompositionEffectGroup Create(
        TerraFX.Interop.DirectX.IDCompositionEffectGroup* pObject)
    {
        return new DCompositionEffectGroup(pObject);
    }

    internal static DCompositionEffectGroup? TryCreate(
        TerraFX.Interop.Windows.IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.DirectX.IDCompositionEffectGroup> pFoo = default;
        // On success QueryInterface adds a reference owned by pFoo, and pFoo's using releases it
        // on return. Whatever Create builds from pFoo.Get() must therefore take its own reference
        // to outlive this call.
        var hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.IDCompositionEffectGroup>(),
            (void**)pFoo.GetAddressOf());
        // Any failing HRESULT, for example when the object lacks the interface, gives null rather
        // than an exception.
        return hr.SUCCEEDED ? Create(pFoo.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.IDCompositionEffectGroup* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DCompositionEffectGroupProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.Windows.IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.DirectX.IDCompositionEffectGroup> pFoo = default;
        var hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.IDCompositionEffectGroup>(),
            (void**)pFoo.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pFoo.Get(), proxyOptions) : null;
    }

    /// <summary>
    /// A ref struct that keeps the object reference alive (via <see cref="GC.KeepAlive"/>), and allows
    /// accessing the underlying COM object pointer.
    /// </summary>
    protected readonly ref struct SelfHandle
    {
        private readonly DCompositionEffectGroup self;

        /// <summary>
        /// The underlying COM object pointer.
        /// </summary>
        public TerraFX.Interop.DirectX.IDCompositionEffectGroup* pDCompositionEffectGroup
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.IDCompositionEffectGroup*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionEffectGroup self)
        {
            // The disposed check runs only here, at acquisition, and not on each read of the
            // pointer.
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
