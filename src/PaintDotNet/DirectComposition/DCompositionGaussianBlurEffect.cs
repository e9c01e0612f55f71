/*
 * Wraps a native DirectComposition Gaussian blur effect COM pointer, one level below the filter
 * effect wrapper. The new modifiers hide DCompositionFilterEffect's AcquireSelfHandle, Create,
 * TryCreate, TryCreateProxy and SelfHandle, so code typed as the blur class gets blur-typed
 * results. TryCreate and TryCreateProxy query an IUnknown for the blur interface and return null
 * on failure. The SelfHandle gives scoped access to the pointer while keeping the wrapper alive.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectComposition;

/// <summary>
/// The cast to IDCompositionFilterEffect is valid because the blur interface derives from it, so
/// the base wrapper sees a correctly laid out vtable.
/// </summary>
[PaintDotNet.Interop.ComObjectRefImpl<TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect>]
internal unsafe class DCompositionGaussianBlurEffect
    : DCompositionFilterEffect,
    ICompositionGaussianBlurEffect
{
    /// <inheritdoc/>
    public DCompositionGaussianBlurEffect(TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect* pObject)
        : base((TerraFX.Interop.DirectX.IDCompositionFilterEffect*)pObject)
    {
    }

    /// <summary>
    /// Because this hides rather than overrides, a call through a DCompositionFilterEffect-typed
    /// reference still gets the base handle, with its less specific pointer type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle() => new(this);

    internal static new DCompositionGaussianBlurEffect Create(
        TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect* pObject)
    {
        return new DCompositionGaussianBlurEffect(pObject);
    }

    internal static new DCompositionGaussianBlurEffect? TryCreate(
        TerraFX.Interop.Windows.IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect> pFoo = default;
        // QueryInterface sets pFoo only on success. Its using releases that reference on return,
        // so Create must not depend on it lasting.
        var hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect>(),
            (void**)pFoo.GetAddressOf());
        return hr.SUCCEEDED ? Create(pFoo.Get()) : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DCompositionGaussianBlurEffectProxy(innerRef, pObject, proxyOptions);
    }

    internal static new IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.Windows.IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect> pFoo = default;
        var hr = pUnknown->QueryInterface(
            TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect>(),
            (void**)pFoo.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pFoo.Get(), proxyOptions) : null;
    }

    /// <summary>
    /// A ref struct that keeps the object reference alive (via <see cref="GC.KeepAlive"/>), and allows
    /// accessing the underlying COM object pointer.
    /// </summary>
    protected new readonly ref struct SelfHandle
    {
        private readonly DCompositionGaussianBlurEffect self;

        /// <summary>
        /// The underlying COM object pointer.
        /// </summary>
        public TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect* pDCompositionGaussianBlurEffect
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.IDCompositionGaussianBlurEffect*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionGaussianBlurEffect self)
        {
            // The disposed check happens once, here. The pointer getter below reads the native
            // object without checking again.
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
